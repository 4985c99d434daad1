/*
 * Keeps one NGUI UIPanel per Panel value, stored in an array indexed by the enum's integer value.
 * On enable it adopts existing children named after each layer. Missing layers are created the
 * first time the indexer asks for them, at a local z of PanelZStep times the enum value. The
 * static helpers reach the singleton, reparent objects under a layer and register their widgets
 * with it. Every indexer access schedules a cull, which destroys empty active layers and restarts
 * the repeating timer.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class PanelManager : MonoSingleton<PanelManager>
{
    /// <summary>
    /// A null slot means the layer has not been found or created yet.
    /// </summary>
    public UIPanel[] m_panels;
    public float CullRate = 30f;
    public float CullDelay = 10f;
    /// <summary>
    /// With the default of 100, Popup (4) sits at local z 400.
    /// </summary>
    public float PanelZStep = 100f;

    public static UIPanel GetPanel(Panel panel)
    {
        PanelManager manager = Instance;
        if (manager == null)
        {
            return null;
        }
        // Returns null when no instance exists; otherwise the indexer creates the layer if it is
        // missing.
        return manager[panel];
    }

    public static bool AddToPanel(GameObject gameObject, Panel panel)
    {
        PanelManager manager = Instance;
        if (manager == null)
        {
            return false;
        }
        gameObject.transform.parent = manager[panel].transform;
        gameObject.transform.localScale = Vector3.one;
        UIPanel target = manager[panel];
        // Registers every widget under the object so the target panel draws them.
        foreach (UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>())
        {
            target.AddWidget(widget);
        }
        return true;
    }

    public static bool RemoveFromPanel(GameObject gameObject, Panel panel)
    {
        PanelManager manager = Instance;
        if (manager == null)
        {
            return false;
        }
        UIPanel target = manager[panel];
        foreach (UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>())
        {
            target.RemoveWidget(widget);
        }
        return true;
    }

    private static PanelManager FindInParents(GameObject gameObject)
    {
        return NGUITools.FindInParents<PanelManager>(gameObject);
    }

    private static Array GetPanelArray()
    {
        return Enum.GetValues(typeof(Panel));
    }

    public UIPanel this[Panel panel]
    {
        get
        {
            // The cast relies on the enum values running from 0 upward with no gaps.
            UIPanel result = m_panels[(int)panel];
            if (result == null)
            {
                m_panels[(int)panel] = result = MakePanel(panel);
            }
            // Each access queues another cull. The first cull to run cancels all the others
            // through CancelInvoke.
            Invoke("UpdatePanels", CullDelay);
            return result;
        }
    }

    private void Start()
    {
        // In the editor, culling starts only after an indexer access.
        if (!Application.isEditor)
        {
            InvokeRepeating("UpdatePanels", CullDelay, CullRate);
        }
    }

    private void OnEnable()
    {
        GetPanels();
    }

    private void GetPanels()
    {
        if (m_panels == null)
        {
            m_panels = new UIPanel[GetPanelArray().Length];
        }
        else if (m_panels.Length < GetPanelArray().Length)
        {
            UIPanel[] resized = new UIPanel[GetPanelArray().Length];
            m_panels.CopyTo(resized, 0);
            m_panels = resized;
        }
        foreach (Panel panel in GetPanelArray())
        {
            if (m_panels[(int)panel] == null)
            {
                // Adopts an existing child named like "Popup Panel" instead of creating a
                // duplicate.
                GameObject panelObject = GetPanelObject(panel);
                if (panelObject != null)
                {
                    panelObject.transform.localPosition = GetPanelPosition(panel);
                    m_panels[(int)panel] = panelObject.GetComponent<UIPanel>();
                }
            }
        }
    }

    private void UpdatePanels()
    {
        // Drops every pending invoke on this behaviour, including the repeating one restarted at
        // the end.
        CancelInvoke();
        for (int i = 0; i < m_panels.Length; i++)
        {
            UIPanel panel = m_panels[i];
            // Layers with static widgets, layers on the 3DUI layer, the help dialog and slot 0
            // (TutorialArrow) are never culled.
            if (panel == null
                || panel.widgetsAreStatic
                || panel.gameObject.layer == LayerMask.NameToLayer("3DUI")
                || panel.gameObject.name.Equals("HelpDialog Panel")
                || i == 0)
            {
                continue;
            }
            // Clearing the slot lets the next indexer access recreate the layer.
            if (panel.transform.childCount == 0 && panel.gameObject.activeSelf)
            {
                Destroy(m_panels[i].gameObject);
                m_panels[i] = null;
            }
        }
        InvokeRepeating("UpdatePanels", CullDelay, CullRate);
    }

    private UIPanel MakePanel(Panel panel)
    {
        GameObject panelObject = new GameObject(GetPanelName(panel));
        panelObject.transform.parent = transform;
        panelObject.transform.localScale = Vector3.one;
        panelObject.transform.localPosition = GetPanelPosition(panel);
        panelObject.layer = gameObject.layer;
        UIPanel result = panelObject.AddComponent<UIPanel>();
        result.showInPanelTool = false;
        return result;
    }

    private GameObject GetPanelObject(Panel panel)
    {
        Transform panelTransform = GetPanelTransform(panel);
        if (panelTransform != null)
        {
            return panelTransform.gameObject;
        }
        return null;
    }

    private Transform GetPanelTransform(Panel panel)
    {
        return transform.FindChild(GetPanelName(panel));
    }

    private string GetPanelName(Panel panel)
    {
        // For example, Popup gives "Popup Panel", the name GetPanelTransform searches for.
        return string.Format("{0} Panel", Enum.GetName(typeof(Panel), panel));
    }

    private Vector3 GetPanelPosition(Panel panel)
    {
        return new Vector3(0f, 0f, PanelZStep * (int)panel);
    }

    /// <summary>
    /// Each value is both an array index and a depth multiplier, so the order of the values sets
    /// the z order of the layers.
    /// </summary>
    public enum Panel
    {
        TutorialArrow = 0,
        HelpDialog = 1,
        Fullscreen = 2,
        Default = 3,
        Popup = 4,
        Timer = 5,
        Screen = 6,
    }
}

/*
 * Keeps a piece of UI with an object in the dungeon: each refresh puts it at the attached object's
 * position plus worldOffset, either in the world (turned to face the camera when Billboard is set)
 * or, with ScreenSpace, at the matching point of the UI camera. UpdateRate is the seconds between
 * refreshes (0: every frame); an Immobile target is looked up once. When the attached object is
 * cleared or destroyed, the UI is told through the FloatingUI_OnDetachedFromObject message, with
 * SurpressVFXWhenDetaching as its argument. ClearAll destroys every floating UI in the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloatingUIController : MonoBehaviour
{
    public enum WhenDetatching
    {
        PLAY_VFX,
        SURPRESS_VFX,
    }

    private static readonly List<FloatingUIController> s_all = new List<FloatingUIController>();

    public Vector3 worldOffset;
    public bool Billboard;
    public bool ScreenSpace;
    public bool Immobile;
    public float UpdateRate = 0.0f;
    public WhenDetatching SurpressVFXWhenDetaching = WhenDetatching.PLAY_VFX;

    private GameObject m_attachedObject;
    private bool m_attached;
    private bool m_havePosition;
    private Vector3 m_targetPosition;
    private float m_timeToUpdate;

    public GameObject AttachedObject
    {
        get { return m_attachedObject; }
        set
        {
            bool wasAttached = m_attached;
            m_attachedObject = value;
            m_attached = value != null;
            m_havePosition = false;
            if (m_attached)
            {
                UpdatePosition(true);
            }
            else if (wasAttached)
            {
                Detached();
            }
        }
    }

    /// <summary>
    /// Destroys every floating UI object of the scene.
    /// </summary>
    public static void ClearAll()
    {
        foreach (FloatingUIController controller in new List<FloatingUIController>(s_all))
        {
            if (controller != null)
            {
                Destroy(controller.gameObject);
            }
        }
        s_all.Clear();
    }

    private void Awake()
    {
        s_all.Add(this);
    }

    private void OnDestroy()
    {
        s_all.Remove(this);
    }

    public void Update()
    {
        // A destroyed target counts as a detach.
        if (m_attached && m_attachedObject == null)
        {
            m_attached = false;
            Detached();
            return;
        }

        m_timeToUpdate -= Time.deltaTime;
        if (m_timeToUpdate <= 0.0f)
        {
            UpdatePosition(false);
        }
    }

    /// <summary>
    /// Moves the UI to its target now. Without force an Immobile target keeps its first position.
    /// </summary>
    public void UpdatePosition(bool force)
    {
        m_timeToUpdate = UpdateRate;
        if (m_attachedObject == null)
        {
            return;
        }

        if (force || !Immobile || !m_havePosition)
        {
            m_targetPosition = m_attachedObject.transform.position + worldOffset;
            m_havePosition = true;
        }

        Camera worldCamera = Camera.main;
        if (ScreenSpace)
        {
            Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
            if (worldCamera != null && uiCamera != null)
            {
                Vector3 screenPoint = worldCamera.WorldToScreenPoint(m_targetPosition);
                Vector3 uiPoint = uiCamera.ScreenToWorldPoint(screenPoint);
                uiPoint.z = transform.position.z;
                transform.position = uiPoint;
            }
        }
        else
        {
            transform.position = m_targetPosition;
            if (Billboard && worldCamera != null)
            {
                transform.rotation = worldCamera.transform.rotation;
            }
        }
    }

    private void Detached()
    {
        SendMessage("FloatingUI_OnDetachedFromObject", SurpressVFXWhenDetaching, SendMessageOptions.DontRequireReceiver);
    }
}

/*
 * Keeps a single resource help dialog. A request for a widget that already has an active dialog is
 * ignored; any other request destroys the current dialog and instantiates a new one from the
 * "UI/Help Dialog" resource prefab. Texts come from string tables keyed per resource. Production
 * is the sum of drip rates from every built tier of the resource's building type, and storage is
 * the player's cap. As an input listener it destroys the open dialog on any touch start, and every
 * handler returns false, so no touch is consumed.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpDialogController : MonoSingleton<HelpDialogController>, IInputListener
{
    /// <summary>
    /// The last dialog created. It may be inactive after HelpDialog.Hide; OnTouchBegan skips it
    /// then, and the next show destroys it.
    /// </summary>
    private HelpDialog m_currentDialog;

    void Awake()
    {
    }

    void OnDestroy()
    {
        m_currentDialog = null;
    }

    /// <summary>
    /// Static entry point that forwards to the singleton instance.
    /// </summary>
    public static void ShowResourceHelpDialog(ResourceMeter.Resource resource, UIWidget attachedObject, Vector2 relativeOffset)
    {
        Instance.ShowResourceHelpDialog_(resource, attachedObject, relativeOffset);
    }

    private void ShowResourceHelpDialog_(ResourceMeter.Resource resource, UIWidget attachedObject, Vector2 relativeOffset)
    {
        if (m_currentDialog != null)
        {
            // The same widget with an active dialog is a no-op, so repeated taps don't restart the
            // layout and animation. A hidden dialog on the same widget is replaced.
            if (m_currentDialog.gameObject != null &&
                m_currentDialog.gameObject.activeInHierarchy &&
                m_currentDialog.AttachedObject == attachedObject)
            {
                return;
            }

            DestroyDialog(m_currentDialog);
            m_currentDialog = null;
        }

        var helpDialog = CreateDialog("UI/Help Dialog", attachedObject, relativeOffset); // could instead have multiple UI objects in the scene and just toggle them, but this is simplest to prevent duplicates, and adapts better to supporting only one dialog at a time
        // A row's label is blanked whenever its value is empty, so Show collapses both. Battle has
        // no building and no cap, so only its title and description remain. Mana gets drip and max
        // values but no label text.
        string resourceDrip = GetResourceDripRate(resource);
        string dripLabel = string.IsNullOrEmpty(resourceDrip) ? string.Empty : GetDripLabel(resource);
        string resourceMax = GetResourceMaxStorage(resource);
        string maxLabel = string.IsNullOrEmpty(resourceMax) ? string.Empty : GetMaxStorageLabel(resource);
        helpDialog.Show(GetTitleByResourceType(resource), dripLabel, resourceDrip, maxLabel, resourceMax, GetResourceDescription(resource));
        m_currentDialog = helpDialog;
    }

    private HelpDialog CreateDialog(string prefab, UIWidget attachedObject, Vector2 relativeOffset)
    {
        // The HelpDialog component may sit on a child of the instantiated prefab.
        GameObject dialogObject = (GameObject)Object.Instantiate(Resources.Load(prefab));
        PanelManager.AddToPanel(dialogObject, PanelManager.Panel.HelpDialog);

        var dialog = dialogObject.GetComponentInChildren<HelpDialog>();
        if (dialog != null)
        {
            // AttachedObject must be set before Show, which reads it to find the target's panel
            // and z.
            dialog.AttachedObject = attachedObject;
            dialog.ArrowFillAnchor.relativeOffset = relativeOffset;
        }
        return dialog;
    }

    private void DestroyDialog(HelpDialog dialog)
    {
        if (dialog != null)
        {
            // Removed from the panel registry before being destroyed.
            PanelManager.RemoveFromPanel(dialog.gameObject, PanelManager.Panel.HelpDialog);
            Object.Destroy(dialog.gameObject);
        }
    }

    private static string GetResourceDripRate(ResourceMeter.Resource resource)
    {
        // Adds the DkUtil.GetModifiedDripRate values as uint. Example: mines yielding 100 and 150
        // give 250, formatted with FIELD_GOLD_PRODUCTION_FORMAT from the Building table. No drips
        // gives an empty string.
        List<ResourceDrip> resourceDrip = GetResourceDrips(resource);
        uint rate = 0;
        foreach (ResourceDrip drip in resourceDrip)
        {
            rate += DkUtil.GetModifiedDripRate(drip);
        }
        return (resourceDrip.Count > 0) ? StringTables.Building[GetDripRateFormatKey(resource), rate] : string.Empty;
    }

    private static string GetDripRateFormatKey(ResourceMeter.Resource resource)
    {
        switch(resource)
        {
            case ResourceMeter.Resource.Gold:
                return "FIELD_GOLD_PRODUCTION_FORMAT";
            case ResourceMeter.Resource.Stone:
                return "FIELD_STONE_PRODUCTION_FORMAT";
            case ResourceMeter.Resource.Mana:
                return "FIELD_MANA_PRODUCTION_FORMAT";
        }
        // Only Gold, Stone and Mana have a building type, so only they can produce drips and reach
        // this key lookup.
        return "{0}";
    }

    private static string GetResourceMaxStorage(ResourceMeter.Resource resource)
    {
        // With no current player the storage value is empty, which hides both max rows.
        if (GameManager.CurrentPlayer == null)
        {
            return string.Empty;
        }
        switch (resource)
        {
            case ResourceMeter.Resource.Gold:
                return GameManager.CurrentPlayer.MaxGold.ToString();
            case ResourceMeter.Resource.Stone:
                return GameManager.CurrentPlayer.MaxStone.ToString();
            case ResourceMeter.Resource.Mana:
                return GameManager.CurrentPlayer.MaxMana.ToString();
        }
        return string.Empty;
    }

    private static List<ResourceDrip> GetResourceDrips(ResourceMeter.Resource resource)
    {
        List<ResourceDrip> drips = new List<ResourceDrip>();

        string buildingType = GetBuildingTypeForResource(resource);
        if (!string.IsNullOrEmpty(buildingType))
        {
            // The tier data per building type is looked up once; each building of that type is
            // then matched to its tier's entry.
            var dripRates = GameManager.CoreData.GetTieredBuildingData(buildingType);
            foreach (DungeonData.Building building in GameManager.DungeonData.GetBuildingsByType(buildingType))
            {
                // Buildings with a negative tier are skipped and add no drip.
                if (building.tier < 0)
                {
                    continue;
                }
                
                BuildingData data = dripRates.GetTier(building.tier);
                // A tier without a ResourceDrip behaviour adds nothing to the sum.
                ResourceDrip drip = DkUtil.FindBehaviorOfType<ResourceDrip>(data.behaviors);
                if (drip != null)
                {
                    drips.Add(drip);
                }
            }
        }
        return drips;
    }

    /// <summary>
    /// These strings are keys shared by the core data and the dungeon building lists.
    /// </summary>
    private static string GetBuildingTypeForResource(ResourceMeter.Resource resource)
    {
        switch(resource)
        {
            case ResourceMeter.Resource.Gold:
                return "gold_mine";
            case ResourceMeter.Resource.Stone:
                return "stone_quarry";
            case ResourceMeter.Resource.Mana:
                return "library";
        }
        return string.Empty;
    }

    private static string GetDripLabel(ResourceMeter.Resource resource)
    {
        // Only Gold and Stone have a production label.
        switch (resource)
        {
            case ResourceMeter.Resource.Gold:
                return StringTables.Ui["HUD_HELP_DIALOG_GOLD_PROD"];
            case ResourceMeter.Resource.Stone:
                return StringTables.Ui["HUD_HELP_DIALOG_STONE_PROD"];
        }
        return string.Empty;
    }

    private static string GetMaxStorageLabel(ResourceMeter.Resource resource)
    {
        switch (resource)
        {
            case ResourceMeter.Resource.Gold:
                return StringTables.Ui["HUD_HELP_DIALOG_GOLD_STORAGE"];
            case ResourceMeter.Resource.Stone:
                return StringTables.Ui["HUD_HELP_DIALOG_STONE_STORAGE"];
        }
        return string.Empty;
    }

    private static string GetTitleByResourceType(ResourceMeter.Resource resource)
    {
        // Gold, Stone and Battle have titles and descriptions; Mana and other resources get empty
        // strings, which collapse those labels.
        switch(resource)
        {
            case ResourceMeter.Resource.Gold:
                return StringTables.Ui["HUD_HELP_DIALOG_GOLD_TITLE"];
            case ResourceMeter.Resource.Stone:
                return StringTables.Ui["HUD_HELP_DIALOG_STONE_TITLE"];
            case ResourceMeter.Resource.Battle:
                return StringTables.Ui["HUD_HELP_DIALOG_CP_TITLE"];
        }
        return string.Empty;
    }

    private static string GetResourceDescription(ResourceMeter.Resource resource)
    {
        switch (resource)
        {
            case ResourceMeter.Resource.Gold:
                return StringTables.Ui["HUD_HELP_DIALOG_GOLD_DESCRIPTION"];
            case ResourceMeter.Resource.Stone:
                return StringTables.Ui["HUD_HELP_DIALOG_STONE_DESCRIPTION"];
            case ResourceMeter.Resource.Battle:
                return StringTables.Ui["HUD_HELP_DIALOG_CP_DESCRIPTION"];
        }
        return string.Empty;
    }

	/* =================================================================================================================
	 *  IInputListener implementation
	 * =============================================================================================================== */
	public bool OnTouchBegan(int touchId, Vector2 screenPos)
	{
        // Any touch start destroys an active dialog; returning false lets the touch reach other
        // listeners.
        if (m_currentDialog != null && m_currentDialog.gameObject.activeInHierarchy)
        {
            DestroyDialog(m_currentDialog);
            m_currentDialog = null;
        }

        return false;
    }

    public bool OnTouchContinued( int touchId, Vector2 screenPos, Vector2 delta, bool firstMove )
    {
        return false;
    }

    public bool OnTouchMoved(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
	{
		return false;
	}
	
	public void OnTouchEnded( int touchId )
	{
		
	}

    public bool OnTap( int touchId, Vector2 screenPos )
    {
        return false;
    }

    public bool OnHold( int touchId, Vector2 screenPos )
    {
        return false;
    }

    public void OnUIClick()
    {
    }
}

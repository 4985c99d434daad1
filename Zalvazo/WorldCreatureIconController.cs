/*
 * The flat icon a creature is drawn as instead of its mesh when the frame rate is low (see
 * DKQuality.UseCreatureIcon). CreateIconForCreature makes one from the "UI/Creature Icon" prefab,
 * shows the creature's icon sprite on it and keeps it over the creature with a FloatingUIController;
 * the creature's controller shows, hides and destroys it.
 */
using UnityEngine;

public class WorldCreatureIconController : MonoBehaviour
{
    private const string c_ICON_PREFAB = "UI/Creature Icon";
    private static GameObject s_iconPrefab;

    public Vector3 Offset = new Vector3(0.0f, 1.0f, 0.0f);

    public static GameObject CreateIconForCreature(CreatureController creature)
    {
        if (s_iconPrefab == null)
        {
            s_iconPrefab = Resources.Load(c_ICON_PREFAB) as GameObject;
            if (s_iconPrefab == null)
            {
                return null;
            }
        }

        GameObject icon = Instantiate(s_iconPrefab) as GameObject;
        WorldCreatureIconController controller = icon.GetComponent<WorldCreatureIconController>();
        if (controller == null)
        {
            controller = icon.AddComponent<WorldCreatureIconController>();
        }

        UISprite sprite = icon.GetComponentInChildren<UISprite>();
        if (sprite != null)
        {
            sprite.spriteName = DkUtil.GetCreatureSpriteName(creature.Creature.Type);
        }

        PanelManager.AddToPanel(icon, PanelManager.Panel.Default);
        FloatingUIController floating = icon.GetComponent<FloatingUIController>();
        if (floating == null)
        {
            floating = icon.AddComponent<FloatingUIController>();
        }
        floating.ScreenSpace = true;
        floating.worldOffset = controller.Offset;
        floating.AttachedObject = creature.gameObject;
        return icon;
    }
}

using UnityEngine;

public class RaidGuildIcon : MonoBehaviour
{
    public UISprite Icon;
    public UISprite Banner;
    public UISprite BoneIcon;
    public UISprite EmptyGuildIcon;
    public Source IconSource;

    public enum Source
    {
        Player,
        EnemyPlayer,
    }

    void Awake()
    {
        // Ensure we have GuildClientData
        GameManager.GuildClientData = GuildClientData.Load();
    }

    void OnEnable()
    {
        PlayerData player = (IconSource == Source.Player) ? GameManager.CurrentPlayer : GameManager.PvpPlayer;

        // Player is in a guild and we have client data loaded, show guild icon and banner
        if (GameManager.GuildClientData != null && player != null && !string.IsNullOrEmpty(player.guild_name))
        {
            EmptyGuildIcon.gameObject.SetActive(false);
            DkUtil.SetupGuildIcon(player.guild_icon, Icon, Banner);
        }
        else
        {
            // If there are no guild client data entries for this icon, default to no guild.
            Icon.gameObject.SetActive(false);
            Banner.gameObject.SetActive(false);
            // The bone icon is hidden only here; in the guild case DkUtil.SetupGuildIcon receives
            // only Icon and Banner.
            BoneIcon.gameObject.SetActive(false);
            EmptyGuildIcon.gameObject.SetActive(true);
        }
    }
}

using UnityEngine;

/// <summary>
/// A guild's banner and icon as shown in lists and buttons. The id NO_GUILD_ICON_ID
/// (uint.MaxValue) means no guild: the banner is hidden and the empty icon shown instead.
/// </summary>
public class GuildIcon : MonoBehaviour
{
    public UISprite Icon;
    public UISprite Banner;
    public GameObject EmptyGuildIcon;

    public void Set(uint guildIconId)
    {
        bool hasGuild = guildIconId != GuildData.NO_GUILD_ICON_ID;

        if (hasGuild)
        {
            GameManager.LoadGuildClientDataIfNeeded();
            DkUtil.SetupGuildIcon(guildIconId, Icon, Banner);
        }

        Icon.gameObject.SetActive(hasGuild);
        Banner.gameObject.SetActive(hasGuild);
        if (EmptyGuildIcon != null)
        {
            EmptyGuildIcon.SetActive(!hasGuild);
        }
    }
}

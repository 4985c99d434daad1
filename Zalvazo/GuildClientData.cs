/*
 * Loads guild banner definitions and a maximum evil level from the "guildClientData" JSON text
 * resource using Newtonsoft.Json. When the resource is missing, it returns an empty instance whose
 * banners array is null and whose evilLevelMax is 0.
 */
using Newtonsoft.Json;
using UnityEngine;

public class GuildClientData
{
    public GuildBannerData[] banners;
    public uint evilLevelMax;

    public static GuildClientData Load()
    {
        GuildClientData guildData = null;

        TextAsset source = Resources.Load("guildClientData", typeof(TextAsset)) as TextAsset;
        if (source == null)
        {
            guildData = new GuildClientData();
        }
        else
        {
            guildData = JsonConvert.DeserializeObject<GuildClientData>(source.ToString());
        }

        return guildData;
    }

    public class GuildBannerData
    {
        public uint id;
        public string icon;
        public int iconColor;
        public string banner;
        public int bannerColor;
    }
}

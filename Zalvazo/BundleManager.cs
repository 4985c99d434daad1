/*
 * Loads game content from asset bundles whose file paths are looked up by bundle name in a
 * registry, so RegisterBundle must run for each bundle before InitBundles or any Load method.
 * InitBundles loads every creature prefab into a cache at startup and builds two tables that map
 * stub texture names to Resources paths. Building LOD textures, tutorial and PVE data, ringtone
 * and wallpaper come from bundles opened and unloaded on each call, while the strings bundle stays
 * open until UnloadStringsBundle. The Replace methods walk a prefab's renderers and swap stub
 * textures for high- or low-resolution ones, which the Find methods load lazily and cache.
 * DestroyBundles resets all caches and tables but keeps the registry.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public static class BundleManager
{
    public const string c_EXTERNAL_BUNDLES_MANIFEST_URL = "http://manifest.example/manifests/dk_manifest";
    public const string c_EXTERNAL_BUNDLES_URL = "http://patch.cdn.example/bundles/";
    /// <summary>
    /// Built once, when the class is first used, from Unity's streaming assets folder plus a
    /// "LocalBundles" subfolder.
    /// </summary>
    public static readonly string c_LOCAL_BUNDLE_PATH = Path.Combine(Application.streamingAssetsPath, "LocalBundles");

    /// <summary>
    /// These names are registry keys, not paths; GetBundlePath turns them into file locations, and
    /// ValidateBundleRegistryContent checks that all seven are registered.
    /// </summary>
    private const string c_BUNDLE_NAME_CREATURES = "Creatures.gas";
    private const string c_BUNDLE_NAME_STRINGS = "Strings.gas";
    private const string c_BUNDLE_NAME_TUTORIAL = "Tutorial.gas";
    private const string c_BUNDLE_NAME_BUILDING_LOW = "BuildingLow.gas";
    private const string c_BUNDLE_NAME_PVE = "PVE.gas";
    private const string c_BUNDLE_NAME_RINGTONE = "Ringtone.gas";
    private const string c_BUNDLE_NAME_WALLPAPER = "Wallpaper.gas";

    /// <summary>
    /// Kept open between LoadStringTable calls so that several tables can be read without reopening
    /// the file; UnloadStringsBundle releases it.
    /// </summary>
    private static AssetBundle m_stringsBundle = null;
    /// <summary>
    /// Becomes true only at the very end of InitBundles, and DestroyBundles clears it before
    /// anything else.
    /// </summary>
    private static bool m_bundlesReady = false;

    /// <summary>
    /// Keyed by creature type or skin name, filled by InitBundles and read by LoadCreature;
    /// event-specific models are still stored under the base creature name.
    /// </summary>
    private static Dictionary<string, GameObject> m_creaturePrefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Keyed by "buildingName_tier"; entries whose load returned null are kept too, so a missing
    /// texture is not looked up in the bundle again.
    /// </summary>
    private static Dictionary<string, Texture2D> m_buildingLowTextures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// The name tables map a stub texture name to a Resources path. The texture caches are keyed by
    /// the same stub names and are filled lazily by FindHighResTexture and FindLowResTexture, which
    /// also store null results.
    /// </summary>
    private static Dictionary<string, string> s_highResTextureNames = new Dictionary<string, string>();
    private static Dictionary<string, Texture2D> s_highResTextures = new Dictionary<string, Texture2D>();
    private static Dictionary<string, string> s_lowResTextureNames = new Dictionary<string, string>();
    private static Dictionary<string, Texture2D> s_lowResTextures = new Dictionary<string, Texture2D>();

    //Bundle registry - bundleName(relative file uri):location(includes apk, obb, or file system)
    //A BundleLocation object represents a location type and absolute uri
    //Absolute base uri for each is determined at runtime
    private static Dictionary<string, BundleLocation> s_bundleRegistry = new Dictionary<string, BundleLocation>();

    public static bool BundlesReady { get { return m_bundlesReady; } }
    /// <summary>
    /// Chosen once inside InitBundles from the device clock, so the creature models do not change
    /// if the event changes later in the session.
    /// </summary>
    public static ScheduledEventData.ScheduledEvent CurrentEventForCreatureModels { get; set; }

    /// <summary>
    /// If the creatures bundle cannot be opened, creature loading is skipped, but the texture name
    /// tables are still built and BundlesReady still becomes true.
    /// </summary>
    public static void InitBundles()
    {
        AssetBundle creatureBundle = AssetBundle.CreateFromFile(GetBundlePath(c_BUNDLE_NAME_CREATURES));
        if(creatureBundle != null)
        {
            // Base creature types come first, then extra skins; a name listed twice is loaded
            // twice and overwrites its own entry.
            List<string> allCreatures = new List<string>(GameManager.CoreData.CreatureTypes);
            allCreatures.AddRange(GameManager.CoreData.additional_creature_skins);

            Texture2D replacementTextureDiffuse = null;
            Texture2D replacementTextureTint = null;

            // The full-size atlases are loaded only when half-sized textures are off; otherwise
            // both replacements stay null and each prefab keeps the textures it was built with.
            if (!DKQuality.s_useHalfSizedTextures)
            {
                replacementTextureDiffuse = creatureBundle.Load("ATLAS01_diff", typeof(Texture2D)) as Texture2D;
                replacementTextureTint = creatureBundle.Load("ATLAS01_tnt", typeof(Texture2D)) as Texture2D;
                // Seeds the high-res cache under these keys, so FindHighResTexture returns the
                // bundle's atlases for those names without going to Resources.
                s_highResTextures["ATLAS01_diff_lod"] = replacementTextureDiffuse;
                s_highResTextures["ATLAS01_tnt"] = replacementTextureTint;
            }
            
            CurrentEventForCreatureModels = GetCurrentEventUsingLocalTime();

            foreach (string creature in allCreatures)
            {
                GameObject prefab = null;
                // Example: if the current event maps creature "A" to model "B", "B" is loaded; if
                // "B" is missing from the bundle, the loader falls back to "A". The prefab is
                // stored under "A" either way.
                if (CurrentEventForCreatureModels != null && CurrentEventForCreatureModels.creature_models.ContainsKey(creature))
                {
                    string eventModelName = CurrentEventForCreatureModels.creature_models[creature].model_name;
                    prefab = creatureBundle.Load(eventModelName, typeof(GameObject)) as GameObject;
                }
                if (prefab == null)
                {
                    prefab = creatureBundle.Load(creature, typeof(GameObject)) as GameObject;
                }

                if (prefab != null)
                {
                    if (!DKQuality.s_useHalfSizedTextures)
                    {
                        // Runs only when the full-size atlases were loaded above, so the
                        // replacements passed here are the loaded textures.
                        ReplaceCharacterAltasTextures(prefab, replacementTextureDiffuse, replacementTextureTint);
                    }
                    m_creaturePrefabs[creature] = prefab;
                }
            }
            
            // Unload(false) releases the bundle file but keeps the assets already loaded from it,
            // so the cached prefabs stay valid.
            creatureBundle.Unload(false);
        }


        //Create the dictionary of hash's for creature/building LOD textures, we use them later to make faster replacements.
        s_highResTextureNames["shared_ATLAS_diff_lod"] = "Textures/shared_ATLAS_diff";
        // Keys are the names of stub textures found in materials. Only the high-res table has the
        // two shared_ATLAS entries, so a low-res lookup for them returns null and the stub stays
        // in place.
        s_highResTextureNames["shared_ATLAS_tnt_lod"] = "Textures/shared_ATLAS_tnt";
        s_highResTextureNames["dungeonheart_01_diff_stub"] = "Textures/dungeonheart_01_diff";
        s_highResTextureNames["dungeonheart_01_tnt_stub"] = "Textures/dungeonheart_01_tnt";
        s_highResTextureNames["goldmine_01_anim_diff_stub"] = "Textures/goldmine_01_anim_diff";
        s_highResTextureNames["goldmine_01_anim_tnt_stub"] = "Textures/goldmine_01_anim_tnt";
        s_highResTextureNames["goldmine_01_diff_stub"] = "Textures/goldmine_01_diff";
        s_highResTextureNames["goldmine_01_tnt_stub"] = "Textures/goldmine_01_tnt";
        s_highResTextureNames["graveyard_01_diff_stub"] = "Textures/graveyard_01_diff";
        s_highResTextureNames["graveyard_01_tnt_stub"] = "Textures/graveyard_01_tnt";
        s_highResTextureNames["guardpost_01_diff_stub"] = "Textures/guardpost_01_diff";
        s_highResTextureNames["guardpost_01_tnt_stub"] = "Textures/guardpost_01_tnt";
        s_highResTextureNames["guildlair_01_diff_stub"] = "Textures/guildlair_01_diff";
        s_highResTextureNames["guildlair_01_tnt_stub"] = "Textures/guildlair_01_tnt";
        s_highResTextureNames["hatchery_01_diff_stub"] = "Textures/hatchery_01_diff";
        s_highResTextureNames["hatchery_01_tnt_stub"] = "Textures/hatchery_01_tnt";
        s_highResTextureNames["library_01_diff_stub"] = "Textures/library_01_diff";
        s_highResTextureNames["library_01_tnt_stub"] = "Textures/library_01_tnt";
        s_highResTextureNames["stonequarry_01_diff_stub"] = "Textures/stonequarry_01_diff";
        s_highResTextureNames["stonequarry_01_tnt_stub"] = "Textures/stonequarry_01_tnt";
        s_highResTextureNames["temple_01_diff_stub"] = "Textures/temple_01_diff";
        s_highResTextureNames["temple_01_tnt_stub"] = "Textures/temple_01_tnt";
        s_highResTextureNames["torturechamber_01_diff_stub"] = "Textures/torturechamber_01_diff";
        s_highResTextureNames["torturechamber_01_tnt_stub"] = "Textures/torturechamber_01_tnt";
        s_highResTextureNames["trainingroom_01_diff_stub"] = "Textures/trainingroom_01_diff";
        s_highResTextureNames["trainingroom_01_tnt_stub"] = "Textures/trainingroom_01_tnt";
        s_highResTextureNames["treasury_01_diff_stub"] = "Textures/treasury_01_diff";
        s_highResTextureNames["treasury_01_tnt_stub"] = "Textures/treasury_01_tnt";
        s_highResTextureNames["treasury_dragonfly01_diff_stub"] = "Textures/treasury_dragonfly01_diff";
        s_highResTextureNames["treasury_dragonfly01_tnt_stub"] = "Textures/treasury_dragonfly01_tnt";
        s_highResTextureNames["warehouse_01_diff_stub"] = "Textures/warehouse_01_diff";
        s_highResTextureNames["warehouse_01_tnt_stub"] = "Textures/warehouse_01_tnt";
        s_highResTextureNames["workshop_01_crawler_diff_stub"] = "Textures/workshop_01_crawler_diff";
        s_highResTextureNames["workshop_01_diff_stub"] = "Textures/workshop_01_diff";
        s_highResTextureNames["workshop_01_tnt_stub"] = "Textures/workshop_01_tnt";

        // Same stub names as the high-res table, but each maps to the "_lod" variant of the
        // texture.
        s_lowResTextureNames["dungeonheart_01_diff_stub"] = "Textures/dungeonheart_01_diff_lod";
        s_lowResTextureNames["dungeonheart_01_tnt_stub"] = "Textures/dungeonheart_01_tnt_lod";
        s_lowResTextureNames["goldmine_01_anim_diff_stub"] = "Textures/goldmine_01_anim_diff_lod";
        s_lowResTextureNames["goldmine_01_anim_tnt_stub"] = "Textures/goldmine_01_anim_tnt_lod";
        s_lowResTextureNames["goldmine_01_diff_stub"] = "Textures/goldmine_01_diff_lod";
        s_lowResTextureNames["goldmine_01_tnt_stub"] = "Textures/goldmine_01_tnt_lod";
        s_lowResTextureNames["graveyard_01_diff_stub"] = "Textures/graveyard_01_diff_lod";
        s_lowResTextureNames["graveyard_01_tnt_stub"] = "Textures/graveyard_01_tnt_lod";
        s_lowResTextureNames["guardpost_01_diff_stub"] = "Textures/guardpost_01_diff_lod";
        s_lowResTextureNames["guardpost_01_tnt_stub"] = "Textures/guardpost_01_tnt_lod";
        s_lowResTextureNames["guildlair_01_diff_stub"] = "Textures/guildlair_01_diff_lod";
        s_lowResTextureNames["guildlair_01_tnt_stub"] = "Textures/guildlair_01_tnt_lod";
        s_lowResTextureNames["hatchery_01_diff_stub"] = "Textures/hatchery_01_diff_lod";
        s_lowResTextureNames["hatchery_01_tnt_stub"] = "Textures/hatchery_01_tnt_lod";
        s_lowResTextureNames["library_01_diff_stub"] = "Textures/library_01_diff_lod";
        s_lowResTextureNames["library_01_tnt_stub"] = "Textures/library_01_tnt_lod";
        s_lowResTextureNames["stonequarry_01_diff_stub"] = "Textures/stonequarry_01_diff_lod";
        s_lowResTextureNames["stonequarry_01_tnt_stub"] = "Textures/stonequarry_01_tnt_lod";
        s_lowResTextureNames["temple_01_diff_stub"] = "Textures/temple_01_diff_lod";
        s_lowResTextureNames["temple_01_tnt_stub"] = "Textures/temple_01_tnt_lod";
        s_lowResTextureNames["torturechamber_01_diff_stub"] = "Textures/torturechamber_01_diff_lod";
        s_lowResTextureNames["torturechamber_01_tnt_stub"] = "Textures/torturechamber_01_tnt_lod";
        s_lowResTextureNames["trainingroom_01_diff_stub"] = "Textures/trainingroom_01_diff_lod";
        s_lowResTextureNames["trainingroom_01_tnt_stub"] = "Textures/trainingroom_01_tnt_lod";
        s_lowResTextureNames["treasury_01_diff_stub"] = "Textures/treasury_01_diff_lod";
        s_lowResTextureNames["treasury_01_tnt_stub"] = "Textures/treasury_01_tnt_lod";
        s_lowResTextureNames["treasury_dragonfly01_diff_stub"] = "Textures/treasury_dragonfly01_diff_lod";
        s_lowResTextureNames["treasury_dragonfly01_tnt_stub"] = "Textures/treasury_dragonfly01_tnt_lod";
        s_lowResTextureNames["warehouse_01_diff_stub"] = "Textures/warehouse_01_diff_lod";
        s_lowResTextureNames["warehouse_01_tnt_stub"] = "Textures/warehouse_01_tnt_lod";
        s_lowResTextureNames["workshop_01_crawler_diff_stub"] = "Textures/workshop_01_crawler_diff_lod";
        s_lowResTextureNames["workshop_01_diff_stub"] = "Textures/workshop_01_diff_lod";
        s_lowResTextureNames["workshop_01_tnt_stub"] = "Textures/workshop_01_tnt_lod";


        m_bundlesReady = true;
    }

    /// <summary>
    /// New dictionaries replace the old ones so that nothing here still references the prefabs and
    /// textures when Resources.UnloadUnusedAssets runs next. The bundle registry and
    /// CurrentEventForCreatureModels are left as they are, so InitBundles can be called again
    /// without registering again.
    /// </summary>
    public static void DestroyBundles()
    {
        m_bundlesReady = false;
        m_creaturePrefabs = new Dictionary<string, GameObject>();
        m_buildingLowTextures = new Dictionary<string, Texture2D>();
        s_highResTextureNames = new Dictionary<string, string>();
        s_highResTextures = new Dictionary<string, Texture2D>();
        s_lowResTextureNames = new Dictionary<string, string>();
        s_lowResTextures = new Dictionary<string, Texture2D>();

        Resources.UnloadUnusedAssets();
        AudioController.UnloadAllAudioBanks();
        UnloadStringsBundle();
    }

    /// <summary>
    /// Returns null for an unknown type, and for every type before InitBundles or after
    /// DestroyBundles.
    /// </summary>
    public static GameObject LoadCreature(string creatureType)
    {
        GameObject prefab = null;
        m_creaturePrefabs.TryGetValue(creatureType, out prefab);
        return prefab;
    }

    /// <summary>
    /// Opens the strings bundle on the first call. If the name is not registered, or the file
    /// cannot be opened, it returns null and tries again on the next call.
    /// </summary>
    public static TextAsset LoadStringTable(string tableName)
    {
        if (m_stringsBundle == null)
        {
            if (string.IsNullOrEmpty(GetBundlePath(c_BUNDLE_NAME_STRINGS)))
            {
                return null;
            }

            m_stringsBundle = AssetBundle.CreateFromFile(GetBundlePath(c_BUNDLE_NAME_STRINGS));
            if (m_stringsBundle == null) { return null; }
        }
        // Loaded by name with no type filter; an asset of another type is cast to null.
        return m_stringsBundle.Load(tableName) as TextAsset;
    }

    public static void UnloadStringsBundle()
    {
        if (m_stringsBundle == null) { return; }
        // Unload(true) also destroys the assets loaded from this bundle, so TextAssets returned
        // earlier by LoadStringTable become invalid.
        m_stringsBundle.Unload(true);
        m_stringsBundle = null;
    }

    /// <summary>
    /// Opens the tutorial bundle for this one load and releases the file with Unload(false), so the
    /// returned asset stays usable.
    /// </summary>
    public static TextAsset LoadTutorialData(string tutorialDataName)
    {
        AssetBundle bundle = AssetBundle.CreateFromFile(GetBundlePath(c_BUNDLE_NAME_TUTORIAL));
        TextAsset data = bundle.Load(tutorialDataName) as TextAsset;
        bundle.Unload(false);
        return data;
    }

    /// <summary>
    /// Loads a building's low-detail texture.
    /// </summary>
    /// <param name="buildingName">The name of the building ("guild_hall", "graveyard", etc.).</param>
    /// <param name="tier">The tier of the building.</param>
    /// <returns>The low-detail texture.</returns>
    public static Texture2D LoadBuildingLODTexture(string buildingName, int tier)
    {
        // Example: buildingName "graveyard" with tier 2 gives the asset name "graveyard_2", which
        // is also the cache key.
        string textureName = string.Format("{0}_{1}", buildingName, tier);
        Texture2D result = null;
        if (m_buildingLowTextures.TryGetValue(textureName, out result))
        {
            return result;
        }

        AssetBundle bundle = AssetBundle.CreateFromFile(GetBundlePath(c_BUNDLE_NAME_BUILDING_LOW));
        result = bundle.Load(textureName, typeof( Texture2D )) as Texture2D;
        // Add cannot meet a duplicate key here because the TryGetValue above has already returned
        // for any cached name.
        m_buildingLowTextures.Add(textureName, result);
        bundle.Unload(false);

        return result;
    }

    /// <summary>
    /// Opens the PVE bundle for a single load, the same way LoadTutorialData does.
    /// </summary>
    public static TextAsset LoadPVEData(string pveDataName)
    {
        AssetBundle bundle = AssetBundle.CreateFromFile(GetBundlePath(c_BUNDLE_NAME_PVE));
        TextAsset data = bundle.Load(pveDataName) as TextAsset;
        bundle.Unload(false);
        return data;
    }

    /// <summary>
    /// Reads one fixed asset from the ringtone bundle and returns its raw bytes.
    /// </summary>
    public static byte[] LoadRingtoneData()
    {
        AssetBundle bundle = AssetBundle.CreateFromFile(GetBundlePath(c_BUNDLE_NAME_RINGTONE));
        TextAsset data = bundle.Load("dungeon-keeper_rap", typeof(TextAsset)) as TextAsset;
        bundle.Unload(false);
        // Returns null when the asset is missing or is not a TextAsset.
        return (data != null) ? data.bytes : null;
    }

    /// <summary>
    /// Reads one fixed asset from the wallpaper bundle and returns its raw bytes, or null when it
    /// is missing.
    /// </summary>
    public static byte[] LoadWallpaperData()
    {
        AssetBundle bundle = AssetBundle.CreateFromFile(GetBundlePath(c_BUNDLE_NAME_WALLPAPER));
        TextAsset data = bundle.Load("DKLiveWallpaper", typeof(TextAsset)) as TextAsset;
        bundle.Unload(false);
        return (data != null) ? data.bytes : null;
    }

    /// <summary>
    /// Points a creature prefab at the full-size atlases in four places. On SkinnedAnimation
    /// components and on the CreatureController's converted material, only textures whose names
    /// contain the atlas name are swapped. On skinned mesh materials of the prefab and of its imp
    /// prefabs, both texture slots are set no matter what they held before.
    /// </summary>
    private static void ReplaceCharacterAltasTextures(GameObject prefab, Texture2D replacementTextureDiffuse, Texture2D replacementTextureTint)
    {
        // Passing true also finds inactive children, so parts that are switched off at that moment
        // are updated too.
        SkinnedAnimation[] skinnedAnims = prefab.GetComponentsInChildren<SkinnedAnimation>(true);
        for(int i = 0; i < skinnedAnims.Length; i++)
        {
            if(skinnedAnims[i].Texture != null && skinnedAnims[i].Texture.name.Contains("ATLAS01_diff"))
            {
                skinnedAnims[i].Texture = replacementTextureDiffuse;
            }
            if(skinnedAnims[i].TintTexture != null && skinnedAnims[i].TintTexture.name.Contains("ATLAS01_tnt"))
            {
                skinnedAnims[i].TintTexture = replacementTextureTint;
            }
        }

        SkinnedMeshRenderer[] skinnedMeshRenderers = prefab.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        for(int i = 0; i < skinnedMeshRenderers.Length; i++)
        {
            Material[] materials = skinnedMeshRenderers[i].materials;
            for(int j = 0; j < materials.Length; j++)
            {
                materials[j].SetTexture("_MainTex", replacementTextureDiffuse);
                materials[j].SetTexture("_SubTex", replacementTextureTint);
            }
        }

        // Imp prefabs are referenced by the controller rather than being children of this prefab,
        // so the search above does not reach them and they are walked on their own.
        UIImpController impController = prefab.GetComponent<UIImpController>();
        if(impController != null)
        {
            for(int i = 0; i < impController.ImpPrefabs.Length; i++)
            {
                GameObject impPrefab = impController.ImpPrefabs[i];
                SkinnedMeshRenderer[] impSkinnedMeshRenderers = impPrefab.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                for(int j = 0; j < impSkinnedMeshRenderers.Length; j++)
                {
                    Material[] impMaterials = impSkinnedMeshRenderers[j].materials;
                    for(int k = 0; k < impMaterials.Length; k++)
                    {
                        impMaterials[k].SetTexture("_MainTex", replacementTextureDiffuse);
                        impMaterials[k].SetTexture("_SubTex", replacementTextureTint);
                    }
                }
            }    
        }

        CreatureController creatureController = prefab.GetComponent<CreatureController>();
        if(creatureController != null && creatureController.ConvertedShader != null)
        {
            Texture2D diffuseTex = creatureController.ConvertedShader.GetTexture("_MainTex") as Texture2D;
            if(diffuseTex != null && diffuseTex.name.Contains("ATLAS01_diff"))
            {
                creatureController.ConvertedShader.SetTexture("_MainTex", replacementTextureDiffuse);
            }
            Texture2D tintTex = creatureController.ConvertedShader.GetTexture("_SubTex") as Texture2D; 
            if(tintTex != null && tintTex.name.Contains("ATLAS01_tnt"))
            {
                creatureController.ConvertedShader.SetTexture("_SubTex", replacementTextureTint);
            }
        }
    }

    /// <summary>
    /// Replace the Textures in this ParticleSystem prefab with high resolution stubbed versions.
    /// </summary>
    /// <param name="effectPrefab">The ParticleSystem prefab to Update</param>
    public static void ReplaceTexturesInPrefab(GameObject effectPrefab)
    {
        if (effectPrefab != null)
        {
            //We use renderers here becase we don't know what kind of renderers these may use
            Renderer[] renderers = effectPrefab.GetComponentsInChildren<Renderer>(true);

            for(int i = 0; i < renderers.Length; ++i)
            {
                for (int j = 0; j < renderers[i].materials.Length; ++j)
                {
                    ReplaceTexturesInMaterial(renderers[i].materials[j], ReplacementTextureResolution.High);
                }
            }

       }
    }

    ///<summary>
    /// Given a material, check if it's using a stubbed texture and attemptto replace it with High or Low resolution texture.
    ///</summary>
    public static void ReplaceTexturesInMaterial(Material material, ReplacementTextureResolution resolution)
    {
        if (material == null)
        {
            return;
        }

        Texture2D mainTexture = material.GetTexture("_MainTex") as Texture2D;

        if (mainTexture != null)
        {
            // The Find methods return null for unknown names, and in that case the material keeps
            // its current texture.
            Texture2D replacementTexture = resolution == ReplacementTextureResolution.High ? FindHighResTexture(mainTexture.name) : FindLowResTexture(mainTexture.name);
            if (replacementTexture != null)
            {
                material.SetTexture("_MainTex", replacementTexture);
            }
        }

        Texture2D tintTexture = material.HasProperty("_SubTex") ? material.GetTexture("_SubTex") as Texture2D : null;
        if (tintTexture != null)
        {
            Texture2D replacementTexture = resolution == ReplacementTextureResolution.High ? FindHighResTexture(tintTexture.name) : FindLowResTexture(tintTexture.name);
            if (replacementTexture != null)
            {
                material.SetTexture("_SubTex", replacementTexture);
            }
        }
    }

    /// <summary>
    /// Replacement Stub textures will be either High or Low-res depending on the quality setting.
    /// </summary>
    public static void ReplaceStubTexturesInPrefab(GameObject effectPrefab)
    {
        // Example: with s_useHalfSizedTextures true, every stub is swapped for its "_lod" texture
        // from the low-res table.
        ReplacementTextureResolution resolution = DKQuality.s_useHalfSizedTextures ? ReplacementTextureResolution.Low : ReplacementTextureResolution.High;

        if (effectPrefab != null)
        {
            //We use renderers here becase we don't know what kind of renderers these may use
            Renderer[] renderers = effectPrefab.GetComponentsInChildren<Renderer>(true);
            
            for(int i = 0; i < renderers.Length; ++i)
            {
                for (int j = 0; j < renderers[i].materials.Length; ++j)
                {
                    ReplaceTexturesInMaterial(renderers[i].materials[j], resolution);
                }
            }
       }
    }

    /// <summary>
    /// Checks the cache first, then the name table, and only then calls Resources.Load. The result
    /// is cached even when it is null, so a path that fails to load is not tried a second time.
    /// Names that are not in the table are not cached.
    /// </summary>
    public static Texture2D FindHighResTexture(string textureName)
    {
        Texture2D texture = null;
        if (s_highResTextures.TryGetValue(textureName, out texture))
        {
            return texture;
        }

        string resourcePath = null;
        //if we don't have this texture, we don't have a resource for it, return.
        if (!s_highResTextureNames.TryGetValue(textureName, out resourcePath))
        {
            return null;
        }

        texture = Resources.Load(resourcePath, typeof(Texture2D)) as Texture2D;
        s_highResTextures[textureName] = texture;
        return texture;
    }

    /// <summary>
    /// Works the same way as FindHighResTexture but uses the low-res table and cache.
    /// </summary>
    public static Texture2D FindLowResTexture(string textureName)
    {
        Texture2D texture = null;
        if (s_lowResTextures.TryGetValue(textureName, out texture))
        {
            return texture;
        }

        string resourcePath = null;
        //if we don't have this texture, we don't have a resource for it, return.
        if (!s_lowResTextureNames.TryGetValue(textureName, out resourcePath))
        {
            return null;
        }

        texture = Resources.Load(resourcePath, typeof(Texture2D)) as Texture2D;
        s_lowResTextures[textureName] = texture;
        return texture;
    }
    
    /// <summary>
    /// Converts the device's current UTC time to synced milliseconds and asks the scheduled events
    /// data which event covers that moment; the result may be null.
    /// </summary>
    private static ScheduledEventData.ScheduledEvent GetCurrentEventUsingLocalTime()
    {
        long currentSyncedMilliseconds = DkUtil.DateTimeToSyncMS(System.DateTime.UtcNow);
        return GameManager.CoreData.ScheduledEvents.GetEventAtTime(currentSyncedMilliseconds);
    }

    //Bundle Registry functions
    public static void RegisterBundle(string bundleName, BundleLocation.LocationType type, string uri)
    {
        // Registering a name again replaces its earlier location.
        s_bundleRegistry[bundleName] = new BundleLocation(type, uri);
    }

    /// <summary>
    /// After this, GetBundlePath returns an empty string for every bundle until the bundles are
    /// registered again.
    /// </summary>
    public static void ClearRegistry()
    {
        s_bundleRegistry.Clear();
    }

    public static void PrintBundleRegistry()
    {
        foreach(string uri in s_bundleRegistry.Keys)
        {
        }
    }

    /// <summary>
    /// Gives only the stored URI; the location type is not used here. An unregistered name gives an
    /// empty string.
    /// </summary>
    private static string GetBundlePath(string bundleName)
    {
        BundleLocation location;
        if(s_bundleRegistry.TryGetValue(bundleName, out location))
        {
            return location.URI; 
        }
        return string.Empty;
    }

    /// <summary>
    /// Checks all seven names instead of stopping at the first one that is missing; names
    /// registered beyond these seven have no effect on the result.
    /// </summary>
    public static bool ValidateBundleRegistryContent()
    {
        string[] assetBundles = 
        {
            c_BUNDLE_NAME_CREATURES,
            c_BUNDLE_NAME_STRINGS,
            c_BUNDLE_NAME_TUTORIAL,
            c_BUNDLE_NAME_BUILDING_LOW,
            c_BUNDLE_NAME_PVE,
            c_BUNDLE_NAME_RINGTONE,
            c_BUNDLE_NAME_WALLPAPER
        };

        bool valid = true;
        foreach(string validBundleName in assetBundles)
        {
            if(!s_bundleRegistry.ContainsKey(validBundleName))
            {
                valid = false;
            }
        }
        return valid;
    }

    //Bundle Location object
    public class BundleLocation
    {
        /// <summary>
        /// Records which kind of storage a bundle URI points into; GetBundlePath reads only the
        /// URI.
        /// </summary>
        public enum LocationType
        {
            APK,
            OBB,
            FILE_SYSTEM,
        }
        private LocationType mType;
        private string mURI;

        public BundleLocation(LocationType type, string uri)
        {
            mType = type; 
            mURI = uri;
        }

        public LocationType Type { get { return mType; } }
        public string URI { get { return mURI; }}

        /// <summary>
        /// Example output: "Type: OBB, URI: " followed by the stored URI.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Type: {0}, URI: {1}", Type, URI);
        }
    }

    /// <summary>
    /// High selects the high-res name table and cache, and Low selects the low-res ones.
    /// </summary>
    public enum ReplacementTextureResolution
    {
        High,
        Low
    }
}

/*
 * Starts the title scene's flow and owns the downloaded manifest. Start reads the client version and
 * moves the loading screen to RecommendedDevice, which goes on to Patching; Patching calls
 * StartPatching, which fetches the manifest from BundleManager's manifest URL, downloads every
 * bundle the manifest lists whose hash differs from the one recorded on this device, registers the
 * local and downloaded bundles with BundleManager and ends with LoadingScreen.PatchingFinished.
 * NetworkController fetches the manifest again before each login (GetManifest) and refuses to log
 * in while the device's bundles do not match it (DoesCacheMatchManifest).
 */
using System;
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public class LoginController : MonoBehaviour
{
    /// <summary>
    /// Error codes passed to LoadingScreen.HandlePatchError.
    /// </summary>
    public enum PatchError
    {
        ManifestDownload = 1,
        BundleDownload = 2,
        BundleWrite = 3,
        BundlesMissing = 4,
    }

    // Resources text asset holding the client version: a first line that is not part of the number,
    // then major, minor and revision, one a line (ClientNet.ParseVersionString).
    private const string c_VERSION_RESOURCE = "version";
    // PlayerPrefs key prefix for the hash of each bundle downloaded to this device.
    private const string c_BUNDLE_HASH_KEY = "bundle_hash_";
    private const string c_DOWNLOADED_BUNDLE_FOLDER = "Bundles";

    private static LoginController s_instance;
    private static ManifestData s_completedManifest;
    private static bool s_patching;

    /// <summary>
    /// The last manifest fetched successfully; null before the first fetch and after a failed one.
    /// </summary>
    public static ManifestData CompletedManifest
    {
        get { return s_completedManifest; }
    }

    /// <summary>
    /// The manifest's choice of showing the licence after the tutorial instead of before login.
    /// </summary>
    public static bool UsePostFtueEula
    {
        get { return s_completedManifest != null && s_completedManifest.post_ftue_eula; }
    }

    private void Awake()
    {
        s_instance = this;
        // A start of the title scene (a retry or reconnect comes back here) ends the last session: its managers and
        // the dungeon scene's objects are gone, and the next login makes them anew.
        GameManager.Wipe();

        TextAsset version = Resources.Load(c_VERSION_RESOURCE, typeof(TextAsset)) as TextAsset;
        if (version != null)
        {
            ClientNet.ParseVersionString(version.text);
        }
    }

    private void Start()
    {
        LoadingScreen.SetState(LoadingScreen.State.RecommendedDevice);
    }

    private void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
            s_patching = false;
        }
    }

    /// <summary>
    /// Called when the loading screen enters Patching. A second call while a patch is running is
    /// ignored.
    /// </summary>
    public static void StartPatching()
    {
        if (s_patching || s_instance == null)
        {
            return;
        }
        s_patching = true;
        s_instance.StartCoroutine(s_instance.Patch());
    }

    /// <summary>
    /// Fetches and parses the manifest; CompletedManifest is null afterwards if that failed.
    /// </summary>
    public static IEnumerator GetManifest()
    {
        WWW www = new WWW(BundleManager.c_EXTERNAL_BUNDLES_MANIFEST_URL);
        yield return www;

        s_completedManifest = null;
        if (!string.IsNullOrEmpty(www.error))
        {
            Zalvazo.Debug.LogRelease("Manifest download failed: {0}", www.error);
            yield break;
        }

        try
        {
            s_completedManifest = JsonConvert.DeserializeObject<ManifestData>(www.text);
        }
        catch (JsonException e)
        {
            Zalvazo.Debug.LogRelease("Manifest parse failed: {0}", e.Message);
        }
    }

    /// <summary>
    /// True when a manifest is held and every bundle it lists was downloaded to this device with
    /// the hash the manifest gives.
    /// </summary>
    public static bool DoesCacheMatchManifest()
    {
        if (s_completedManifest == null)
        {
            return false;
        }

        foreach (BundleData bundle in s_completedManifest.bundles)
        {
            if (!IsBundleCached(bundle))
            {
                return false;
            }
        }
        return true;
    }

    private static bool IsBundleCached(BundleData bundle)
    {
        return PlayerPrefs.GetString(c_BUNDLE_HASH_KEY + bundle.name, string.Empty) == bundle.hash
            && File.Exists(GetDownloadedBundlePath(bundle.name));
    }

    private static string GetDownloadedBundlePath(string bundleName)
    {
        return Path.Combine(Path.Combine(Application.persistentDataPath, c_DOWNLOADED_BUNDLE_FOLDER), bundleName);
    }

    private IEnumerator Patch()
    {
        yield return StartCoroutine(GetManifest());
        ManifestData manifest = s_completedManifest;
        if (manifest == null)
        {
            s_patching = false;
            LoadingScreen.HandlePatchError((int)PatchError.ManifestDownload);
            yield break;
        }

        // A retired client (or a retired Amazon client on an Amazon device) must be updated from
        // the store.
        if (manifest.retired || (manifest.amazon_retired && SocialController.isDeviceAmazon()))
        {
            s_patching = false;
            LoadingScreen.HandleUpdateRequired();
            yield break;
        }

        // The bundles to fetch and the bytes they take.
        System.Collections.Generic.List<BundleData> toDownload = new System.Collections.Generic.List<BundleData>();
        long totalBytes = 0;
        long neededBytes = 0;
        foreach (BundleData bundle in manifest.bundles)
        {
            if (!IsBundleCached(bundle))
            {
                toDownload.Add(bundle);
                totalBytes += bundle.zippedSize > 0 ? bundle.zippedSize : bundle.size;
                neededBytes += bundle.size;
            }
        }

        string folder = Path.Combine(Application.persistentDataPath, c_DOWNLOADED_BUNDLE_FOLDER);
        if (toDownload.Count > 0)
        {
            Directory.CreateDirectory(folder);
            long freeBytes = new DriveInfo(Path.GetFullPath(folder)).AvailableFreeSpace;
            if (freeBytes < neededBytes)
            {
                s_patching = false;
                LoadingScreen.HandlePatchErrorDiskSpace((ulong)((neededBytes - freeBytes) / (1024 * 1024) + 1));
                yield break;
            }
        }

        LoadingScreen.SetTotalBundles(toDownload.Count);
        string baseUrl = string.IsNullOrEmpty(manifest.patchUrl) ? BundleManager.c_EXTERNAL_BUNDLES_URL : manifest.patchUrl;
        long doneBytes = 0;
        for (int i = 0; i < toDownload.Count; i++)
        {
            BundleData bundle = toDownload[i];
            LoadingScreen.SetCurrentBundle(i + 1);
            LoadingScreen.SetPatchPercent(totalBytes > 0 ? (float)doneBytes / totalBytes : 0.0f, totalBytes);

            WWW www = new WWW(baseUrl + bundle.name);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                s_patching = false;
                LoadingScreen.HandlePatchError((int)PatchError.BundleDownload, www.error);
                yield break;
            }

            // While a dialog is up (the quit-while-patching question), the patch waits.
            while (LoadingScreen.IsPatchPaused())
            {
                yield return null;
            }

            try
            {
                // A bundle with a zipped size is sent gzip-compressed.
                byte[] data = bundle.zippedSize > 0 ? Ionic.Zlib.GZipStream.UncompressBuffer(www.bytes) : www.bytes;
                File.WriteAllBytes(GetDownloadedBundlePath(bundle.name), data);
            }
            catch (Exception e)
            {
                s_patching = false;
                LoadingScreen.HandlePatchError((int)PatchError.BundleWrite, e.Message);
                yield break;
            }
            PlayerPrefs.SetString(c_BUNDLE_HASH_KEY + bundle.name, bundle.hash);
            PlayerPrefs.Save();
            doneBytes += bundle.zippedSize > 0 ? bundle.zippedSize : bundle.size;
        }
        LoadingScreen.SetPatchPercent(1.0f, totalBytes);

        // Bundles shipped with the client first, then the downloaded ones, which replace a shipped
        // bundle of the same name.
        BundleManager.ClearRegistry();
        if (Directory.Exists(BundleManager.c_LOCAL_BUNDLE_PATH))
        {
            foreach (string path in Directory.GetFileSystemEntries(BundleManager.c_LOCAL_BUNDLE_PATH, "*.gas"))
            {
                BundleManager.RegisterBundle(Path.GetFileName(path), BundleManager.BundleLocation.LocationType.APK, path);
            }
        }
        foreach (BundleData bundle in manifest.bundles)
        {
            BundleManager.RegisterBundle(bundle.name, BundleManager.BundleLocation.LocationType.FILE_SYSTEM, GetDownloadedBundlePath(bundle.name));
        }

        s_patching = false;
        if (!BundleManager.ValidateBundleRegistryContent())
        {
            LoadingScreen.HandlePatchError((int)PatchError.BundlesMissing);
            yield break;
        }

        // The string tables and text blobs come from the Strings bundle just registered.
        StringTables.LoadTables();
        LoadingScreen.PatchingFinished();
    }
}

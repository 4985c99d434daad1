/*
 * Keeps a disk record of script errors and uploads it to the crash-reporting service after a
 * crash, on Android only, because it calls into the Unity player activity. At startup, if the
 * stored usage-sharing setting allows it, the native crash manager starts and CheckLogs reads and
 * clears the crash flag, queues the .log files for SendLogs and deletes everything else. While the
 * game runs, Unity's log callback and the app domain's unhandled-exception event pass exceptions
 * and asserts to WriteLogToDisk. It writes one headed file per event and sets the crash flag, so
 * the files go out on the next launch. Without consent exceptionLogging is turned off and nothing
 * is written.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;



public class HockeyApp : MonoSingleton< HockeyApp > {

    /// <summary>
    /// PlayerPrefs key whose presence means a log was written since the last launch; its stored
    /// value is never read.
    /// </summary>
    const string APP_CRASHED_KEY = "CRASH";

    const string HOCKEYAPP_BASEURL = "https://rink.hockeyapp.net/api/2/apps/";
    const string HOCKEYAPP_CRASHESPATH = "/crashes/upload";

    /// <summary>
    /// Used as a byte count: CreateForm keeps only the last MAX_CHARS bytes of a larger file.
    /// </summary>
    const int MAX_CHARS = 199800; //limit is somewhere around 200k


    public string appID = "app-token";
    public string packageID = "bundle-id";
    public bool exceptionLogging = true;

    /// <summary>
    /// Picks the upload app ID from the region and whether the device is Amazon, then decides from
    /// the stored setting whether crash reporting runs.
    /// </summary>
    protected override void SingletonAwake()
    {
        packageID = NimbleController.GetBundleId();

        bool amazon = SocialController.isDeviceAmazon();
        if (SocialController.GetRegion() == SocialController.REGION.NA)
        {
            if (amazon)
            {
                appID  = "HOCKEYAPP_APP_ID_US_AMAZON";
            }
            else
            {
                appID  = "HOCKEYAPP_APP_ID_US";
            }
        }
        else
        {
            if (amazon)
            {
                appID  = "HOCKEYAPP_APP_ID_INTL_AMAZON";
            }
            else
            {
                appID  = "HOCKEYAPP_APP_ID_INTL";
            }
        }

        DontDestroyOnLoad(gameObject);
        // A missing setting defaults to 1, so sharing counts as allowed until the player turns it
        // off; true here means any value above zero, that is, sharing is on.
        bool OptOut = PlayerPrefs.GetInt("Usage Sharing", 1) > 0;
        if (OptOut) {
            StartCrashManager(appID);
            CheckLogs();
        }
        else {
            // OnEnable subscribes the unhandled-exception handler only while this is true, and the
            // log callback writes only while it is true.
            exceptionLogging = false;
        }

    }
    
    public void OnEnable() {
        // Only the singleton instance registers handlers, so a duplicate object can't take over
        // Unity's single log callback.
        if (this != HockeyApp.Instance)
        {
            return;
        }
        if(exceptionLogging){
            AppDomain.CurrentDomain.UnhandledException += OnHandleUnresolvedException;
        }
        Application.RegisterLogCallback(OnHandleLogCallback);
    }

    public void OnDisable() {
        if (this != HockeyApp.Instance)
        {
            return;
        }

        // Only the log callback is released here and in OnDestroy.
        Application.RegisterLogCallback(null);
    }

    private void OnDestroy()
    {
        if (this != HockeyApp.Instance)
        {
            return;
        }
        Application.RegisterLogCallback(null);
    }

    #region Log Exceptions
    
    private void StartCrashManager(string appID){
        // Calls a Java method on the current Unity player activity, which requires Android.
        AndroidJavaClass nativeActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = nativeActivity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startHockeyAppManager", appID);
    }

    private string GetVersion() {
        string versionName = null;
        AndroidJavaClass nativeActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = nativeActivity.GetStatic<AndroidJavaObject>("currentActivity");
        versionName = currentActivity.Call<string>("getAppVersion");
        return versionName; 
    }

    /// <summary>
    /// Header lines written at the top of every log file and added again to truncated uploads:
    /// package, version, OS version, model and UTC time.
    /// </summary>
    private List<string> GetLogHeaders() {
        List<string> headers = new List<string>();

        headers.Add("Package: " + packageID);
        string version = GetVersion();
        headers.Add("Version: " + version);
        // Keeps the text before the first '/' of the OS string and strips the "Android OS " prefix
        // so the version is left.
        string[] operatingsytem = UnityEngine.SystemInfo.operatingSystem.Split('/');
        string android = "Android: " + operatingsytem[0].Replace("Android OS ",string.Empty);
        headers.Add(android);
        headers.Add("Model: " + UnityEngine.SystemInfo.deviceModel);
        // The {} placeholder passes through the format unchanged and is then replaced with GMT,
        // which puts that label just before the offset.
        headers.Add("Date: " + DateTime.UtcNow.ToString("ddd MMM dd HH:mm:ss {}zzzz yyyy").Replace("{}","GMT"));
        return headers;
    }

    private WWWForm CreateForm(string log) {
        WWWForm postForm = new WWWForm();
        
        FileStream fs = File.OpenRead(log);
        byte[] fil = null;
        // Only the tail of a file over the limit is kept: for a 250000-byte file the reader seeks
        // to byte 50200 and reads the last 199800 bytes.
        if (fs.Length > MAX_CHARS) {
            StreamReader sr = new StreamReader(fs);
            sr.BaseStream.Seek(fs.Length - MAX_CHARS, SeekOrigin.Begin);
            string cutfil = sr.ReadToEnd();
            sr.Close();
            List<string> headersList = GetLogHeaders();
            
            string headers = string.Empty;
            foreach(string head in headersList) {
                headers += head+"\n";
            }
            
            // The original header lines were at the start of the file and have been cut off, so
            // fresh ones go first, with [...] marking the dropped part.
            cutfil = headers + "\n[...]" + cutfil;
            
            fil = System.Text.Encoding.Default.GetBytes(cutfil);
        } else {
            fil = File.ReadAllBytes(log);
        }
        fs.Close();
        
        // The full file path is sent as the upload's file name.
        postForm.AddBinaryData("log", fil, log ,"text/plain");


        return postForm;
    }

    private void CheckLogs() {
        // The folder has to be created here because WriteLogToDisk writes into it without checking
        // that it exists.
        string logsPath = Application.persistentDataPath + "/logs/";
        if (!Directory.Exists(logsPath)) {
            Directory.CreateDirectory(logsPath);
        }
        DirectoryInfo di = new DirectoryInfo(logsPath);
        // The flag is read and cleared together, so each crash's logs are weighed on one launch
        // only.
        bool appCrashed = PlayerPrefs.HasKey(APP_CRASHED_KEY);
        PlayerPrefs.DeleteKey("CRASH");
        FileInfo[] fileInfo = di.GetFiles();
        List<string> logsToSend = new List<string>();
        if (fileInfo.Length > 0) {
            foreach( FileInfo fi in fileInfo) {
                // A file is kept only when logging is on, the crash flag was set and its extension
                // is .log; every other file is deleted.
                if (exceptionLogging && appCrashed && fi.Extension == ".log") {
                    logsToSend.Add(fi.FullName);
                } else {
                    File.Delete(fi.FullName);
                }
            }       
        }
        
        if (logsToSend.Count > 0 && exceptionLogging) {
            StartCoroutine(SendLogs(logsToSend));
        }
    }
    
    IEnumerator SendLogs(List<string> logs) {
        // Logs go out one at a time, and each upload waits for its request to finish before the
        // next one starts.
        foreach( string log in logs ) {
            string url = HOCKEYAPP_BASEURL + appID + HOCKEYAPP_CRASHESPATH;
            WWWForm postForm = CreateForm(log);
            
            string lContent = postForm.headers["Content-Type"].ToString();
            // WWWForm's Content-Type carries the multipart boundary; its quotes are stripped
            // before it is sent as a request header.
            lContent = lContent.Replace("\"", string.Empty);
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", lContent);
            
            WWW www = new WWW(url, postForm.data, headers);
            
            yield return www;
            // The file is deleted once the request finishes, whatever the upload's outcome.
            File.Delete(log);
        }   
    }
    
    private void WriteLogToDisk(string logString, string stackTrace) {
        // The millisecond timestamp gives each event its own file name; the writer opens in append
        // mode, so a file with the same name is extended.
        string currentDate = System.DateTime.Now.ToString("yyyy-MM-dd-HH_mm_ss_fff");
        
        // Newlines in the message become spaces so it stays on one line, and below it each
        // non-empty stack line gets an "  at " prefix.
        string cleanTxt = logString.Replace("\n"," ");
        
        string[] stack = stackTrace.Split('\n');
        
        cleanTxt = "\n" + cleanTxt + "\n";
        
        foreach( string st in stack ) {
            if (st.Length > 0) {
                cleanTxt += "  at " + st + "\n";
            }
        }
        
        List<string> headers = GetLogHeaders();

        string path = Application.persistentDataPath + "/logs/" + "LogFile_" + currentDate + ".log";
        using (StreamWriter sw = new StreamWriter(path, true)) {
            foreach( string s in headers ) {
                sw.WriteLine(s);
            }
            sw.WriteLine(cleanTxt);
            // The crash flag is set inside the using block after the lines are written, so a write
            // that throws leaves it unset.
            PlayerPrefs.SetInt(APP_CRASHED_KEY, 1);
            PlayerPrefs.Save();
        }
    }
    
    public void OnHandleLogCallback(string logString, string stackTrace, LogType type) {
        
        if (exceptionLogging) {
            // Only exceptions and asserts are written; errors, warnings and plain logs return
            // here.
            if(type != LogType.Assert && type != LogType.Exception)
                return;
            
            WriteLogToDisk(logString, stackTrace);
        }
    }
    
    public void OnHandleUnresolvedException(object sender, UnhandledExceptionEventArgs args) {
        
        if (args == null || args.ExceptionObject == null)
            return;
        
        // Only an object that is a System.Exception, or any subclass of it, passes; anything else
        // returns without writing.
        if(!(args.ExceptionObject is System.Exception))
            return;
        
        System.Exception exception = (System.Exception)args.ExceptionObject;
        
        // The exception's Message is written as the message line, with its stack trace below it.
        WriteLogToDisk(exception.Message ?? string.Empty, exception.StackTrace ?? string.Empty);
    }
    #endregion
}

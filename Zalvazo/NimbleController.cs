/*
 * Bridges the game to the Nimble SDK components as a persistent singleton. It reads the device and
 * mobile IDs from the Synergy environment, refreshes the store catalog, and drives each purchase
 * through platform response, receipt validation, item granting and finalization. Notification
 * listeners are created lazily on first use and unregistered when the singleton instance is
 * destroyed. A static TransactionInProgress flag is shared by new purchases and recovered ones, so
 * recovered transactions are handled one at a time. MTXResolutionCache gates new purchases and is
 * told when a purchase stops pending, while Update throttles the resolution checks requested
 * through NeedMtxResolutionCheck.
 */
using Zalvazo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NimbleController : MonoSingleton<NimbleController>
{
    /// <summary>
    /// Keeps ResumeTransactionsOneAtTime from running twice at once; it is static, so the guard
    /// spans instances.
    /// </summary>
    private static bool s_transactionsResumingInProgress = false;
    /// <summary>
    /// Filled by UpdateSynergyData; IsNimbleInitalized treats an empty device ID or a zero mobile
    /// ID as not yet initialized.
    /// </summary>
    private static string s_EADeviceID = string.Empty;
    private static long s_EAMobileID = 0L;
    /// <summary>
    /// Seconds between the Update passes that actually do work; Update counts frame time down
    /// against it.
    /// </summary>
    public float UpdateRateS = 0.1f;
    private float m_updateTimer;
    /// <summary>
    /// Set once in Awake so GetBundleId can skip the SDK call; null means nothing is cached yet.
    /// </summary>
    private static string s_cachedBundleId = null;
    /// <summary>
    /// Set from outside to request a resolution check; Update acts on it at most once per
    /// UpdateRateS interval.
    /// </summary>
    public static bool NeedMtxResolutionCheck = false;
    private NimbleBridge_NotificationListener m_synergyEnvListener;
    private NimbleBridge_NotificationListener m_mtxCatalogRefreshListener;
    private NimbleBridge_NotificationListener m_mtxTransactionsRecoveredListener;
    /// <summary>
    /// Blocks a second catalog refresh request until the refresh-finished notification clears it.
    /// </summary>
    private bool m_refreshAvailableCatalogItemsInProgress;
    /// <summary>
    /// Backing store of TransactionInProgress; cleared by FinalizeCallback or when starting a
    /// purchase or a resume fails at once.
    /// </summary>
    private static bool s_transactionInProgress = false;

    public NimbleBridge_Tracking Tracking
    {
        get
        {
            return NimbleBridge_Tracking.GetComponent();
        }
    }
    /// <summary>
    /// True only once a non-empty device ID and a nonzero parsed mobile ID are both stored.
    /// </summary>
    public static bool IsNimbleInitalized()
    {
        return !(string.IsNullOrEmpty(s_EADeviceID) || (s_EAMobileID == 0L));
    }

    public static string GetDeviceID()
    {
        return s_EADeviceID;
    }

    public static long GetMobileID()
    {
        return s_EAMobileID;
    }

    protected override void SingletonAwake()
    {
    }

    /// <summary>
    /// Duplicate instances deactivate themselves before any setup, so the handlers and caches are
    /// initialized only by the singleton, which then survives scene loads.
    /// </summary>
    private void Awake()
    {
        if (this != Instance)
        {
            this.gameObject.SetActive(false);
            return;
        }

        s_cachedBundleId = GetBundleId();

        MTXManager.InitFulfillmentHandlers();
        MTXResolutionCache.Init();

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Copies the IDs from the Synergy environment; a synergy ID that does not parse as a long
    /// leaves the mobile ID at 0, so IsNimbleInitalized stays false.
    /// </summary>
    private void UpdateSynergyData()
    {
        s_EADeviceID = NimbleBridge_SynergyEnvironment.GetComponent().GetEADeviceId();
        if (!long.TryParse(NimbleBridge_SynergyEnvironment.GetComponent().GetSynergyId(), out s_EAMobileID))
        {
            s_EAMobileID = 0L;
        }
    }

    private void Start()
    {

    }

    private void OnDestroy()
    {
        // Only the instance registered as the singleton unregisters its listeners, and each is
        // nulled so a later call can register it again.
        if (Instance == this)
        {
            if (m_mtxCatalogRefreshListener != null)
            {
                NimbleBridge_NotificationCenter.UnregisterListener(m_mtxCatalogRefreshListener);
                m_mtxCatalogRefreshListener = null;
            }
            if (m_mtxTransactionsRecoveredListener != null)
            {
                NimbleBridge_NotificationCenter.UnregisterListener(m_mtxTransactionsRecoveredListener);
                m_mtxTransactionsRecoveredListener = null;
            }
            if (m_synergyEnvListener != null)
            {
                NimbleBridge_NotificationCenter.UnregisterListener(m_synergyEnvListener);
                m_synergyEnvListener = null;
            }
        }
    }

    /// <summary>
    /// Registers one listener for two environment notifications on the first call. If data is
    /// already available, the IDs are copied now; otherwise an update is started unless one is
    /// already running, and the startup_requests_finished notification copies the IDs later.
    /// </summary>
    public void CheckAndInitiateSynergyEnvironmentUpdate()
    {
        if (m_synergyEnvListener == null)
        {
            m_synergyEnvListener = new NimbleBridge_NotificationListener(OnNimbleSynergyEnvNotification);
            NimbleBridge_NotificationCenter.RegisterListener("nimble.environment.notification.startup_requests_finished", m_synergyEnvListener);
            NimbleBridge_NotificationCenter.RegisterListener("nimble.environment.notification.app_version_check_finished", m_synergyEnvListener);
        }

        if (NimbleBridge_SynergyEnvironment.GetComponent().IsDataAvailable())
        {
            UpdateSynergyData();
        }
        else if (!NimbleBridge_SynergyEnvironment.GetComponent().IsUpdateInProgress())
        {
            NimbleBridge_SynergyEnvironment.GetComponent().CheckAndInitiateSynergyEnvironmentUpdate();
        }
    }

    /// <summary>
    /// The app_version_check_finished notification is accepted but leads to no action.
    /// </summary>
    private void OnNimbleSynergyEnvNotification(string name, Dictionary<string, object> userData, NimbleBridge_NotificationListener listener)
    {
        if (name == "nimble.environment.notification.startup_requests_finished")
        {
            UpdateSynergyData();
        }
        else if (name == "nimble.environment.notification.app_version_check_finished")
        {

        }
    }

    /// <summary>
    /// Starts an asynchronous catalog refresh whose result arrives through OnMTXCatalogRefreshed;
    /// calls made while a refresh is still pending are ignored.
    /// </summary>
    public void RefreshAvailableCatalogItems()
    {
        if (m_refreshAvailableCatalogItemsInProgress)
        {
            return;
        }
        if (m_mtxCatalogRefreshListener == null)
        {
            m_mtxCatalogRefreshListener = new NimbleBridge_NotificationListener(OnMTXCatalogRefreshed);
            NimbleBridge_NotificationCenter.RegisterListener("nimble.notification.mtx.refreshcatalogfinished", m_mtxCatalogRefreshListener);
        }
        m_refreshAvailableCatalogItemsInProgress = true;
        NimbleBridge_MTX.GetComponent().RefreshAvailableCatalogItems();
    }
    
    /// <summary>
    /// Returns false only when MTXResolutionCache refuses a new purchase. The pending and
    /// in-progress flags are set before calling the SDK, so callbacks that fire during the call see
    /// them.
    /// </summary>
    public bool PurchaseItem(int sellID)
    {
        if (!MTXResolutionCache.AllowNewPurchase())
        {
            return false;
        }

        MTXResolutionCache.SetPurchasePending();
        TransactionInProgress = true;

        NimbleBridge_Error error = NimbleBridge_MTX.GetComponent().PurchaseItem(
            MTXManager.GetProductPlatformId(sellID),
            OnUnverifiedReceiptReceived,
            OnPurchaseComplete);

        // A non-null error that reports IsNull() as false means the purchase did not start, so the
        // flags set above are rolled back.
        if (error != null && !error.IsNull())
        {
            MTXResolutionCache.ClearPurchasePending();
            TransactionInProgress = false;
        }

        return true;
    }

    public NimbleBridge_MTXCatalogItem[] GetAvailableCatalogItems()
    {
        NimbleBridge_MTXCatalogItem[] result = NimbleBridge_MTX.GetComponent().GetAvailableCatalogItems();
        result = RemoveAndroidTestPurchases(result);
        return result;
    }

    /// <summary>
    /// Keeps every item whose SKU does not begin with "android.test", in its original order.
    /// </summary>
    private NimbleBridge_MTXCatalogItem[] RemoveAndroidTestPurchases(NimbleBridge_MTXCatalogItem[] items)
    {
        System.Collections.ArrayList returnVal = new System.Collections.ArrayList();
        foreach (NimbleBridge_MTXCatalogItem item in items)
        {
            if (!item.GetSku().StartsWith("android.test"))
            {
                returnVal.Add(item);
            }
        }
        return ((NimbleBridge_MTXCatalogItem[])returnVal.ToArray(typeof(NimbleBridge_MTXCatalogItem)));
    }

    private void UpdateItems()
    {
        MTXManager.SetProducts(GetAvailableCatalogItems());
    }

    /// <summary>
    /// Chooses the follow-up for a finished purchase. Error code 20003 skips validation and shows
    /// the cancel prompt with the cause code, which is 0 when there is no cause. A transaction
    /// without receipt data is finalized directly. Every other case, including other error codes,
    /// goes to MTXManager for validation. The pending flag is cleared every time, but
    /// TransactionInProgress stays set until FinalizeCallback runs.
    /// </summary>
    private void OnPurchaseComplete(NimbleBridge_MTXTransaction transaction)
    {
        bool contiueToReceiptValidation = true;
        if (!transaction.GetError().IsNull())
        {
            uint transactionErrorCode = (uint)transaction.GetError().GetCode();
            uint causeErrorCode = 0;

            Zalvazo.Debug.LogRelease("Nimble transaction error {0} - {1}", transaction.GetError().GetCode(),
                         transaction.GetError().GetReason());
            NimbleBridge_Error cause = transaction.GetError().GetCause();
            if (cause != null && !cause.IsNull())
            {
                causeErrorCode = (uint)cause.GetCode();
            }

            if (transactionErrorCode == 20003u)
            {
                contiueToReceiptValidation = false;
                StartCoroutine(ShowCancelDialog(transactionErrorCode, causeErrorCode));
            }
        }

        // This check also runs after a cancel, so a cancelled transaction that lacks receipt data
        // is finalized here as well.
        if (!MTXManager.TransactionContainsReceiptData(MTXManager.PlatformResolutionType, transaction))
        {
            contiueToReceiptValidation = false;
            NimbleBridge_MTX.GetComponent().FinalizeTransaction(transaction.GetTransactionId(), FinalizeCallback);
        }

        if (contiueToReceiptValidation)
        {
            GrantTransaction(transaction);
        }

        MTXResolutionCache.ClearPurchasePending();
    }

    IEnumerator ShowUnknownErrorDialog()
    {
        // Waits for the end of the frame, then shows the dialog only if a DialogWindow instance
        // exists.
        yield return new WaitForEndOfFrame();
        if (DialogWindow.Instance != null)
        {
            DialogWindow.ShowModal(StringTables.Ui["DIALOG_PURCHASE_UNKNOWN_ERROR_TITLE"], StringTables.Ui["DIALOG_PURCHASE_UNKNOWN_ERROR_TEXT"], new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]), false);
        }
    }

    private void OnUnverifiedReceiptReceived(NimbleBridge_MTXTransaction transaction)
    {
    }

    IEnumerator ShowCancelDialog(uint errorCode, uint causeErrorCode)
    {
        // Same deferral as the unknown-error dialog; the prompt receives both the transaction code
        // and the cause code.
        yield return new WaitForEndOfFrame();
        if (DialogWindow.Instance != null)
        {
            DialogWindow.ShowPurchaseCanceledPrompt(errorCode, causeErrorCode);
        }
    }

    private void GrantTransaction(NimbleBridge_MTXTransaction transaction)
    {
        MTXManager.ValidatePurchase(transaction);
    }

    /// <summary>
    /// Reports the transaction as a granted consumable, and ItemGrantedCallback then finalizes it.
    /// If the SDK returns an error instead, the transaction is finalized here so it does not stay
    /// open.
    /// </summary>
    public void OnTransactionFulfillment(string transactionID)
    {
        NimbleBridge_MTXCatalogItem.Type itemType = NimbleBridge_MTXCatalogItem.Type.CONSUMABLE;
        NimbleBridge_Error errorItemGranted = NimbleBridge_MTX.GetComponent().ItemGranted(transactionID, itemType, ItemGrantedCallback);
        if (errorItemGranted != null && !errorItemGranted.IsNull())
        {
            NimbleBridge_MTX.GetComponent().FinalizeTransaction(transactionID, FinalizeCallback);
        }
    }

    /// <summary>
    /// Finalizes the transaction without granting the item.
    /// </summary>
    public void OnValidatePurchaseError(string transactionID)
    {
        NimbleBridge_MTX.GetComponent().FinalizeTransaction(transactionID, FinalizeCallback);
    }

    private void ItemGrantedCallback(NimbleBridge_MTXTransaction transaction)
    {
        NimbleBridge_MTX.GetComponent().FinalizeTransaction(transaction.GetTransactionId(), FinalizeCallback);
    }

    /// <summary>
    /// Every path here ends in this callback; clearing the shared flag lets the next recovered
    /// transaction or purchase proceed.
    /// </summary>
    private void FinalizeCallback(NimbleBridge_MTXTransaction transaction)
    {
        TransactionInProgress = false;
    }

    /// <summary>
    /// The listener is registered once, so each later transactionsrecovered notification starts
    /// another pass.
    /// </summary>
    public void ResumeTransactions()
    {
        if (m_mtxTransactionsRecoveredListener == null)
        {
            m_mtxTransactionsRecoveredListener = new NimbleBridge_NotificationListener(OnMTXTransactionsRecovered);
            NimbleBridge_NotificationCenter.RegisterListener("nimble.notification.mtx.transactionsrecovered", m_mtxTransactionsRecoveredListener);
        }

        StartCoroutine(ResumeTransactionsOneAtTime());
    }

    static private bool TransactionInProgress
    {
        get
        {
            return s_transactionInProgress;
        }
        set
        {
            s_transactionInProgress = value;
        }
    }
    /// <summary>
    /// Processes recovered transactions one by one, polling once per second until the shared flag
    /// clears before resuming each. A pass that starts while another is active exits at once. If
    /// any transaction was still waiting for a platform response, purchased transactions are
    /// restored after the last one finishes, subject to the SocialController device check.
    /// </summary>
    private IEnumerator ResumeTransactionsOneAtTime()
    {
        if (s_transactionsResumingInProgress)
        {
            yield break;
        }
        s_transactionsResumingInProgress = true;
        bool needToRestorePurchasedTransactions = false;
        NimbleBridge_MTXTransaction[] transactions = NimbleBridge_MTX.GetComponent().GetRecoveredTransactions();
        foreach (NimbleBridge_MTXTransaction transaction in transactions)
        {
            while (TransactionInProgress)
            {
                yield return new WaitForSeconds(1f);
            }
            // Set before resuming so that purchases and this loop wait; it is cleared by
            // FinalizeCallback or by an immediate error.
            TransactionInProgress = true;
            if (transaction.GetTransactionState() == NimbleBridge_MTXTransaction.State.WAITING_FOR_PLATFORM_RESPONSE)
            {
                needToRestorePurchasedTransactions = true;
            }
            NimbleBridge_Error error = NimbleBridge_MTX.GetComponent().ResumeTransaction(transaction.GetTransactionId(), OnUnverifiedReceiptReceived, OnPurchaseComplete, ItemGrantedCallback, FinalizeCallback);
            if (!error.IsNull())
            {
                TransactionInProgress = false;
            }
        }
        // Cleared before the optional restore wait, so a new pass may begin while that wait is
        // running.
        s_transactionsResumingInProgress = false;
        if (needToRestorePurchasedTransactions && !SocialController.isDeviceAmazon())
        {
            while (TransactionInProgress)
            {
                yield return new WaitForSeconds(1f);
            }
            NimbleBridge_MTX.GetComponent().RestorePurchasedTransactions();
        }
    }

    private void OnMTXTransactionsRecovered(string name, Dictionary<string, object> userData, NimbleBridge_NotificationListener listener)
    {
        if (name == "nimble.notification.mtx.transactionsrecovered")
        {
            ResumeTransactions();
        }
        else
        {
        }
    }

    private void OnMTXCatalogRefreshed(string name, Dictionary<string, object> userData, NimbleBridge_NotificationListener listener)
    {
        if (name == "nimble.notification.mtx.refreshcatalogfinished")
        {
            // The flag is cleared whatever the result, so a later refresh can run; items are
            // loaded only when userData holds result "1".
            m_refreshAvailableCatalogItemsInProgress = false;
            if (userData != null && (string)userData["result"] == "1")
            {
                UpdateItems();
            }
            else
            {
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// With UpdateRateS 0.1 and 0.03 s frames, the timer goes from 0 to -0.03, so the pass acts and
    /// the timer becomes 0.07. The next frames bring it to 0.04 and 0.01 and return early, then to
    /// -0.02, so the pass acts again. Work therefore runs every third frame, and any overshoot
    /// carries into the next interval.
    /// </summary>
    private void Update()
    {
        m_updateTimer -= Time.deltaTime;
        if (m_updateTimer > 0)
        {
            return;
        }
        else
        {
            m_updateTimer += UpdateRateS;
        }

        if (NeedMtxResolutionCheck)
        {
            MTXResolutionCache.CheckResolutions();
            NeedMtxResolutionCheck = false;
        }
    }

    /// <summary>
    /// Returns the cached value after Awake; before that, it queries the SDK on every call without
    /// caching.
    /// </summary>
    public static string GetBundleId()
    {
        if (s_cachedBundleId != null)
        {
            return s_cachedBundleId;
        }

        return NimbleBridge_ApplicationEnvironment.GetComponent().GetApplicationBundleId();
    }

    public void SetTrackingEnable(bool enable)
    {
        NimbleBridge_Tracking.GetComponent().SetEnabled(enable);
    }
}

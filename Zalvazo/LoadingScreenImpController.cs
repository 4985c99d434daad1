/*
 * Runs the worker creature on the loading screen. It instantiates the imp model, plays its drop-in
 * animation and then switches LoadingScreen into its slap step. One chain of coroutines follows
 * the imp's animations from drop-in through the fall to idle. For players still on the welcome
 * tutorial, a second chain loops a swiping hand hint. Update watches for the slap, cancels the
 * hint coroutines by name and advances the loading screen. The shared m_slapped flag decides
 * whether OnCompleteRecovery or Update starts the idle clip.
 */
using System.Collections;
using dkprotocol;
using UnityEngine;

public class LoadingScreenImpController : ImpController
{
    public GameObject ImpContainer;
    public float WaitForHandSeconds = 1.5f;

    private Animation m_handAnim;
    private GameObject m_handRoot;
    private bool m_slapped = false;

    protected override void Start()
    {
        GameObject uiImpObj = BundleManager.LoadCreature("UIImp");

        // Only the first entry of ImpPrefabs becomes the visible model.
        UIImpController impController = uiImpObj.GetComponent<UIImpController>();

        GameObject imp = Instantiate(impController.ImpPrefabs[0]) as GameObject;
        if (imp != null)
        {
            // The model is parented under ImpContainer with its local transform reset, and its
            // whole hierarchy is moved to the 3DUI layer, all before base.Start runs.
            imp.transform.parent = ImpContainer.transform;

            imp.transform.localScale = Vector3.one;
            imp.transform.localPosition = Vector3.zero;
            imp.transform.localRotation = Quaternion.identity;

            DkUtil.SetLayerRecursively(imp.gameObject, "3DUI");
        }

        base.Start();

        m_anim.clip = DropInAnim;
        m_anim.Play();

        AudioController.PostEvent(AudioController.Global.WorkerTitle);

        StartCoroutine(OnCompleteDropIn());
    }

    private void Update()
    {
        // The ImpSlap check makes this block run once, because it immediately moves the state on
        // to ImpPostSlap. The string overload of StopCoroutine only cancels coroutines that were
        // started by name, which is why the hint coroutines are always started with strings.
        if (m_isSlapPlaying && LoadingScreen.GetState() == LoadingScreen.State.ImpSlap)
        {
            m_slapped = true;
            StopCoroutine("WaitToPlayHand");
            StopCoroutine("OnAnimateHandComplete");

            if (m_handRoot)
            {
                m_handRoot.SetActive(false);
            }

            LoadingScreen.SetState(LoadingScreen.State.ImpPostSlap);
        }

        // OnCompleteRecovery skips the idle clip once m_slapped is set, so after a slap Update
        // restarts idle whenever no clip is playing.
        if (m_slapped == true && !m_anim.isPlaying)
        {
            m_anim.Play("Idle_24FPS");
        }
    }

    private IEnumerator OnCompleteDropIn()
    {
        yield return StartCoroutine(m_anim.WhilePlaying());

        // Slap detection in Update can only fire from this point, once the drop-in clip has
        // finished.
        LoadingScreen.SetState(LoadingScreen.State.ImpSlap);

        if (GameManager.CurrentPlayer.saved_tutorial_sequence == TutorialSequenceID.TUTORIAL_WELCOME)
        {
            StartCoroutine("WaitToPlayHand");
        }

        m_anim.Play("Falling02_24FPS");

        StartCoroutine("OnCompleteRecovery");
    }

    private IEnumerator OnCompleteRecovery()
    {
        yield return StartCoroutine(m_anim.WhilePlaying());

        if (m_slapped == false)
        {
            m_anim.Play("Idle_24FPS");
        }
    }

    private IEnumerator OnAnimateHandComplete()
    {
        yield return StartCoroutine(m_handAnim.WhilePlaying());

        m_handRoot.SetActive(false);

        StartCoroutine("WaitToPlayHand");
    }

    /// <summary>
    /// Waits WaitForHandSeconds (1.5 by default), creates the hand on first use, plays one swipe,
    /// then starts OnAnimateHandComplete, which hides the hand and restarts this coroutine. The
    /// loop ends only when Update stops both coroutines by name.
    /// </summary>
    private IEnumerator WaitToPlayHand()
    {
        yield return new WaitForSeconds(WaitForHandSeconds);

        if (m_handRoot == null)
        {
            if (MonoSingleton<TutorialController>.Instance != null && MonoSingleton<TutorialController>.Instance.tutorialWindow != null)
            {
                MonoSingleton<TutorialController>.Instance.tutorialWindow.LoadHandPrefab();
                if (MonoSingleton<TutorialController>.Instance.tutorialWindow.HandPrefab != null)
                {
                    m_handRoot = Instantiate(MonoSingleton<TutorialController>.Instance.tutorialWindow.HandPrefab) as GameObject;

                    System.Action<Transform> recursiveSetLayer = null;
                    // Copies this object's layer onto the hand and every descendant, so the whole
                    // hand shares the imp controller's layer.
                    recursiveSetLayer = (Transform tx) =>
                    {
                        tx.gameObject.layer = gameObject.layer;
                        foreach(Transform t in tx.gameObject.transform)
                        {
                            recursiveSetLayer(t);
                        }
                    };

                    recursiveSetLayer(m_handRoot.gameObject.transform);
                }
                else
                {
                    // With no HandPrefab the coroutine ends here, so no hint is shown and the loop
                    // never starts.
                    yield break;
                }
            }
            else
            {
                yield break;
            }

            m_handRoot.transform.parent = gameObject.transform;
            // The hand is scaled down to 0.001 and offset -0.17 on y and 0.75 on z within this
            // object's space.
            m_handRoot.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            m_handRoot.transform.localPosition = new Vector3(0.0f, -0.17f, 0.75f);

            m_handRoot.SetActive(true);
        }

        if (m_handAnim == null)
        {
            m_handAnim = m_handRoot.GetComponentInChildren<Animation>();
            // WrapMode.Once lets the swipe clip end, which allows the WhilePlaying wait in
            // OnAnimateHandComplete to finish.
            m_handAnim.wrapMode = WrapMode.Once;
            m_handAnim.Play("swipe_01_16FPS");
        }

        m_handRoot.SetActive(true);
        m_handAnim.Play("swipe_01_16FPS");
        StartCoroutine("OnAnimateHandComplete");
    }
}

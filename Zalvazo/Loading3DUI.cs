/*
 * Holds a persistent loading layer that survives scene loads through a static instance. The first
 * instance to wake becomes that instance, and later copies only reactivate it. It can spawn a
 * loading-screen imp loaded from bundles, and a transition screen loaded lazily from Resources
 * under Loading3DUIRoot. Transition in activates the screen, and transition out either notifies
 * its controller or simply deactivates it. In low-memory mode, Cleanup destroys the screen and
 * drops the cached prefab so the next transition reloads it.
 */
using UnityEngine;

public class Loading3DUI : MonoBehaviour
{
    public GameObject Loading3DUIRoot;
    public string TransitionScreenPath;
    
    private static Loading3DUI m_loading3DUI;

    private GameObject m_imp;
    private GameObject m_transitionScreen;
    private GameObject m_transitionScreenPrefab;

    private static string LoadingScreenImpAssetName = "LoadingScreenImp";
    
    public static Loading3DUI Instance
    {
        get { return m_loading3DUI; }
    }

    private void Awake()
    {
        // A later instance reactivates the existing one and returns without replacing it.
        if( m_loading3DUI != null )
        {
            m_loading3DUI.gameObject.SetActive( true );

            return;
        }

        DontDestroyOnLoad( this );

        m_loading3DUI = this;
        m_loading3DUI.gameObject.SetActive( true );
    }

    public GameObject InitSlapImpToContinue()
    {
        // Turning the instance off then on reruns OnDisable and OnEnable on its components before
        // the imp is created.
        m_loading3DUI.gameObject.SetActive( false );
        m_loading3DUI.gameObject.SetActive( true );
        
        Object loadingScreenImp = BundleManager.LoadCreature(LoadingScreenImpAssetName);

        // If the creature asset fails to load, the imp stays null and null is returned; otherwise
        // it is parented under the root at unit scale.
        m_loading3DUI.m_imp = loadingScreenImp != null ? Instantiate( loadingScreenImp ) as GameObject : null;

        if(m_loading3DUI.m_imp != null)
        {
           
            m_loading3DUI.m_imp.transform.parent = m_loading3DUI.Loading3DUIRoot.transform;
            m_loading3DUI.m_imp.transform.localScale = Vector3.one;

            m_loading3DUI.m_imp.SetActive( true );

            return m_loading3DUI.m_imp;
        }

        return null;
    }

    public void SetImpActive( bool active )
    {
        // SetActive is called only when the state differs.
        if(m_imp != null && m_imp.activeSelf != active)
        {
            m_imp.SetActive( active );
        }
    }

    public void DestroyImp()
    {
        if( m_imp != null )
        {
            Destroy( m_imp );
            m_imp = null;
        }
    }

    /// <summary>
    /// Method to show the transition view in animated.
    /// </summary>
    public void BeginTransitionIn()
    {
        // The prefab is loaded once and cached; the screen is created once and placed at the
        // root's origin, and later calls only reactivate it.
        if( m_transitionScreen == null  )
        {
            if( m_transitionScreenPrefab == null )
            {
                m_transitionScreenPrefab = Resources.Load( TransitionScreenPath ) as GameObject;
            }
            
            m_transitionScreen = Instantiate(m_transitionScreenPrefab) as GameObject;
            m_transitionScreen.transform.parent = Loading3DUIRoot.transform;
            m_transitionScreen.transform.localPosition = Vector3.zero;
        }

        if( m_transitionScreen == null )
        {
            return;
        }
        
        m_transitionScreen.SetActive( true );
    }

    /// <summary>
    /// Stops the loading label from animating and in turn will use a static loading label
    /// </summary>
	public void HideLoadingLabel()
	{
		if( m_transitionScreen == null )
		{
			return;
		}

		TransitionScreenController transitionController = m_transitionScreen.GetComponent<TransitionScreenController>();
		transitionController.HideLoadingLabel ();
	}

    /// <summary>
    /// Method to animate out the transition board.
    /// </summary>
    public void BeginTransitionOut()
    {
        if( m_transitionScreen == null )
        {
            return;
        }

        TransitionScreenController transitionController = m_transitionScreen.GetComponent<TransitionScreenController>();
        transitionController.NotifySceneReady();
    }

    public void ImmediateTransitionOut()
    {
        if(m_transitionScreen == null)
        {
            return;
        }

        TransitionScreenController transitionController = m_transitionScreen.GetComponent<TransitionScreenController>();

        // Skips the animated exit by deactivating the screen, which BeginTransitionIn reactivates.
        transitionController.gameObject.SetActive(false);
    }

    public void Cleanup()
    {
        // Only in low-memory mode; clearing the cached prefab makes BeginTransitionIn load it from
        // Resources again.
        if(DKQuality.s_lowMemoryMeshes)
        {
            if(m_transitionScreen != null)
            {
                Destroy(m_transitionScreen);
                m_transitionScreen = null;
            }
            
            if(m_transitionScreenPrefab != null)
            {
                m_transitionScreenPrefab = null;
                Resources.UnloadUnusedAssets();
            }
        }
    }
}

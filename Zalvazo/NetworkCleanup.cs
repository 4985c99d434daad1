/*
 * Keeps a single persistent object whose destruction shuts down the client network; CreateIfNeeded
 * builds it on demand and later copies deactivate themselves in Awake.
 */
using UnityEngine;

public class NetworkCleanup : MonoBehaviour
{
    private static NetworkCleanup s_instance = null;
    
	private void Awake()
	{
		if (s_instance != null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		s_instance = this;
        DontDestroyOnLoad(gameObject);
	}
	
	private void OnDestroy()
	{
		if (s_instance != this)
		{
			return;
		}
		
		ClientNet.Shutdown();
	}
	
	public static void CreateIfNeeded()
	{
		if (s_instance == null)
		{
			GameObject go = new GameObject("Network Cleanup");
			go.AddComponent<NetworkCleanup>();
		}
	}
}

/*
 * Drives the promo imp's animation, celebration effect and cheer sound for each PromoState. It
 * also keeps the shared imp camera on while enabled and turns it off when disabled. Changing State
 * restarts the clips at once, and enabling replays the current state's clips.
 */
using UnityEngine;

public class PromoImpController : MonoBehaviour
{
    public enum PromoState
    {
        NEW_OFFER,
        CELEBRATION,
        GEM_SHOP
    }

    public GameObject CelebrationVFX;
    public GameObject ImpPrefab;
    
    public static GameObject ImpCamera;

    private GameObject m_vfx;

    private Animation m_anim;

    private PromoState m_state;
    public PromoState State
    {
        get
        {
            return m_state;
        }

        set
        {
            m_state = value;
            m_anim.Stop();
            PlayClips();
        }
    }

	void Awake()
	{
		// The model is spawned as a child with a fixed offset, a half turn and a scale of 130. Its
		// Animation is then found among its children.
		GameObject creature = Instantiate(ImpPrefab) as GameObject;
        creature.transform.parent = gameObject.transform;
		creature.transform.localPosition = new Vector3(0, -85, 0);
        creature.transform.localRotation = Quaternion.Euler(0, 180, 0);
        creature.transform.localScale = new Vector3(130, 130, 130);
        creature.SetActive(true);

		 m_anim = creature.GetComponentInChildren<Animation>();
	}

    void OnEnable()
    {
        PlayClips();
    }

    void OnDisable()
    {
        // Turns off the shared camera. Update turns it back on every frame while any controller is
        // enabled.
        ImpCamera.SetActive(false);

        if (m_vfx != null)
        {
            EffectController.Stop(m_vfx);
            m_vfx = null;
        }

        if (m_anim.isPlaying)
        {
            m_anim.Stop();
        }
    }

    void Update()
    {
        if (!ImpCamera.activeSelf)
        {
            ImpCamera.SetActive(true);
        }
    }

    private void PlayClips()
    {
        // The previous effect is stopped first, so at most one celebration effect runs per
        // controller.
        if (m_vfx != null)
        {
            EffectController.Stop(m_vfx);
            m_vfx = null;
        }

        if (m_state == PromoState.NEW_OFFER)
        {
            m_anim.Play("dance_full");
            // The full dance plays once, then the idle loop follows.
            m_anim.PlayQueued("idle_loop");
        }
        else if (m_state == PromoState.CELEBRATION)
        {
            m_anim.Play("dance_loop");
            m_vfx = EffectController.Play(CelebrationVFX, gameObject, Vector3.zero, EffectController.EffectPriority.DEFAULT);

            AudioController.PostEvent("PLAY_VO_UI_WORKER_CHEER_01");
        }
        else
        {
            // GEM_SHOP falls through to here.
            m_anim.Play("dig");
        }
    }
}

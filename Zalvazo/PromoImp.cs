/*
 * Spawns the promo imp creature under this object and exposes its PromoImpController. The creature
 * is created on Awake or on the first ImpController read, whichever comes first.
 */
using UnityEngine;

public class PromoImp : MonoBehaviour
{
    public GameObject ImpCamera;

    public PromoImpController.PromoState InitialState;

    private PromoImpController m_impController;

    public PromoImpController ImpController
    {
        get
        {
            if (m_impController == null)
            {
                Initialize();
            }
            return m_impController;
        }

        private set { m_impController = value; }
    }

    private void Awake()
    {
        if (m_impController == null)
        {
            Initialize();
        }
    }

    private void Initialize()
    {
        if (m_impController != null)
            return;

        // The shared imp camera is taken from the first PromoImp to initialize; later ones keep it
        // unchanged.
        if (PromoImpController.ImpCamera == null)
        {
            PromoImpController.ImpCamera = ImpCamera;
        }

        //Create Creature Prefab
        Object go = BundleManager.LoadCreature("promo_imp");
        GameObject creature = Instantiate(go) as GameObject;
        creature.transform.parent = gameObject.transform;
        creature.transform.localPosition = Vector3.zero;
        creature.transform.localRotation = Quaternion.Euler(Vector3.zero);
        creature.transform.localScale = Vector3.one;

        //Init Controller
        m_impController = creature.GetComponent<PromoImpController>();
        // Setting State stops the current animation and starts the clips for InitialState. This
        // relies on the Animation that the controller found in its own Awake.
        m_impController.State = InitialState;
    }
}

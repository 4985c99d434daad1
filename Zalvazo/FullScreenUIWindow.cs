using UnityEngine;

/// <summary>
/// Base of the windows that cover the whole screen. It turns the engine's Awake, Start, OnEnable,
/// OnDisable and OnDestroy messages into the Do* steps each window overrides.
/// </summary>
public class FullScreenUIWindow : MonoBehaviour
{
    private void Awake()
    {
        DoAwake();
    }

    private void Start()
    {
        DoStart();
    }

    private void OnEnable()
    {
        DoEnable();
    }

    private void OnDisable()
    {
        DoDisable();
    }

    private void OnDestroy()
    {
        DoDestroy();
    }

    protected virtual void DoAwake()
    {
    }

    protected virtual void DoStart()
    {
    }

    protected virtual void DoEnable()
    {
    }

    protected virtual void DoDisable()
    {
    }

    protected virtual void DoDestroy()
    {
    }
}

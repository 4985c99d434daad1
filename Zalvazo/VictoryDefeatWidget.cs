using System;
using UnityEngine;

/// <summary>
/// Base of the parts of the victory/defeat screen that reveal the combat result step by step.
/// SetContent starts from the local summary and listens for the server's result; when that
/// arrives the widget jumps to its final content built from it. OnFinished tells the owner (the
/// Finished callback) that the reveal is over.
/// </summary>
public abstract class VictoryDefeatWidget : MonoBehaviour, IVictoryDefeatWidget
{
    public Action<VictoryDefeatWidget> Finished;

    protected CombatSummary m_combatSummary;
    protected bool m_skipReveal;

    public abstract void SetContent(CombatSummary summary);

    public abstract void ShowFinalContent(CombatSummary summary);

    public abstract void HideWidget();

    public virtual void ShowWidget()
    {
        gameObject.SetActive(true);
    }

    public abstract void RevealWidget();

    public abstract void SkipReveal();

    protected void RegisterForEvents(bool register)
    {
        // Removed first so that repeated SetContent calls keep a single subscription.
        ClientNet.OnCombatResultReceived -= OnCombatResultReceived;
        if (register)
        {
            ClientNet.OnCombatResultReceived += OnCombatResultReceived;
        }
    }

    private void OnCombatResultReceived(CombatSummary summary, ResupplyData resupplyData)
    {
        RegisterForEvents(false);
        SkipReveal();
        ShowFinalContent(summary);
    }

    protected void OnFinished()
    {
        if (Finished != null)
        {
            Finished(this);
        }
    }

    private void OnDestroy()
    {
        RegisterForEvents(false);
    }
}

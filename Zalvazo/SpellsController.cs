/*
 * Spell targeting and casting input in combat: an InputController listener that hands every touch
 * to the behaviours of the active spell (GameManager.Spellbook.ActiveSpell), which pick their
 * targets from it (a wall to bomb, a trap to disable, a creature to turn into a chicken, ...). It
 * also holds each spell's scene settings: effect prefabs and audio events. Spell effects made
 * during a cast are parented here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpellsController : InputListener
{
    [Serializable]
    public class BombWallSettings
    {
        public GameObject BombEffectPrefab;
        /// <summary>Marker shown on the wall being aimed at.</summary>
        public Transform BombDigTag;
        [AudioEvent] public string TapAudio;
    }

    [Serializable]
    public class ChainLightningSettings
    {
        public GameObject LightningPrefab;
        [AudioEvent] public string TargetTaggedAudio;
        [AudioEvent] public string TargetStruckAudio;
    }

    [Serializable]
    public class CluckOffSettings
    {
        public GameObject TapEffectPrefab;
        [AudioEvent] public string TapAudio;
    }

    [Serializable]
    public class DisableTrapsSettings
    {
        public GameObject TapEffectPrefab;
        [AudioEvent] public string TapAudio;
    }

    [Serializable]
    public class DragonFireSettings
    {
        public GameObject DragonEffectPrefab;
        [AudioEvent] public string TouchAudioLoop;
    }

    private static SpellsController s_instance;

    public BombWallSettings BombWall = new BombWallSettings();
    public ChainLightningSettings ChainLightning = new ChainLightningSettings();
    public CluckOffSettings CluckOff = new CluckOffSettings();
    public DisableTrapsSettings DisableTraps = new DisableTrapsSettings();
    public DragonFireSettings DragonFire = new DragonFireSettings();

    public static SpellsController Instance
    {
        get { return s_instance; }
    }

    private void Awake()
    {
        s_instance = this;
    }

    private void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    /// <summary>
    /// The input-handling behaviours of the active spell, or none.
    /// </summary>
    private List<IInputListener> ActiveSpellListeners()
    {
        List<IInputListener> listeners = new List<IInputListener>();
        if (GameManager.Spellbook == null || GameManager.Spellbook.ActiveSpell == null)
        {
            return listeners;
        }
        foreach (BehaviorBase behavior in GameManager.Spellbook.ActiveSpell.Behaviors)
        {
            IInputListener listener = behavior as IInputListener;
            if (listener != null)
            {
                listeners.Add(listener);
            }
        }
        return listeners;
    }

    // Every behaviour sees the event; it counts as consumed when any of them took it.
    private bool Forward(Func<IInputListener, bool> send)
    {
        bool consumed = false;
        foreach (IInputListener listener in ActiveSpellListeners())
        {
            consumed |= send(listener);
        }
        return consumed;
    }

    public override bool OnTouchBegan(int touchId, Vector2 screenPos)
    {
        return Forward(l => l.OnTouchBegan(touchId, screenPos));
    }

    public override bool OnTouchContinued(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
    {
        return Forward(l => l.OnTouchContinued(touchId, screenPos, delta, firstMove));
    }

    public override bool OnTouchMoved(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
    {
        return Forward(l => l.OnTouchMoved(touchId, screenPos, delta, firstMove));
    }

    public override void OnTouchEnded(int touchId)
    {
        foreach (IInputListener listener in ActiveSpellListeners())
        {
            listener.OnTouchEnded(touchId);
        }
    }

    public override bool OnTap(int touchId, Vector2 screenPos)
    {
        return Forward(l => l.OnTap(touchId, screenPos));
    }

    public override bool OnHold(int touchId, Vector2 screenPos)
    {
        return Forward(l => l.OnHold(touchId, screenPos));
    }

    public override void OnUIClick()
    {
        foreach (IInputListener listener in ActiveSpellListeners())
        {
            listener.OnUIClick();
        }
    }
}

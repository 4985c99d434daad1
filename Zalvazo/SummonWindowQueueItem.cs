/*
 * Shows one merged entry of the summon queue, a creature icon with a count, and turns presses on
 * its cancel button into calls to Canceled with the creature type. As with the portal slots, a tap
 * cancels once on release. Holding cancels after 0.1 s and then repeats at an interval that starts
 * at 0.5 s and shrinks by a factor of 1.2, down to 0.1 s.
 */
using System;
using UnityEngine;

public class SummonWindowQueueItem : MonoBehaviour {
    public UILabel Quantity;
    public UISprite Icon;
    public UITweenGroup CancelTweenGroup;

    public Action<string> Canceled;

    [HideInInspector]
    public bool isBeingHeld;

    private string m_creature;
    private TouchInfo pendingTouch = null;

    void Update() {
        // With no creature assigned, any press is dropped. A press only counts while the item
        // still shows the type it began on.
        if (m_creature == null) {
            if (pendingTouch != null) {
                pendingTouch = null;
            }
        }
        else if (pendingTouch != null && pendingTouch.CreatureType == m_creature) {
            pendingTouch.CancelTimer += Time.deltaTime;
            if (!pendingTouch.Canceled && pendingTouch.CancelTimer > CancelPressDelay) {
                pendingTouch.Canceled = true;
                pendingTouch.CancelTimer -= CancelPressDelay;
                pendingTouch.CancelInterval = CancelInterval;

                isBeingHeld = false;

                OnCancel(pendingTouch.CreatureType);
            }
            else if (pendingTouch.Canceled && pendingTouch.CancelTimer > pendingTouch.CancelInterval) {
                pendingTouch.CancelTimer -= pendingTouch.CancelInterval;
                pendingTouch.CancelInterval = Mathf.Max(pendingTouch.CancelInterval / CancelHoldSpeedup, CancelMinDelay);

                isBeingHeld = true;

                OnCancel(pendingTouch.CreatureType);
            }
        }
    }

    private float CancelPressDelay { get { return 0.1f; } }
    private float CancelInterval { get { return 0.5f; } }
    private float CancelMinDelay { get { return 0.1f; } }
    private float CancelHoldSpeedup { get { return 1.2f; } }

    /// <summary>
    /// Dropping the press here means a re-enabled item does not resume an old hold.
    /// </summary>
    private void OnDisable() {
        pendingTouch = null;
    }

    public void SetCreature(string creature) {
        m_creature = creature;
        Icon.spriteName = DkUtil.GetCreatureSpriteName(creature, false);
        Icon.MakePixelPerfect();
        // The icon is scaled to fit a 64 by 64 box, keeping its aspect ratio.
        DkUtil.FitKeepingRatio(Icon.transform, new Vector2(64, 64), true);
    }

    public void SetQuantity(uint quantity) {
        Quantity.text = StringTables.Ui["GENERIC_MULTIPLE_FORMAT", quantity];
    }

    private void OnCancelClicked() {
        pendingTouch = new TouchInfo();
        pendingTouch.CreatureType = m_creature;
    }

    private void OnCancelReleased() {
        if (pendingTouch != null) {
            // Unlike the portal, the release path does not recheck the creature type before the
            // single tap cancel.
            if (!pendingTouch.Canceled) {
                OnCancel(pendingTouch.CreatureType);
                isBeingHeld = false;
            }
            pendingTouch = null;
        }
    }

    private void OnCancel(string creatureType) {
        if (Canceled != null) {
            Canceled(creatureType);

            // Repeats from a held press play the tick sound, and the first cancel plays the click
            // sound.
            if (isBeingHeld) {
                AudioController.PostEvent(AudioController.Ui.Ticked);
            }
            else {
                AudioController.PostEvent(AudioController.Ui.Clicked);
            }

            PlayTween();
        }
    }

    private void PlayTween() {
        if (CancelTweenGroup != null) {
            if (CancelTweenGroup.IsRunning) {
                return;
            }
            CancelTweenGroup.Finished += () => CancelTweenGroup.Finished = null;
            CancelTweenGroup.Play();
        }
    }


    class TouchInfo {
        public bool Canceled = false;
        public float CancelTimer = 0f;
        public float CancelInterval = 0f;
        public string CreatureType = null;
    }

}

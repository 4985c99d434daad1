/*
 * Drives the reward chest's animations and effects. PlaySpawn and PlayOpen are coroutines that
 * finish only when the animation stops, so a caller can yield on them; PlayShake returns at once.
 * Every effect started is kept in a list and stopped when the object is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardChestController : MonoBehaviour
{
    public GameObject Root;
    public Animation Animator;
    public AnimationClip SpawnAnimation;
    public AnimationClip[] ShakeAnimations;
    public AnimationClip OpenAnimation;
    public GameObject ShakeVfx;
    public GameObject OpenVfx;

    private List<GameObject> m_effects = new List<GameObject>();

    private void OnDisable()
    {
        StopAllCoroutines();
        ClearVfx();
    }

    public IEnumerator PlaySpawn()
    {
        PlayClip(SpawnAnimation);
        yield return StartCoroutine(WaitForAnimation(Animator));
    }

    public IEnumerator PlayOpen()
    {
        PlayClip(OpenAnimation);
        PlayVfx(OpenVfx);

        AudioController.PostEvent(AudioController.Ui.BuyGems);

        yield return StartCoroutine(WaitForAnimation(Animator));
    }

    public void PlayShake()
    {
        PlayClip(GetRandomAnimation(ShakeAnimations));
        PlayVfx(ShakeVfx);
    }

    private void PlayClip(AnimationClip clip)
    {
        // Stopping first lets a new shake restart from its beginning even while a previous clip is
        // still playing.
        Animator.Stop();
        Animator.clip = clip;
        Animator.Play();
    }

    private void PlayVfx(GameObject fx)
    {
        var vfxInstance = EffectController.Play(fx, Root);
        m_effects.Add(vfxInstance);
    }

    private void ClearVfx()
    {
        foreach (GameObject fx in m_effects)
        {
            EffectController.Stop(fx);
        }
        m_effects.Clear();
    }

    private static IEnumerator WaitForAnimation(Animation animation)
    {
        // Polls once per frame until the Animation component reports that nothing is playing.
        while (animation.isPlaying)
        {
            yield return null;
        }
    }

    private static AnimationClip GetRandomAnimation(AnimationClip[] animations)
    {
        // With no shake clips this returns null, which PlayClip then assigns as the clip.
        if (animations.Length == 0)
        {
            return null;
        }

        int animIndex = UnityEngine.Random.Range(0, animations.Length);
        return animations[animIndex];
    }
}

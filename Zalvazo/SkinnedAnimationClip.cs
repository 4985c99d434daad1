/*
 * A clip asset holding baked bone matrix rows for every frame, plus the frame rate, wrap mode,
 * effects and audio used by SkinnedAnimation. SkinnedFrame bakes one frame: for each bone name it
 * finds the first matching transform across the transform sets and stores the top three rows of
 * root inverse × world × bind pose, or identity rows when no transform matches. GetEffectOverrides
 * picks the override effects whose status flag is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SkinnedAnimationClip : ScriptableObject
{
    [HideInInspector]
    public SkinnedFrame[] SkinnedFrames;
    [HideInInspector]
    public int FrameRate;
    public WrapMode Wrap;
    public GameObject EffectOnSelf;
    public GameObject EffectAtSelf;
    public StatusOverrideEffect[] EffectOverrides;
    public bool WaitForEffects;
    [AudioEvent]
    public string AudioOnStart;
    [AudioEvent]
    public string AudioOnStop;
    [HideInInspector]
    public DelayedAudioEvent[] DelayedAudio;
    public float PlaybackSpeed = 1f;

    public float PlaybackFrameRate
    {
        get { return FrameRate * PlaybackSpeed; }
    }
    /// <summary>
    /// In seconds.
    /// </summary>
    public float TimePerFrame
    {
        get { return 1f / PlaybackFrameRate; }
    }
    /// <summary>
    /// In frames.
    /// </summary>
    public int Length
    {
        get { return SkinnedFrames.Length; }
    }

    public SkinnedFrame GetFrame(int index)
    {
        return SkinnedFrames[index];
    }
    /// <summary>
    /// Returns the stored array itself, three rows per bone in bone-name order.
    /// </summary>
    public Vector4[] GetFrameMatrices(int index)
    {
        return SkinnedFrames[index].m_matrixRows;
    }

    public List<StatusOverrideEffect> GetEffectOverrides(StatusFlags statusFlags)
    {
        // Stays null when no overrides are configured; otherwise the list may be empty.
        List<StatusOverrideEffect> ret = null;
        if (EffectOverrides != null && EffectOverrides.Length > 0)
        {
            ret = new List<StatusOverrideEffect>();
            foreach (var effectOverride in EffectOverrides)
            {
                if (statusFlags[effectOverride.StatusFlag])
                    ret.Add(effectOverride);
            }
        }
        return ret;
    }

    public enum WrapMode
    {
        Once,
        OnceThenDefault,
        Loop,
        OnceThenPrevious,
    }
}

[Serializable]
public class SkinnedFrame
{
    [SerializeField]
    public Vector4[] m_matrixRows;

    /// <summary>
    /// The three lists are parallel and indexed by transform set; boneNameArray fixes the order of
    /// the output rows.
    /// </summary>
    public SkinnedFrame(List<Transform[]> singleFrameTransforms, List<Matrix4x4[]> singleFrameBindPoses,
        List<Matrix4x4> singleFrameRootMatrixInv, string[] boneNameArray)
    {
        m_matrixRows = new Vector4[boneNameArray.Length * 3];

        for (int i = 0; i < boneNameArray.Length; ++i)
        {
            int index = -1;
            var rootMatrixInv = Matrix4x4.identity;
            Transform[] transforms = null;
            Matrix4x4[] bindPoses = null;

            // The first set holding an exactly matching name wins, and later sets are not
            // searched.
            for (int set = 0; set < singleFrameTransforms.Count; ++set)
            {
                Transform[] find = singleFrameTransforms[set];
                for (int j = 0; j < find.Length; ++j)
                {
                    if (find[j].name == boneNameArray[i])
                    {
                        rootMatrixInv = singleFrameRootMatrixInv[set];
                        transforms = find;
                        bindPoses = singleFrameBindPoses[set];
                        index = j;
                        break;
                    }
                }
                if (index >= 0)
                    break;
            }

            if (index < 0)
            {
                // Identity rows; each Vector3 becomes a Vector4 with w set to zero.
                m_matrixRows[i * 3] = Vector3.right;
                m_matrixRows[i * 3 + 1] = Vector3.up;
                m_matrixRows[i * 3 + 2] = Vector3.forward;
            }
            else
            {
                var local = transforms[index].localToWorldMatrix;
                var local2 = bindPoses[index];
                // The bind pose is applied first, then world placement, then the root's inverse,
                // giving a matrix relative to the root.
                var frameMatrix = rootMatrixInv * local * local2;

                for (int j = 0; j < 3; ++j)
                {
                    m_matrixRows[i * 3 + j] = frameMatrix.GetRow(j);
                }
            }

        }
    }
}

[Serializable]
public class StatusOverrideEffect
{
    public StatusFlag StatusFlag;
    public StatusListener.StatusLocation Location;
    public GameObject Effect;
}

[Serializable]
public class DelayedAudioEvent
{
    [AudioEvent]
    public string AudioEvent;
    public float TimeDelay;
    public float FrameDelay;
}

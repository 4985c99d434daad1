/*
 * Plays baked skinned animation on a mesh by copying each frame's bone matrix rows into material
 * vector arrays. The main renderer and one overflow child per extra model data entry each get
 * their own bone palette. Awake builds those renderers, finds the VFX bone children, optionally
 * starts the default clip, then applies the tier mesh and ambient effects. Update scales a timer
 * by SpeedMultiplier and steps frames through AdvanceFrame, which chooses what follows by the
 * clip's wrap mode. Play resets the frame, posts audio, restarts delayed audio and spawns effects.
 * Tier changes rebuild the static mesh, ambient effects and tint colors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkinnedAnimation : MonoBehaviour
{
    /// <summary>
    /// Applied only when positive; zero or negative leaves Time.deltaTime unscaled rather than
    /// stopping playback.
    /// </summary>
    public float SpeedMultiplier = 1f;

    [HideInInspector]
    public const int c_maxBoneCount = 23;
    /// <summary>
    /// Compared against each mesh's local bone slot rather than the global bone index; -1 matches
    /// no slot.
    /// </summary>
    public int HiddenBone = -1;
    public SkinnedModel SkinnedModel;
    /// <summary>
    /// One object per model data entry after the first; the array is rebuilt in Awake when its
    /// length no longer matches.
    /// </summary>
    [HideInInspector]
    public GameObject[] BoneOverflowGameObjects;
    public Texture2D Texture, TintTexture;
    public Material ShaderBase;
    [HideInInspector]
    public Material SharedMaterial;
    [HideInInspector]
    public TieredTintColor[] PrimaryTints, SecondaryTints;
    /// <summary>
    /// Changing this at runtime makes Update play the new index on its next tick.
    /// </summary>
    public int DefaultIndex;
    public SkinnedAnimationClip[] Animations;
    public bool PlayAutomatically;
    /// <summary>
    /// Each entry drives the child transform stored at the same index in m_bones.
    /// </summary>
    public VfxBoneMapping[] BoneNames;
    public SkinnedAnimationBoneMapping[] BoneRemappings;
    [HideInInspector]
    public TieredAmbientEffect[] AmbientEffects;
    /// <summary>
    /// Indexed by DisplayTier - 1; tiers past its end fall back to a plain tier index in
    /// UpdateStaticMesh.
    /// </summary>
    public TieredDisplayTierArray[] DisplayTiers;
    [HideInInspector]
    public bool DebugMode;
    [HideInInspector]
    public bool DebugStepMode;
    [HideInInspector]
    public int DebugStepFrame;
    bool m_isPlaying;
    SkinnedAnimationClip m_currentClip;
    /// <summary>
    /// Set only when Play switches to a different clip, and consumed by OnceThenPrevious.
    /// </summary>
    SkinnedAnimationClip m_previousClip;
    int m_currentFrame;
    /// <summary>
    /// Seconds accumulated toward the next frame; reset to zero on each advance.
    /// </summary>
    float m_timer;
    List<GameObject> m_currentEffects = new List<GameObject>();
    MeshRenderer[] m_meshRenderers;
    MeshFilter[] m_meshFilters;
    int m_lastDefaultIndex;
    /// <summary>
    /// Used only while DebugMode is on, so the displayed tier can differ from Tier.
    /// </summary>
    int m_displayTier = 1;
    int m_tier;
    /// <summary>
    /// Static, so every instance draws its start offsets from one generator.
    /// </summary>
    private static System.Random m_rand = new System.Random();
    /// <summary>
    /// Parallel to BoneNames; a null slot is a bone name that had no matching child.
    /// </summary>
    GameObject[] m_bones;
    /// <summary>
    /// Tier-driven clones are tracked apart from custom ones, so UpdateAmbientEffects only diffs
    /// and destroys the tiered list.
    /// </summary>
    List<GameObject> m_tieredAmbientEffects = new List<GameObject>();
    List<GameObject> m_customAmbientEffects = new List<GameObject>();
    bool m_showMesh, m_showVFX;
    float m_damageScale = 1F, m_statusScale = 1F;

    public static float GlobalVertexAnimMipBias
    {
        get { return -0.5f; }
    }
    public bool IsPlaying
    {
        get { return m_isPlaying; }
    }
    public SkinnedAnimationClip CurrentClip
    {
        get { return m_currentClip; }
    }
    /// <summary>
    /// One-based: outside DebugMode Tier 0 reads as DisplayTier 1, and setting DisplayTier 3 sets
    /// Tier to 2; in DebugMode it only refreshes ambient effects and tints, not the static mesh.
    /// </summary>
    public int DisplayTier
    {
        get
        {
            if (DebugMode)
                return m_displayTier;

            return Tier + 1;
        }
        set
        {
            if (DebugMode)
            {
                m_displayTier = value;
                UpdateAmbientEffects();
            }
            else
            {
                Tier = value - 1;
            }
        }
    }
    public int Tier
    {
        get { return m_tier; }
        set
        {
            // Returns early on an unchanged value, so reassigning the same tier does no mesh or
            // effect rebuild.
            if (value == m_tier)
                return;

            m_tier = value;

            UpdateStaticMesh();
            UpdateAmbientEffects();
        }
    }
    public Creature Creature { get; set; }

    [HideInInspector]
    public SkinnedAnimationClip IdleClip { get; set; }
    public MeshRenderer[] Renderers
    {
        get { return m_meshRenderers; }
    }

    void Awake()
    {
        m_bones = new GameObject[BoneNames.Length];
        for (int i = 0; i < BoneNames.Length; i++)
        {
            // A missing child leaves the m_bones slot null, which UpdateBones skips.
            var bone = transform.FindChild(BoneNames[i].BoneName);
            if (bone != null)
                m_bones[i] = bone.gameObject;
        }

        InitializeMaterials();

        // One renderer and filter per model data entry; slot 0 is this object and the rest come
        // from the overflow objects.
        if (m_meshRenderers == null)
        {
            m_meshRenderers = new MeshRenderer[SkinnedModel.m_modelDatas.Length];
            m_meshFilters = new MeshFilter[SkinnedModel.m_modelDatas.Length];
        }
        m_meshRenderers[0] = GetComponent<MeshRenderer>();
        if (m_meshRenderers[0] == null)
            m_meshRenderers[0] = gameObject.AddComponent<MeshRenderer>();
        m_meshFilters[0] = GetComponent<MeshFilter>();
        if (m_meshFilters[0] == null)
            m_meshFilters[0] = gameObject.AddComponent<MeshFilter>();
        m_meshRenderers[0].material = SharedMaterial;

        // For example, three model data entries give two overflow objects, filling renderer slots
        // 1 and 2.
        var overflowObjects = SkinnedModel.m_modelDatas.Length - 1;
        if (BoneOverflowGameObjects == null || BoneOverflowGameObjects.Length != overflowObjects)
        {
            BoneOverflowGameObjects = new GameObject[overflowObjects];
        }
        for (int i = 0; i < overflowObjects; i++)
        {
            // Existing serialized children are kept; only empty slots get a new child at identity
            // local transform.
            if (BoneOverflowGameObjects[i] == null)
            {
                BoneOverflowGameObjects[i] = new GameObject(
                    String.Format("{0} bone overflow {1}", gameObject.name, i));
                BoneOverflowGameObjects[i].transform.parent = gameObject.transform;
                BoneOverflowGameObjects[i].transform.localRotation = Quaternion.identity;
                BoneOverflowGameObjects[i].transform.localPosition = Vector3.zero;
                BoneOverflowGameObjects[i].transform.localScale = Vector3.one;
            }

            m_meshRenderers[i + 1] = BoneOverflowGameObjects[i].GetComponent<MeshRenderer>();
            if (m_meshRenderers[i + 1] == null)
                m_meshRenderers[i + 1] = BoneOverflowGameObjects[i].AddComponent<MeshRenderer>();
            m_meshFilters[i + 1] = BoneOverflowGameObjects[i].GetComponent<MeshFilter>();
            if (m_meshFilters[i + 1] == null)
                m_meshFilters[i + 1] = BoneOverflowGameObjects[i].AddComponent<MeshFilter>();
            m_meshRenderers[i + 1].material = SharedMaterial;
        }

        // Runs before the tier mesh is applied; Play needs the renderers built above.
        if (PlayAutomatically)
            Play(DefaultIndex);

        m_lastDefaultIndex = DefaultIndex;

        UpdateStaticMesh();
        UpdateAmbientEffects();

        // Set IdleClip
        foreach (var animation in Animations)
        {
            if (animation != null && animation.name.Equals("Idle", StringComparison.OrdinalIgnoreCase))
            {
                IdleClip = animation;
            }
        }
    }
    /// <summary>
    /// Reading .material in UpdateBones and UpdateAmbientEffects gives each renderer its own
    /// material copy, so those copies are destroyed here along with SharedMaterial.
    /// </summary>
    void OnDestroy()
    {
        if (m_meshRenderers != null)
        {
            foreach (var meshRenderer in m_meshRenderers)
            {
                if (meshRenderer != null && meshRenderer.sharedMaterial != null && meshRenderer.sharedMaterial != SharedMaterial)
                    Destroy(meshRenderer.sharedMaterial);
            }
        }
        if (SharedMaterial != null)
            Destroy(SharedMaterial);
    }
    void Update()
    {
        // Step mode shows DebugStepFrame without touching the timer; that frame must lie within
        // the current clip's length.
        if (DebugMode && DebugStepMode)
        {
            if (DebugStepFrame != m_currentFrame)
            {
                m_currentFrame = DebugStepFrame;
                UpdateBones();
            }
        }
        else
        {
            if (m_lastDefaultIndex != DefaultIndex)
            {
                m_lastDefaultIndex = DefaultIndex;
                Play(DefaultIndex);
            }

            // Check if we're playing and try to advance the frame.
            if (m_isPlaying)
            {
                // Playback continues when there is no TurnController instance and halts while it
                // is paused.
                if (MonoSingleton<TurnController>.Instance == null || !MonoSingleton<TurnController>.Instance.Paused)
                {
                    // Off-screen meshes are not advanced unless a zero-length clip has switched to
                    // VFX display.
                    if ((m_meshRenderers[0].enabled && m_meshRenderers[0].isVisible) || ShowVFX)
                    {
                        ++DebugText.NumAnims;
                        float deltaTime = Time.deltaTime;
                        if (SpeedMultiplier > 0.0F)
                        {
                            deltaTime *= SpeedMultiplier;
                        }
                        m_timer += deltaTime;
                        // At most one frame advances per Update, and AdvanceFrame resets the timer
                        // to zero, so any time beyond TimePerFrame is dropped.
                        if (m_timer > m_currentClip.TimePerFrame)
                        {
                            AdvanceFrame();
                        }
                    }
                }
            }
        }
    }

    public bool ShowMesh
    {
        get { return m_showMesh; }
        set
        {
            m_showMesh = value;
            UpdateMeshRenderer();
        }
    }
    /// <summary>
    /// The setter divides out the old factor before applying the new one, so it relies on the
    /// stored factor being nonzero; the resulting scale is base × DamageScale × StatusScale.
    /// </summary>
    public float DamageScale
    {
        get { return m_damageScale; }
        set
        {
            // multiplication code assumes uniform scale, use x for all components
            transform.localScale /= m_damageScale;
            m_damageScale = value;
            transform.localScale *= m_damageScale;
        }
    }
    public float StatusScale
    {
        get { return m_statusScale; }
        set
        {
            // Same divide-then-multiply as DamageScale, so the two factors compose without
            // overwriting each other.
            transform.localScale /= m_statusScale;
            m_statusScale = value;
            transform.localScale *= m_statusScale;
        }
    }
    public int NumTiers
    {
        get
        {
            if (SkinnedModel == null)
                return 0;
            else
                return SkinnedModel.NumTiers;
        }
    }

    /// <summary>
    /// Picks the first clip whose name matches, ignoring case; no match leaves playback unchanged.
    /// </summary>
    public void Play(string clipName)
    {
        foreach (var anim in Animations)
        {
            if (anim != null && anim.name.Equals(clipName, StringComparison.OrdinalIgnoreCase))
            {
                Play(anim);
                break;
            }
        }
    }

    /// <summary>
    /// The index must be within Animations; no bounds check is made.
    /// </summary>
    public void Play(int index)
    {
        Play(Animations[index]);
    }

    /// <summary>
    /// Without ShaderBase, SharedMaterial stays null and the renderers get no material from Awake.
    /// </summary>
    public void InitializeMaterials()
    {
        if(ShaderBase == null)
        {
			return;
		}
        SharedMaterial = new Material(ShaderBase);
        if (Texture != null)
        {
            // The bias is set on the texture asset itself, so every material sampling it sees the
            // change.
            Texture.mipMapBias = GlobalVertexAnimMipBias;
            SharedMaterial.SetTexture("_MainTex", Texture);
        }
        if (TintTexture != null)
        {
            TintTexture.mipMapBias = GlobalVertexAnimMipBias;
            SharedMaterial.SetTexture("_SubTex", TintTexture);
        }
    }

    public void AddAmbientEffect(GameObject effect)
    {
        if (effect == null)
            return;

        // Deduplicated by name, so adding the same prefab twice keeps a single clone.
        if (m_customAmbientEffects.Find(o => o.name == effect.name) == null)
        {
            GameObject ambientEffects = Instantiate(effect) as GameObject;
            ambientEffects.transform.parent = transform;
            ambientEffects.transform.localPosition = Vector3.zero;
            // Position is set locally but rotation in world space.
            ambientEffects.transform.rotation = Quaternion.identity;

            // Renamed to the prefab's name so that the name lookups here and in
            // RemoveAmbientEffect match.
            ambientEffects.name = effect.name;

            m_customAmbientEffects.Add(ambientEffects);
        }
    }
    public void RemoveAmbientEffect(GameObject effect)
    {
        if (effect == null)
            return;

        var match = m_customAmbientEffects.Find(o => o.name == effect.name);
        if (match != null)
        {
            m_customAmbientEffects.Remove(match);
            Destroy(match);
        }
    }

    /// <summary>
    /// Once a clip ends, m_currentFrame stays at Length and bones are not updated, so the last
    /// shown frame stays on screen.
    /// </summary>
    void AdvanceFrame()
    {
        m_timer = 0f;

        ++m_currentFrame;
        if (FinishedPlaying())
        {
            if (CurrentClip.Wrap == SkinnedAnimationClip.WrapMode.Loop)
            {
                // Replaying the same clip keeps m_previousClip and skips start and stop audio, but
                // it restarts delayed audio and respawns effects.
                Play(m_currentClip);
            }
            else if (CurrentClip.Wrap == SkinnedAnimationClip.WrapMode.OnceThenDefault)
            {
                Play(DefaultIndex);
            }
            else if (CurrentClip.Wrap == SkinnedAnimationClip.WrapMode.Once)
            {
                m_isPlaying = false;
            }
            else if (CurrentClip.Wrap == SkinnedAnimationClip.WrapMode.OnceThenPrevious)
            {
                // Play sets m_previousClip to the clip just finished, so it is cleared afterward;
                // otherwise a later OnceThenPrevious would return to that clip.
                if (m_previousClip == null)
                {
                    Play(DefaultIndex);
                }
                else
                {
                    Play(m_previousClip);
                    m_previousClip = null;
                }
            }

            // Leave the last frame active.
        }
        else
        {
            // While WaitForEffects holds a clip past its end, the frame keeps counting up; this
            // guard stops it indexing past the last frame. For example, Length 10 with live
            // effects reaches frame 10 and no bones update.
            if (m_currentFrame < m_currentClip.Length)
                UpdateBones();
        }
    }

    /// <summary>
    /// Unity's implicit bool on a destroyed GameObject is false, so only effects still alive delay
    /// the end of the clip.
    /// </summary>
    bool FinishedPlaying()
    {
        bool finishedPlaying = true;
        if (CurrentClip.WaitForEffects)
        {
            foreach (var currentEffect in m_currentEffects)
            {
                if (currentEffect)
                {
                    finishedPlaying = false;
                    break;
                }
            }
        }

        return finishedPlaying && m_currentFrame >= m_currentClip.Length;
    }

    void Play(SkinnedAnimationClip clip)
    {
        // Leaving a zero-length clip clears VFX mode first, so the mesh can be shown again before
        // the new clip's bones are written.
        if (m_currentClip != null && m_currentClip.Length == 0)
            ShowVFX = false;

        m_isPlaying = true;
        // Reselecting the current clip does not overwrite m_previousClip.
        bool clipChanged = clip != m_currentClip;
        if (clipChanged)
            m_previousClip = m_currentClip;
        m_currentClip = clip;
        m_currentFrame = 0;
        if (this.renderer.enabled && this.renderer.isVisible)
        {
            UpdateBones();
        }
        // The first frame waits a random fraction of TimePerFrame, so clips started together do
        // not step in lockstep.
        m_timer = (float)m_rand.NextDouble() * m_currentClip.TimePerFrame;

        // Requires a parent; audio and effects are attached to the parent, not to this object.
        GameObject owner = transform.parent.gameObject;

        if (clipChanged)
        {
            if (m_previousClip != null)
                AudioController.PostEvent(m_previousClip.AudioOnStop, owner);

            AudioController.PostEvent(CurrentClip.AudioOnStart, owner);
        }

        // Stopping by name before starting restarts the delayed audio schedule at time zero for
        // the new clip.
        StopCoroutine("PlayDelayedAudio");
        StartCoroutine("PlayDelayedAudio");

        // Only the tracking is cleared; effects from the previous clip keep running.
        m_currentEffects.Clear();
        // Matching status overrides replace the clip's own effects. GetEffectOverrides returns
        // null when none are configured and an empty list when no flag matches, and both fall back
        // to the defaults.
        var potentialOverrides = Creature == null ? null : clip.GetEffectOverrides(Creature.Stats.StatusFlags);
        if (potentialOverrides != null && potentialOverrides.Count > 0)
        {
            foreach (var potentialOverride in potentialOverrides)
            {
                switch (potentialOverride.Location)
                {
                    case StatusListener.StatusLocation.OnSelf:
                        m_currentEffects.Add(EffectController.Play(potentialOverride.Effect, owner, EffectController.EffectPriority.DEFAULT));
                        break;
                    case StatusListener.StatusLocation.AtSelf:
                        m_currentEffects.Add(EffectController.Play(potentialOverride.Effect, owner.transform.position, owner.transform.rotation, EffectController.EffectPriority.DEFAULT));
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            if (clip.EffectOnSelf != null)
            {
                m_currentEffects.Add(EffectController.Play(clip.EffectOnSelf, owner, EffectController.EffectPriority.DEFAULT));
            }
            if (clip.EffectAtSelf != null)
            {
                m_currentEffects.Add(EffectController.Play(clip.EffectAtSelf, owner.transform.position, owner.transform.rotation, EffectController.EffectPriority.DEFAULT));
            }
        }
    }

    /// <summary>
    /// Fires at most one event per frame, in array order. With delays 0.5 and 0.2, the second fires
    /// on the frame after the first, not at 0.2 seconds.
    /// </summary>
    IEnumerator PlayDelayedAudio()
    {
        float time = 0;
        int audioIndex = 0;

        if (CurrentClip.DelayedAudio == null)
            yield break;

        while (audioIndex < CurrentClip.DelayedAudio.Length)
        {
            var delayedAudio = CurrentClip.DelayedAudio[audioIndex];

            if (delayedAudio.TimeDelay <= time)
            {
                AudioController.PostEvent(CurrentClip.DelayedAudio[audioIndex].AudioEvent, transform.parent.gameObject);
                ++audioIndex;
            }

            yield return null;
            time += Time.deltaTime;
        }
    }

    /// <summary>
    /// For example, DisplayTier 2 with one DisplayTiers entry fails the length check and passes the
    /// plain index 1.
    /// </summary>
    void UpdateStaticMesh()
    {
        if (DisplayTiers != null && (DisplayTier - 1) < DisplayTiers.Length)
        {
            SkinnedModel.SetStaticMeshData(m_meshFilters, DisplayTiers[DisplayTier - 1].DisplayTierArray);
        }
        else
        {
            SkinnedModel.SetStaticMeshData(m_meshFilters, DisplayTier - 1);
        }
    }

    /// <summary>
    /// Each frame stores three Vector4 rows per global bone. Each mesh remaps its own bone list
    /// into a local palette: bones [5, 9] fill slots 0–2 from rows 15–17 and slots 3–5 from rows
    /// 27–29.
    /// </summary>
    void UpdateBones()
    {
        if (m_currentClip.Length > 0)
        {
            // Grab the current bone positions.
            Vector4[] currentFrame = m_currentClip.GetFrameMatrices(m_currentFrame);

            // Copy them into the material data for the mesh renderers.
            for (int i = 0; i < m_meshRenderers.Length; ++i)
            {
                int numBonesThisMesh = SkinnedModel.m_modelDatas[i].Bones.Length;

                // The per-renderer material copy keeps each mesh's palette separate from the
                // others.
                var material = m_meshRenderers[i].material;
                material.BeginVectorArray("matrixPalette", numBonesThisMesh * 3);
                for (int j = 0; j < numBonesThisMesh; ++j)
                {
                    int globalBoneIndex = SkinnedModel.m_modelDatas[i].Bones[j];
                    if (j == HiddenBone)
                    {
                        material.SetVectorArrayEntry("matrixPalette", j * 3, Vector4.zero);
                        material.SetVectorArrayEntry("matrixPalette", j * 3 + 1, Vector4.zero);
                        material.SetVectorArrayEntry("matrixPalette", j * 3 + 2, Vector4.zero);
                    }
                    else
                    {
                        material.SetVectorArrayEntry("matrixPalette", j * 3, currentFrame[globalBoneIndex * 3]);
                        material.SetVectorArrayEntry("matrixPalette", j * 3 + 1, currentFrame[globalBoneIndex * 3 + 1]);
                        material.SetVectorArrayEntry("matrixPalette", j * 3 + 2, currentFrame[globalBoneIndex * 3 + 2]);
					}
                }
            }


            // Set the bone positions of our VFX bone objects.
            for (int i = 0; i < BoneNames.Length; ++i)
            {
                VfxBoneMapping boneName = BoneNames[i];
                GameObject boneObj = m_bones[i];
                // A negative BoneIndex or an unfound child leaves that VFX bone where it is.
                if (boneName.BoneIndex >= 0 && boneObj != null)
                {
                    Matrix4x4 boneFrame;
                    boneFrame = new Matrix4x4();
                    boneFrame.SetRow(0, currentFrame[boneName.BoneIndex * 3]);
                    boneFrame.SetRow(1, currentFrame[boneName.BoneIndex * 3 + 1]);
                    boneFrame.SetRow(2, currentFrame[boneName.BoneIndex * 3 + 2]);
                    // The stored rows include the bind pose, so multiplying by its inverse
                    // recovers the bone's own pose for placing the child.
                    boneFrame *= SkinnedModel.InverseBindPoses[boneName.BoneIndex];

                    boneObj.transform.localPosition = DkUtil.GetPositionFromMatrix4x4(boneFrame);
                    boneObj.transform.localRotation = DkUtil.GetRotationFromMatrix4x4(boneFrame);
                }
            }
        }
        else
        {
            // A zero-frame clip has no bone data, so it switches to VFX display, which hides the
            // mesh.
            ShowVFX = true;
        }
    }

    public void RemoveAmbientEffects()
    {
        foreach (var ambientEffect in m_tieredAmbientEffects)
        {
            Destroy(ambientEffect);
        }
        m_tieredAmbientEffects.Clear();

        foreach (var ambientEffect in m_customAmbientEffects)
        {
            Destroy(ambientEffect);
        }
        m_customAmbientEffects.Clear();
    }

    /// <summary>
    /// Reconciles the live clones with the prefabs wanted for the current display tier. For
    /// example, moving from tier 1 to 2 with A (1–2), B (1–1) and C (2–3): A is kept, C is created
    /// and B is destroyed.
    /// </summary>
    public void UpdateAmbientEffects()
    {
        // If the prefab changes via the editor, make sure we have the same prefabs we expect to.
        List<GameObject> currentEffectsCopy = new List<GameObject>(m_tieredAmbientEffects);
        var ambientEffectPrefabs = GetAmbientEffectsForTier(DisplayTier);
        foreach (var ambientEffect in ambientEffectPrefabs)
        {
			if (ambientEffect == null) {
				continue;
			}
            // Each wanted prefab claims one existing clone by name and removes it from the copy;
            // whatever is left in the copy is no longer wanted.
            GameObject match = currentEffectsCopy.Find(o => o.name == ambientEffect.name);
            if (match != null)
            {
                currentEffectsCopy.Remove(match);
            }
            else
            {
                GameObject ambientEffects = Instantiate(ambientEffect) as GameObject;
                ambientEffects.transform.parent = transform;
                ambientEffects.transform.localPosition = Vector3.zero;
                ambientEffects.transform.rotation = Quaternion.identity;

                ambientEffects.name = ambientEffect.name;

                m_tieredAmbientEffects.Add(ambientEffects);
            }
        }

        // Update the colors.
        foreach (var meshRenderer in m_meshRenderers)
        {
            if (meshRenderer == null) continue;

            meshRenderer.material.SetColor("_TintColor",
                TieredTintColor.GetColorForCurrentTier(PrimaryTints, DisplayTier));

            meshRenderer.material.SetColor("_TintColor2",
                TieredTintColor.GetColorForCurrentTier(SecondaryTints, DisplayTier));
        }

        foreach (var ambientEffect in currentEffectsCopy)
        {
            m_tieredAmbientEffects.Remove(ambientEffect);
            Destroy(ambientEffect);
        }
    }

    /// <summary>
    /// Both ends of each tier range are inclusive.
    /// </summary>
    List<GameObject> GetAmbientEffectsForTier(int tier)
    {
        List<GameObject> ambientEffects = new List<GameObject>();
        foreach (var ambientEffect in AmbientEffects)
        {
            if (ambientEffect.StartTier <= tier && ambientEffect.EndTier >= tier)
            {
                ambientEffects.Add(ambientEffect.Effect);
            }
        }

        return ambientEffects;
    }

    bool ShowVFX
    {
        get { return m_showVFX; }
        set
        {
            m_showVFX = value;
            UpdateMeshRenderer();
        }
    }

    /// <summary>
    /// Acts only when renderer 0's enabled state differs, and the mesh shows only while ShowMesh is
    /// true and VFX mode is off. The overflow objects are children of this transform, so they are
    /// deactivated along with the VFX bones and ambient effects.
    /// </summary>
    void UpdateMeshRenderer()
    {
        bool active = ShowMesh && !ShowVFX;
        if(m_meshRenderers[0].enabled != active)
        {
            m_meshRenderers[0].enabled = active;
            for (int i = 1; i < m_meshRenderers.Length; ++i)
            {
                m_meshRenderers[i].enabled = active;
            }

            foreach (Transform child in transform)
                child.gameObject.SetActive(active);

            foreach (GameObject go in BoneOverflowGameObjects)
                foreach (Transform child in go.transform)
                    child.gameObject.SetActive(active);
        }
    }
}

/// <summary>
/// Active for display tiers StartTier through EndTier, inclusive.
/// </summary>
[System.Serializable]
public class TieredAmbientEffect
{
    public GameObject Effect;
    public int StartTier;
    public int EndTier;
}

[Serializable]
public class TieredDisplayTierArray
{
    /// <summary>
    /// Passed whole to SetStaticMeshData for the display tier at the same index.
    /// </summary>
    public int[] DisplayTierArray;
}

[Serializable]
public class SkinnedAnimationBoneMapping
{
    /// <summary>
    /// Stored as bytes, so both indices lie in 0–255.
    /// </summary>
    public byte boneIndex;
    public byte retargetedBoneIndex;
}

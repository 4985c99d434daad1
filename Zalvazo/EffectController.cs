/*
 * Spawns visual effect prefabs, tracks each one until its animations and particle systems stop,
 * and then destroys it. It also drives ambient light transitions and a timed full-screen gradient
 * flash. All state is static and is set by the most recent Awake, so Awake must run before any
 * static Play, Stop or ambient call, because it creates the effect list and seeds the default
 * ambient colour. Start finds the "ScreenGradient" renderer and copies FlashMaterial for flashes.
 * Each frame, Update removes finished effects, advances the ambient lerp, and animates the flash
 * alpha.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectController : MonoBehaviour
{
    /// <summary>
    /// When a DEFAULT transition completes, Update chains straight into the next default colour.
    /// When an OVERRIDE transition completes, the light stays on its target and transitions stop.
    /// </summary>
    public enum AmbientLightTransitionType
    {
        DEFAULT,
        OVERRIDE,
    }
    /// <summary>
    /// A CRITICAL effect is spawned even when the DKQuality.s_maxNumEffects cap is already reached.
    /// </summary>
    public enum EffectPriority
    {
        DEFAULT,
        CRITICAL,
    }

    /// <summary>
    /// One screen-flash preset, looked up by Name in FlashGradient. Duration is the flash length in
    /// seconds, Speed is how fast the ping-pong phase advances, Color becomes _TintColor, and Curve
    /// maps the phase to alpha.
    /// </summary>
    [Serializable]
    public class FlashData
    {
        public string Name;
        public AnimationCurve Curve;
        public float Duration = 3;
        public float Speed = 6;
        public Color Color = new Color(0.24f, 0.41f, 0.47f);
    }

    public Material FlashMaterial;
    public EffectController.FlashData[] SpellFlashes;

    private static EffectController s_effectController;
    private static Transform m_effectParent;
    /// <summary>
    /// Holds every effect registered through Play. Update and Stop destroy each entry's object and
    /// remove the entry.
    /// </summary>
    private static List<EffectData> m_effectList;

    private static Color s_targetAmbientLight;
    /// <summary>
    /// A value of zero means no ambient transition is running, and Update checks this before doing
    /// any lighting work.
    /// </summary>
    private static float s_ambientLightTransitionStartTime;
    private static float s_ambientLightTransitionDuration;
    private static Color s_currentAmbientLight;

    private static AmbientLightTransitionType s_ambientTransitionType = AmbientLightTransitionType.DEFAULT;
    private static float s_defaultAmbientLightTransitionDuration;
    /// <summary>
    /// The ambient colours that are cycled in order. Index 0 is the colour applied on reset, and
    /// ResetAmbientLight and GetNextAmbientColor both read index 0, so the list must not be empty.
    /// </summary>
    private static List<Color> s_defaultAmbientLights = new List<Color>();

    private static Renderer s_gradientRenderer;
    private static Material s_originalGradientMaterial;
    private static Material s_flashGradientMaterial;

    private static AnimationCurve s_flashCurve;
    private static float s_endFlashTime = 0;
    private static float s_flashSpeed = 0;
    /// <summary>
    /// This is a phase accumulator, not an alpha. Update folds it through PingPong and the flash
    /// curve to get the alpha.
    /// </summary>
    private static float s_flashAlpha;

    void Awake()
    {
        s_effectController = this;
        m_effectParent = transform;
        m_effectList = new List<EffectData>();
        // The scene's current ambient light becomes the only default. With a single colour,
        // ResetAmbientLight leaves cycling off.
        s_defaultAmbientLights.Clear();
        s_defaultAmbientLights.Add(RenderSettings.ambientLight);
        ResetAmbientLight();
    }

    void Start()
    {
        // Only the first renderer found under the object, inactive children included, is used. If
        // the object or a renderer is missing, flashes never start, because FlashGradient and
        // Update both require s_gradientRenderer.
        GameObject gradientObj = GameObject.Find("ScreenGradient");
        if (gradientObj != null)
        {
            Renderer[] renderers = gradientObj.GetComponentsInChildren<Renderer>(true);
            if (renderers.Length > 0)
            {
                s_gradientRenderer = renderers[0];
                // Kept so that Update can put the gradient's usual material back when a flash
                // ends.
                s_originalGradientMaterial = s_gradientRenderer.material;
            }
        }

        if (FlashMaterial != null)
        {
            // Flashes write _TintColor on this copy, so the FlashMaterial asset itself is left
            // unchanged.
            s_flashGradientMaterial = Instantiate(FlashMaterial) as Material;
        }
    }

    void Update()
    {
        // Walks backwards so that RemoveAt does not shift entries that have not been visited yet.
        for (int ii = m_effectList.Count - 1; ii >= 0; ii--)
        {
            m_effectList[ii].Update();
            if (!m_effectList[ii].IsPlaying)
            {
                Destroy(m_effectList[ii].Effect);
                m_effectList.RemoveAt(ii);
            }
        }
    
        // Ambient transitions advance only while DKQuality.s_doLighting is set. A start time of
        // zero means idle.
        if (s_ambientLightTransitionStartTime != 0 && DKQuality.s_doLighting)
        {
            float timeElapsed = Time.time - s_ambientLightTransitionStartTime;
            // On completion the light snaps exactly to the target. A zero duration lands here on
            // the first frame, so the division below never sees zero.
            if (timeElapsed >= s_ambientLightTransitionDuration)
            {
                RenderSettings.ambientLight = s_targetAmbientLight;
                s_currentAmbientLight = s_targetAmbientLight;
                if (s_ambientTransitionType == AmbientLightTransitionType.OVERRIDE)
                {
                    s_ambientLightTransitionStartTime = 0;
                }
                else
                {
                    // For example, with defaults [A, B, C] and the target just reached being B,
                    // the next leg goes to C. After C, it wraps to A. TransitionAmbientLight
                    // stamps a new start time, so the loop continues.
                    TransitionAmbientLight(GetNextAmbientColor(), AmbientLightTransitionType.DEFAULT, s_defaultAmbientLightTransitionDuration);
                }
            }
            else
            {
                // For example, with a duration of 4 s and 1 s elapsed, the percentage is 0.25, so
                // the light sits a quarter of the way from the start colour to the target.
                float percentage = timeElapsed / s_ambientLightTransitionDuration;
                RenderSettings.ambientLight = Color.Lerp(s_currentAmbientLight, s_targetAmbientLight, percentage);
            }
        }
        
        // Do spell cast screen flash here
        if (s_endFlashTime > 0 && s_gradientRenderer != null && s_originalGradientMaterial != null)
        {
            // Restores the original material and clears the end time, which lets FlashGradient
            // start another flash.
            if (Time.time >= s_endFlashTime)
            {
                s_gradientRenderer.material = s_originalGradientMaterial;
                s_endFlashTime = 0;
                return;
            }

            // The phase grows by Speed per second, and PingPong folds it to run 0→1→0. A Speed of
            // 6 therefore gives three up-and-down cycles per second, and the curve shapes each
            // cycle into an alpha.
            s_flashAlpha += Time.deltaTime * s_flashSpeed;
            SetFlashAlpha(s_flashCurve.Evaluate(Mathf.PingPong(s_flashAlpha, 1)));
        }
    }

    /// <summary>
    ///  Creates and plays an effect at the given location and saves a list of references so
    ///  that it can be destroyed after the appropriate amount of time.
    /// </summary>
    public static GameObject Play(GameObject effectPrefab, IntVector2 tilePos, EffectPriority priority = EffectPriority.DEFAULT)
    {
        // Tile coordinates map to the tile centre on the y = 0 plane. For example, tile (3, 5)
        // becomes (3.5, 0, 5.5).
        return Play(effectPrefab, new Vector3(tilePos.x + 0.5f, 0f, tilePos.y + 0.5f), priority);
    }

    /// <summary>
    ///  Creates and plays an effect at the given location and saves a list of references so
    ///  that it can be destroyed after the appropriate amount of time. 
    /// </summary>
    /// <returns>an GameObject which references the active particle system</returns>
    public static GameObject Play(GameObject effectPrefab, Vector3 pos, EffectPriority priority = EffectPriority.DEFAULT)
    {
        return Play(effectPrefab, pos, Quaternion.identity, priority);
    }

    public static GameObject Play(GameObject effectPrefab, Vector3 pos, Quaternion rotation, EffectPriority priority = EffectPriority.DEFAULT)
    {
        // Returns null when the prefab is null, or when the effect count has reached the cap and
        // the priority is not CRITICAL, so callers must handle a null result.
        if (effectPrefab != null
            && (m_effectList.Count < DKQuality.s_maxNumEffects
            || priority == EffectPriority.CRITICAL))
        {
            GameObject effectInstance = GetInstance(effectPrefab, pos, rotation);
            if (m_effectParent != null)
            {
                effectInstance.transform.parent = m_effectParent;
            }

            m_effectList.Add(new EffectData(effectInstance));
            // The tracker is added only when the prefab lacks one, so no duplicate component is
            // created.
            if (effectInstance.GetComponent<AkGameObjectTracker>() == null)
            {
                effectInstance.AddComponent<AkGameObjectTracker>();
            }

            return effectInstance;
        }

        return null;
    }

    /// <summary>
    /// Plays parented to GameObject, at specified offset
    /// </summary>
    public static GameObject Play(GameObject effectPrefab, GameObject parent, EffectPriority priority = EffectPriority.DEFAULT)
    {
        return Play(effectPrefab, parent, new Vector3(), priority);
    }

    public static GameObject Play(GameObject effectPrefab, GameObject parent, Vector3 offset, EffectPriority priority = EffectPriority.DEFAULT)
    {
        if (effectPrefab != null
            && (m_effectList.Count < DKQuality.s_maxNumEffects
            || priority == EffectPriority.CRITICAL))
        {
            // The parent must be non-null. After parenting, the position is replaced by the local
            // offset and the rotation keeps only the parent's yaw; for example, a parent at (30,
            // 90, 0) gives the effect (0, 90, 0).
            GameObject effectInstance = GetInstance(effectPrefab, parent.transform.position, parent.transform.rotation);
            effectInstance.transform.parent = parent.transform;
            effectInstance.transform.localPosition = offset;
            effectInstance.transform.rotation = Quaternion.Euler(0, parent.transform.rotation.eulerAngles.y, 0);
            m_effectList.Add(new EffectData(effectInstance));

            return effectInstance;
        }

        return null;
    }

    /// <summary>
    /// Play a particle system stretched from source to destination
    /// </summary>
    public static GameObject PlayP2P(GameObject effectPrefab, Vector3 source, Vector3 dest)
    {
        // Goes through the capped DEFAULT-priority Play, so the result is null when the cap is
        // reached.
        GameObject effectInstance = Play(effectPrefab, source);
        if (effectInstance != null)
        {
            ParticleSystem part = effectInstance.GetComponentInChildren<ParticleSystem>();

            if (part != null)
            {
                // LookAt aims the particle transform's forward axis at dest. The extra 180° local
                // yaw then turns it to face the opposite way, and lengthScale is set to the
                // source–dest distance so stretched particles span the gap.
                part.transform.LookAt(dest);

                part.transform.localRotation *= Quaternion.Euler(0, 180, 0);

                float distantce = Vector3.Distance(source, dest);
                ParticleSystemRenderer pr = part.GetComponent<ParticleSystemRenderer>();
                pr.lengthScale = distantce;
            }
        }

        return effectInstance;
    }

    public static void Stop(GameObject effectInstance)
    {
        // Only effects registered by Play are destroyed. Objects not in the list are ignored, and
        // only the first matching entry is removed.
        int index = m_effectList.FindIndex(t => t.Effect == effectInstance);
        if (index >= 0)
        {
            Destroy(effectInstance);
            m_effectList.RemoveAt(index);
        }
    }

    public static void SetDefaultAmbientLights(Color[] colors, float transitionDuration)
    {
        // An empty array is ignored, which keeps at least one colour for the code that reads index
        // 0.
        if (colors.Length == 0)
        {
            return;
        }
        s_defaultAmbientLights = new List<Color>(colors);
        s_defaultAmbientLightTransitionDuration = transitionDuration;
        ResetAmbientLight();
    }

    public static void TransitionAmbientLight(Color targetColor, AmbientLightTransitionType type, float transitionDuration = 0)
    {
        // Starts from the light as currently rendered, so interrupting a running transition begins
        // from the partly lerped colour.
        s_currentAmbientLight = RenderSettings.ambientLight;
        s_targetAmbientLight = targetColor;
        s_ambientTransitionType = type;
        s_ambientLightTransitionDuration = transitionDuration;
        s_ambientLightTransitionStartTime = Time.time;
    }

    public static void ResetAmbientLight()
    {
        RenderSettings.ambientLight = s_defaultAmbientLights[0];
        s_currentAmbientLight = RenderSettings.ambientLight;
        s_ambientTransitionType = AmbientLightTransitionType.DEFAULT;
        // With more than one default colour, a non-zero start time hands control to Update's
        // transition logic, using the target and duration already stored.
        s_ambientLightTransitionStartTime = s_defaultAmbientLights.Count > 1 ? Time.time : 0;
    }

    public static void TintObject(GameObject target, Color tint)
    {
        // If a SkinnedAnimation is found, its listed renderers are tinted, using _TintOverride
        // when the shader has it and the main colour otherwise. If not, every mesh and
        // skinned-mesh renderer below the target is tinted, but only where _TintOverride exists.
        // Each .material access gives that renderer its own material instance.
        SkinnedAnimation anim = target.GetComponentInChildren<SkinnedAnimation>();
        if (anim != null)
        {
            for (int ii = 0; ii < anim.Renderers.Length; ii++)
            {
                Material m = anim.Renderers[ii].material;
                if (m != null)
                {
                    if (m.HasProperty("_TintOverride"))
                    {
                        m.SetColor("_TintOverride", tint);
                    }
                    else
                    {
                        m.color = tint;
                    }
                }
            }
        }
        else
        {
            MeshRenderer[] mRenderers = target.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mr in mRenderers)
            {
                Material m = mr.material;
                if (m != null && m.HasProperty("_TintOverride"))
                {
                    m.SetColor("_TintOverride", tint);
                }
            }
            SkinnedMeshRenderer[] smRenderers = target.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer smr in smRenderers)
            {
                Material m = smr.material;
                if (m != null && m.HasProperty("_TintOverride"))
                {
                    m.SetColor("_TintOverride", tint);
                }
            }
        }
    }

    public static void ClearObjectTint(GameObject target)
    {
        // Resets _TintOverride to the value in the SkinnedAnimation's shared material. Targets
        // without a SkinnedAnimation are left as they are.
        SkinnedAnimation anim = target.GetComponentInChildren<SkinnedAnimation>();
        if (anim != null)
        {
            for (int ii = 0; ii < anim.Renderers.Length; ii++)
            {
                anim.Renderers[ii].material.SetColor("_TintOverride", anim.SharedMaterial.GetColor("_TintOverride"));
            }
        }
    }

    public static void FlashScreen(string spellName)
    {
        // Does nothing until a controller has run Awake.
        if (s_effectController != null)
        {
            s_effectController.FlashGradient(spellName);
        }
    }

    public static void MoveObjectToChild(Transform child)
    {
        child.parent = m_effectParent;
    }

    #region Private Methods

    /// <summary>
    /// If the current target is not among the defaults, cycling restarts at index 0. IndexOf finds
    /// the first match, so with [A, B, A] reaching either A leads to B, and the cycle becomes
    /// A→B→A→B.
    /// </summary>
    private static Color GetNextAmbientColor()
    {
        if (s_defaultAmbientLights.Contains(s_targetAmbientLight))
        {
            int currIndex = s_defaultAmbientLights.IndexOf(s_targetAmbientLight);
            int nextIndex = currIndex + 1;
            if (s_defaultAmbientLights.Count > nextIndex)
            {
                return s_defaultAmbientLights[nextIndex];
            }
        }
        return s_defaultAmbientLights[0];
    }

    private static GameObject GetInstance(GameObject effectPrefab, Vector3 pos, Quaternion rotation)
    {
        // Renaming to the prefab's name drops Unity's "(Clone)" suffix from the instance name.
        GameObject effectInstance = (GameObject)(Instantiate(effectPrefab, pos, rotation));
        effectInstance.name = effectPrefab.name;
        return effectInstance;
    }

    private void FlashGradient(string spellName)
    {
        // A running flash, which has a non-zero end time, blocks any new one. Spell names with no
        // matching FlashData are ignored.
        if (s_endFlashTime == 0 && s_gradientRenderer != null && s_originalGradientMaterial != null)
        {
            FlashData data = Array.Find(SpellFlashes, f => f.Name == spellName);
            if (data != null)
            {
                s_endFlashTime = Time.time + data.Duration;
                s_flashSpeed = data.Speed;
                s_flashAlpha = 0;
                // Swaps in the flash copy, sets its colour, and zeroes the alpha so the flash
                // starts out transparent.
                s_gradientRenderer.material = s_flashGradientMaterial;
                s_flashGradientMaterial.SetColor("_TintColor", data.Color);
                s_flashCurve = data.Curve;
                SetFlashAlpha(s_flashAlpha);
            }
        }
    }

    private void SetFlashAlpha(float alpha)
    {
        if (s_flashGradientMaterial != null)
        {
            // Only alpha changes, so the RGB from FlashData.Color is kept.
            Color tint = s_flashGradientMaterial.GetColor("_TintColor");
            tint.a = alpha;
            s_flashGradientMaterial.SetColor("_TintColor", tint);
        }
    }

    /// <summary>
    /// Snapshots an effect's Animation and ParticleSystem components at spawn time. The effect
    /// counts as playing while either list is non-null, so a prefab with neither component is
    /// removed on the first Update after it spawns.
    /// </summary>
    private class EffectData
    {
        public GameObject Effect;

        private List<Animation> m_animations;
        private List<ParticleSystem> m_particleSystems;

        public EffectData(GameObject effect)
        {
            Effect = effect;
            Animation[] animations = effect.GetComponentsInChildren<Animation>();
            if (animations.Length > 0)
            {
                m_animations = new List<Animation>(animations);
            }

            ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>();
            if (particles.Length > 0)
            {
                m_particleSystems = new List<ParticleSystem>(particles);
            }
        }

        public bool IsPlaying
        {
            get
            {
                return m_animations != null || m_particleSystems != null;
            }
        }

        public void Update()
        {
            // The effect object was destroyed elsewhere, so both lists are dropped and the
            // controller removes the entry.
            if(Effect == null)
            {
                m_animations = null;
                m_particleSystems = null;
                return;
            }

            if (m_animations != null)
            {
                // A component that has stopped is dropped for good. If it restarts later, it is
                // not tracked again.
                for (int ii = m_animations.Count - 1; ii >= 0; ii--)
                {
                    if (!m_animations[ii].isPlaying)
                    {
                        m_animations.RemoveAt(ii);
                    }
                }

                if (m_animations.Count == 0)
                {
                    m_animations = null;
                }
            }

            if (m_particleSystems != null)
            {
                for (int ii = m_particleSystems.Count - 1; ii >= 0; ii--)
                {
                    if (!m_particleSystems[ii].isPlaying)
                    {
                        m_particleSystems.RemoveAt(ii);
                    }
                }

                if (m_particleSystems.Count == 0)
                {
                    m_particleSystems = null;
                }
            }
        }
    }

    #endregion
}

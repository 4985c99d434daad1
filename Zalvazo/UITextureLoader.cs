/*
 * Loads a material or texture from Resources into the UITexture on the same object when enabled,
 * and clears and unloads it when disabled. A non-empty materialPath takes precedence over
 * texturePath in both steps, and nothing happens without a UITexture.
 */
using UnityEngine;

public class UITextureLoader : MonoBehaviour {

    public string materialPath;
    public string texturePath;

    private UITexture m_uiTextureRef = null;

    private void OnEnable()
    {
        if (m_uiTextureRef == null)
        {
            m_uiTextureRef = gameObject.GetComponent<UITexture>();
            if (m_uiTextureRef == null)
            {
                return;
            }
        }

        if (!string.IsNullOrEmpty(materialPath))
        {
            // A failed load leaves the current material in place.
            Material materialRef = Resources.Load(materialPath) as Material;
            if (materialRef != null)
            {
                m_uiTextureRef.material = materialRef;
            }
        }
        else if (!string.IsNullOrEmpty(texturePath))
        {
            Texture textureRef = Resources.Load(texturePath) as Texture;
            if (textureRef != null)
            {
                m_uiTextureRef.mainTexture = textureRef;
            }
        }
    }

    private void OnDisable()
    {
        if (m_uiTextureRef == null)
        {
            return;
        }

        // Whatever is assigned at disable time is unloaded after the reference is cleared; for a
        // material, its main texture is unloaded with it.
        if (!string.IsNullOrEmpty(materialPath))
        {
            Material materialRef = m_uiTextureRef.material;
            m_uiTextureRef.material = null;
            if (materialRef != null)
            {
                if (materialRef.mainTexture != null)
                {
                    Resources.UnloadAsset(materialRef.mainTexture);
                }
                Resources.UnloadAsset(materialRef);
            }
        }
        else if (!string.IsNullOrEmpty(texturePath))
        {
            Texture textureRef = m_uiTextureRef.mainTexture;
            m_uiTextureRef.mainTexture = null;
            if (textureRef != null)
            {
                Resources.UnloadAsset(textureRef);
            }
        }
    }
}

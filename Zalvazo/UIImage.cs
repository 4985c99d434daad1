using UnityEngine;
using System.Collections.Generic;

/*!
 * \brief
 * UIImageScript controls the appearance of an image that can be set within Unity at design-time
 * or at run-time. It supports multiple image sources, with an intelligent fallback.
 */
public class UIImage : MonoBehaviour
{
	/// <summary>
	/// Holds the atlas-backed sprite source; an image name is tried here first, before any texture
	/// path.
	/// </summary>
	[System.Serializable]
	private class SpriteWrapper
	{
		[SerializeField] public UISprite Sprite;
		[SerializeField] public UIAtlas[] Atlases;

		string m_spriteName;

		/*!
		 * \brief
		 * Searches Atlases for an image of the given name and sets this.Sprite to render it.
		 */
		public bool Load(string spriteName)
		{
			if (Sprite == null)
				return (false);
			
			if (!string.IsNullOrEmpty(spriteName))
			{
				// Reloading the same name is a no-op that still returns true, so repeated sets
				// cost nothing.
				if (m_spriteName != spriteName)
				{
					UIAtlas atlas = GetAtlasWithSprite(Atlases, spriteName);
					if (atlas == null)
						return (false);
					
					// The name is only recorded after an atlas is found, so a failed lookup leaves
					// the previous sprite in place.
					m_spriteName = spriteName;
					
					// Only set atlas & sprite name if it's different than current
					// these trigger an expensive resync of geometry
					if (Sprite.atlas != atlas || Sprite.spriteName != spriteName)
					{
						Sprite.atlas = atlas;
						Sprite.spriteName = spriteName;
					}
					Sprite.MakePixelPerfect();
					Sprite.transform.localPosition = Vector3.zero;
				}
				return (true);
			}
			return (false);
		}
		
		public void Clear()
		{
			if (Sprite == null)
			{
				return;
			}
			// Clearing the atlas and name makes the next Load see a changed name and rebind from
			// scratch.
			Sprite.atlas = null; // Assigned atlas is not serialized so reload it.
			Sprite.spriteName = null; // This should be serialized, but let's be sure.
			m_spriteName = null;
			Hide();
		}
		
		// For greyscaling icons on and off
		public void SetGrayscale(bool enabled)
		{
			if (Sprite == null)
			{
				return;
			}
			Sprite.grayscale = enabled;
		}
		
		public void Show()
		{
			if (Sprite == null)
			{
				return;
			}
			Sprite.gameObject.SetActive(true);
		}

		public void Hide()
		{
			if (Sprite == null)
			{
				return;
			}
			Sprite.gameObject.SetActive(false);
		}
	}
	
	[System.Serializable]
	private class TextureWrapper
	{
		[SerializeField] public UITexture Texture;
		[SerializeField] public Shader ColorShader;
		[SerializeField] public Shader GrayscaleShader;

		string m_path;
		/// <summary>
		/// Shared across all UIImage instances: a path's texture is only unloaded when the last
		/// image using it releases it.
		/// </summary>
		static Dictionary<string, uint> g_refCount = new Dictionary<string, uint>(); // [path, count]
		
		/*!
		 * \brief
		 * Loads an image asset from Path into this.Texture for rendering.
		 */
		public bool Load(string path)
		{
			if (Texture == null)
				return (false);
			
			if (!string.IsNullOrEmpty(path))
			{
				if (m_path != path)
				{
					// Every successful load of a new path retains one reference, even when another
					// instance already holds the same asset.
					Texture asset = Resources.Load(path, typeof(Texture)) as Texture;
					if (asset == null)
						return (false);
					
					if (Release(m_path) && Texture.mainTexture != null && Texture.mainTexture != asset)
					{
						Resources.UnloadAsset(Texture.mainTexture);
					}
					m_path = path;
					Retain(m_path);
					Texture.mainTexture = asset;
					Texture.MakePixelPerfect();
					Texture.transform.localPosition = Vector3.zero;
				}
				return (true);
			}
			return (false);
		}
		
		public void Clear()
		{
			if (Texture == null)
			{
				return;
			}
			// The texture is unloaded only when this release drops the count to zero; a path that
			// was never retained returns false and is left loaded.
			if (Release(m_path) && Texture.mainTexture != null)
			{
				Resources.UnloadAsset(Texture.mainTexture);
			}
			Texture.mainTexture = null;
			m_path = null;
			Hide();
		}
		
		// For greyscaling icons on and off
		public void SetGrayscale(bool enabled)
		{
			if (Texture == null)
			{
				return;
			}
			Shader shader = enabled ? GrayscaleShader : ColorShader;
			if (Texture.shader != shader)
			{
				Texture.shader = shader;
			}
		}
		
		public void Show()
		{
			if (Texture == null)
			{
				return;
			}
			Texture.gameObject.SetActive(true);
		}
		
		public void Hide()
		{
			if (Texture == null)
			{
				return;
			}
			Texture.gameObject.SetActive(false);
		}
		
		private static void Retain(string path)
		{
			if (string.IsNullOrEmpty(path))
				return;
			
			if (!g_refCount.ContainsKey(path))
				g_refCount.Add(path, 0);
			
			g_refCount[path] = g_refCount[path] + 1;
		}
		
		private static bool Release(string path)
		{
			if (string.IsNullOrEmpty(path))
				return (false);
			
			if (!g_refCount.ContainsKey(path))
				return (false);
			
			// The count is always at least 1 while the key exists, because Retain adds and
			// increments together, so this subtraction cannot wrap.
			uint refCount = g_refCount[path] - 1;
			if (refCount == 0)
			{
				g_refCount.Remove(path);
				return (true);
			}
			else
			{
				g_refCount[path] = refCount;
			}
			return (false);
		}
	}

	[SerializeField] SpriteWrapper Sprite;
	[SerializeField] TextureWrapper Texture;
	
	/*!
	 * \brief
	 * Resizes the image to fit this.Bounds if it's not null.
	 */
	[SerializeField] Transform Bounds;

	string m_imageName;
	bool m_grayscale;
	bool m_loaded;

	void Awake()
	{
		// reparent Bounds object before anyone gets a great idea to start moving it around
		if (Bounds != null && NGUITools.IsChild(transform, Bounds))
		{
			// Moving Bounds to our parent keeps FitKeepingRatio reading a scale that our own
			// resizing does not change.
			Bounds.transform.parent = transform.parent;
		}
	}

	void OnEnable()
	{
		// m_loaded stops a second load when the component is re-enabled while the image is still
		// showing.
		if (!string.IsNullOrEmpty(ImageName) && !m_loaded)
		{
			Refresh();
		}
	}
	
	void OnDisable()
	{
		// Disabling releases the texture reference; OnEnable reloads it from ImageName, which
		// survives the Clear.
		if (!string.IsNullOrEmpty(ImageName))
		{
			Clear();
		}
	}

	void Clear()
	{
		if (Sprite != null)
		{
			Sprite.Clear();
		}
		if (Texture != null)
		{
			Texture.Clear();
		}
		m_loaded = false;
	}
		
	void Refresh(bool resized=false)
	{
		if (string.IsNullOrEmpty(ImageName))
		{
			return;
		}
		
		// Sprites take priority, and the texture path is only tried when no atlas has the name, so
		// the same string serves as sprite name and resource path.
		if (Sprite.Load(ImageName))
		{
			Sprite.SetGrayscale(Grayscale);
			Sprite.Show();
			// If this is an explicit resize, update our bounding transform
			if (resized)
			{
				// Sizes this transform from the pixel-perfect widget scale, then resets the widget
				// to unit scale so the size lives on the parent.
				transform.localScale = Sprite.Sprite.transform.localScale;
			}
			// Sprite components can't be resized before NGUITools.UpdateWidgetCollider
			Sprite.Sprite.transform.localScale = Vector3.one;
			Texture.Hide();
			m_loaded = true;
		}
		else if (Texture.Load(ImageName))
		{
			Texture.SetGrayscale(Grayscale);
			Texture.Show();
			// If this is an explicit resize, update our bounding transform
			if (resized)
			{
				transform.localScale = Texture.Texture.transform.localScale;
			}
			// Texture components can't be resized before NGUITools.UpdateWidgetCollider
			Texture.Texture.transform.localScale = Vector3.one;
			Sprite.Hide();
			m_loaded = true;
		}
		else
		{
			m_loaded = false;
		}
		
		if (m_loaded && Bounds != null)
		{
			// Runs after the scale is copied, so the fit is applied to the final pixel size.
			DkUtil.FitKeepingRatio(transform, Bounds.localScale, false);
		}
	}
	
	/*!
	 * The image resource to render, specified using a string name.
	 */
	public string ImageName
	{
		get
		{ return m_imageName; }
		set
		{
			// An empty value clears the image and the stored name, so setting the same name
			// afterwards reloads it.
			if (string.IsNullOrEmpty(value))
			{
				m_imageName = value;
				Clear();
				return;
			}
			
			if (value != m_imageName)
			{
				m_imageName = value;
				Refresh(true);
			}
		}
	}

	/*!
	 * A flag that controls whether the image is rendered in color or grayscale.
	 */
	public bool Grayscale
	{
		get
		{ return m_grayscale; }
		set
		{
			// Greyscale is pushed to both wrappers so whichever one becomes visible later already
			// matches.
			if (value != m_grayscale)
			{
				m_grayscale = value;
				Sprite.SetGrayscale(value);
				Texture.SetGrayscale(value);
			}
		}
	}

	/*!
	 * \brief
	 * Tests whether Atlas contains a sprite of the given name.
	 */
	private static bool ContainsSprite(UIAtlas atlas, string name)
	{
		if (atlas == null || string.IsNullOrEmpty(name))
		{
			return (false);
		}
		
		BetterList<string> sprites = atlas.GetListOfSprites();
		
		return (sprites.Contains(name));
	}
	
	/*!
	 * \brief
	 * Finds an atlas in Atlases that can render an image known as Name, or returns null
	 * if there is no image of that name.
	 */
	private static UIAtlas GetAtlasWithSprite(UIAtlas[] atlases, string name)
	{
		// Returns the first atlas in array order that has the name, so earlier atlases win on
		// duplicate sprite names.
		if (atlases.Length > 0 && !string.IsNullOrEmpty(name))
		{
			foreach (var atlas in atlases)
			{
				if (ContainsSprite(atlas, name))
				{
					return atlas;
				}
			}
		}
		
		return null;
	}
}

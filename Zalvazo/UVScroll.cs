/*
 * Scrolls a material texture by accumulating uvAnimationRate times frame time; the offset keeps
 * advancing while the renderer is disabled.
 */
using UnityEngine;

public class UVScroll : MonoBehaviour 
{
	public int materialIndex = 0;
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	
	private Vector2 uvOffset = Vector2.zero;
	
	void LateUpdate() 
	{
		uvOffset += (uvAnimationRate * Time.deltaTime);
		
		if(renderer.enabled)
		{
			renderer.materials[materialIndex].SetTextureOffset( textureName, uvOffset );
		}
	}
}

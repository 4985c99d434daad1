/*
 * A MonoSingleton holding debug UI references that destroys its own game object in Start, leaving
 * the static NumAnims counter in place.
 */
using UnityEngine;

public class DebugText : MonoSingleton<DebugText>
{
	public UILabel Label;
	
	public UIPanel LogPanel;

	public UISprite LogBackground;

	public UITextList TextList;

	public static int NumAnims = 0;
	
	private void Start()
	{
	    Destroy(gameObject);
	}
	
	protected override void SingletonAwake()
	{
	}
	
	private void OnDestroy()
	{	
	}
}

/*
 * Static helpers that start, finish or delay the NGUI UITweeners on a GameObject, optionally
 * including its children, and optionally only those whose tweenGroup matches. Each overload
 * without a group passes group 0 with checkGroup false, so every tween found is affected
 * regardless of its group.
 */
using UnityEngine;

public static class TweenHelper
{
	public static void StartTweens( GameObject go, bool includeChildren = false )
	{
		StartTweens( go, 0, includeChildren, false );
	}

	public static void StartTweens( GameObject go, int tweenGroup, bool includeChildren = false, bool checkGroup = true )
	{
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		foreach ( UITweener tween in tweens )
		{
			if ( !checkGroup || tween.tweenGroup == tweenGroup )
			{
				StartTween( tween );
			}
		}
	}

	public static void StartTween( UITweener tween )
	{
		tween.enabled = true;
		// Enabling first, then Reset, makes Play(true) run the tween forward from its beginning
		// even if it had played before.
		tween.Reset();
		tween.Play( true );
	}

	public static void FastForwardTweens( GameObject go, bool includeChildren = false )
	{
		FastForwardTweens( go, 0, includeChildren, false );
	}

	public static void FastForwardTweens( GameObject go, int tweenGroup, bool includeChildren = false, bool checkGroup = true )
	{
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		foreach ( UITweener tween in tweens )
		{
			if ( !checkGroup || tween.tweenGroup == tweenGroup )
			{
				// Sample at factor 1 jumps straight to the end state, with the second argument
				// marking the tween as finished.
				tween.Sample( 1.0f, true );
			}
		}
	}

	public static void SetTweenDelays( GameObject go, float delay, bool includeChildren = false )
	{
		SetTweenDelays( go, 0, delay, includeChildren, false );
	}

	public static void SetTweenDelays( GameObject go, int tweenGroup, float delay, bool includeChildren = false, bool checkGroup = true )
	{
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		foreach ( UITweener tween in tweens )
		{
			if ( !checkGroup || tween.tweenGroup == tweenGroup )
			{
				tween.delay = delay;
			}
		}
	}
}

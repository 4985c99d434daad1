using UnityEngine;
using System.Collections;

/// <summary>
/// Utility class containing Animation method extentions
/// </summary>
public static class AnimationExtensions
{
	/// <summary>
    /// Iterator that yields until the animation is no longer playing.
    /// </summary>
	/// <example> 
	/// Example usage would be to have a coroutine wait on an animation
	/// completing before continuing
	/// <code>
    ///     StartCoroutine(animation.WhilePlaying());
	/// </code>
	/// </example>
    public static IEnumerator WhilePlaying(this Animation animation)
    {
        // The loop yields at least one frame before it checks, so an animation that was just
        // started has time to report that it is playing.
        do 
        {
            yield return null; 
        }
        while(animation.isPlaying); 
    }
}

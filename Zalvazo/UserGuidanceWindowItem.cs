/*
 * Item in a guidance view, holding the tween for its entrance.
 */
using UnityEngine;

public class UserGuidanceWindowItem : MonoBehaviour
{
    public TweenPosition Intro;
}

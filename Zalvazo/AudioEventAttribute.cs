/*
 * An empty Unity PropertyAttribute that marks fields and carries no data of its own.
 */
using UnityEngine;

public class AudioEventAttribute : PropertyAttribute
{
}

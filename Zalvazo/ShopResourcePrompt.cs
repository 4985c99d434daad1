using UnityEngine;

/// <summary>
/// The shop window's resource prompt panel. The shop only holds the reference; nothing calls into
/// it.
/// </summary>
public class ShopResourcePrompt : MonoBehaviour
{
}

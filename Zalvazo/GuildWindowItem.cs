/*
 * Base for guild list rows: an account id plus empty show and hide button hooks.
 */
using UnityEngine;

public class GuildWindowItem : MonoBehaviour
{
    public ulong AccountId;

    public virtual void ShowButtons()
    {
    }

    public virtual void HideButtons()
    {
    }
}

#if UNITY_IOS || UNITY_STANDALONE_OSX
using UnityEngine;

public class NumberedColumnEntryFormat : MonoBehaviour
{
    public UISprite Background;
    public UILabel NumberLabel;
}
#endif

/// <summary>
/// Holds a key label and a value label for one stat.
/// </summary>
public class UnitInfoWindowStat : UnityEngine.MonoBehaviour {
    public UILabel Key;
    public UILabel Value;
}

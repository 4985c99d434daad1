/// <summary>
/// Lays out one stat row at a given width. The two labels split the width left after three
/// paddings, in the ratio of their current line widths. The background is stretched to the full
/// width, and the value is placed after the key or against the right edge, depending on its pivot.
/// </summary>
public class InfoDisplayStatRow : UnityEngine.MonoBehaviour {
    public UILabel Key;
    public UILabel Value;
    public UISprite Background;
    public float Padding = 10f;

    public void SetWidth(float width) {
        float totalWidth = Key.lineWidth + Value.lineWidth;
        float keyProportion = Key.lineWidth/totalWidth;
        // For example, with line widths 100 and 300, a width of 430 and padding 10, the key gets
        // 100 and the value gets 300 of the 400 that is left.
        float actualWidth = width - Padding*3;
        Key.lineWidth = (int)UnityEngine.Mathf.FloorToInt(actualWidth*keyProportion);
        Value.lineWidth = UnityEngine.Mathf.FloorToInt(actualWidth - Key.lineWidth);
        UnityEngine.Vector3 temp = Background.transform.localScale;
        temp.x = width;
        Background.transform.localScale = temp;

        UnityEngine.Vector3 tempPos = Key.transform.localPosition;
        tempPos.x = Padding;
        Key.transform.localPosition = tempPos;
        UnityEngine.Vector3 tempPos2 = Value.transform.localPosition;
        if (Value.pivot == UIWidget.Pivot.Left) {
            tempPos2.x = tempPos.x + Key.lineWidth + Padding;
        }
        else {
            // Any pivot other than Left anchors the value one padding in from the right edge.
            tempPos2.x = width - Padding;
        }
        Value.transform.localPosition = tempPos2;
    }

    public void SetText(string key, string value) {
        Key.text = key;
        Value.text = value;
    }

    public void ShowBackground(bool showing) {
        Background.gameObject.SetActive(showing);
    }
}

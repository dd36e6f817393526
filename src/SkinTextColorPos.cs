/*
 * Moves a TextMeshPro text to one of two local positions and gives it the paired colour, with skin
 * id 1 choosing the first pair and any other id the second.
 */
using TMPro;
using UnityEngine;

// 文字皮肤（颜色，坐标）
public class SkinTextColorPos : SkinBase
{
    public Vector2 Pos1;
    public Color FontColor1;

    public Vector2 Pos2;
    public Color FontColor2;

    private TextMeshProUGUI _txt;
    void Start()
    {
        _txt = GetComponent<TextMeshProUGUI>();
        ChangeSkin();
    }

    public override void ChangeSkin()
    {
        if (!_txt)
        {
            return;
        }

        if (SkinManager.Instance.SkinId == 1)
        {
            _txt.color = FontColor1;
            // The Vector2 becomes the local position with z set to 0.
            transform.localPosition = Pos1;
        }
        else
        {
            _txt.color = FontColor2;
            transform.localPosition = Pos2;
        }
    }
}

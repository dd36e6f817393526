/*
 * Swaps a button's image and its highlighted, pressed and disabled sprites between two sprite
 * sets, following SkinManager's current skin id.
 */
using UnityEngine;
using UnityEngine.UI;

// 皮肤按钮
public class SkinButton : SkinBase
{
    public Sprite Sprite1;
    public Sprite SpriteNo1;
    public Sprite Sprite2;
    public Sprite SpriteNo2;

    private Image _image;
    private Button _button;
    
    void Start()
    {
        _image = GetComponent<Image>();
        _button = GetComponent<Button>();
        
        ChangeSkin();
    }

    public override void ChangeSkin()
    {
        // Before Start has cached the components, a skin switch does nothing here; Start then
        // applies the current skin itself.
        if (!_image || !_button)
        {
            return;
        }

        if (SkinManager.Instance.SkinId == 1)
        {
            _image.sprite = Sprite1;
            _image.SetNativeSize();
            _button.spriteState = new SpriteState
            {
                highlightedSprite = Sprite1,
                pressedSprite = Sprite1,
                disabledSprite = SpriteNo1
            };
        }
        else
        {
            _image.sprite = Sprite2;
            _image.SetNativeSize();
            _button.spriteState = new SpriteState
            {
                highlightedSprite = Sprite2,
                pressedSprite = Sprite2,
                disabledSprite = SpriteNo2
            };
        }
    }
}

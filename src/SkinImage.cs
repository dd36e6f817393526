/*
 * Sets an Image's sprite by skin id (1 or any other id), and resizes to native size only for
 * Simple images, so sliced or tiled layouts keep their size.
 */
using UnityEngine;
using UnityEngine.UI;

// Image皮肤切换
public class SkinImage : SkinBase
{
    public Sprite Sprite1;
    public Sprite Sprite2;
    
    private Image _image;
    
    void Start()
    {
        _image = GetComponent<Image>();
        
        ChangeSkin();
    }

    public override void ChangeSkin()
    {
        if (!_image)
        {
            return;
        }

        _image.sprite = SkinManager.Instance.SkinId == 1 ? Sprite1 : Sprite2;
        if (_image.type == Image.Type.Simple)
        {
            _image.SetNativeSize();
        }
    }
}

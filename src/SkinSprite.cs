/*
 * Switches a SpriteRenderer between two sprites: skin id 1 uses Sprite1 and any other id uses
 * Sprite2. It does nothing before Start has cached the renderer.
 */
using UnityEngine;

// Sprite皮肤切换
public class SkinSprite : SkinBase
{
    public Sprite Sprite1;
    public Sprite Sprite2;
    
    private SpriteRenderer _spriteRenderer;
    
    private void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        
        ChangeSkin();
    }

    public override void ChangeSkin()
    {
        if (!_spriteRenderer)
        {
            return;
        }

        _spriteRenderer.sprite = SkinManager.Instance.SkinId == 1 ? Sprite1 : Sprite2;
    }
}

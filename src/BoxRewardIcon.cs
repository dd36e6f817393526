/*
 * Displays one reward: the weapon icon and rarity background colour from the equipment managers.
 * For rarity 3 or higher, it also shows a light spinning in a looping tween that Awake builds
 * paused. Icons without a LightTrans get only the sprite and colour.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZALRIZA;

/// <summary>
/// 宝箱物品
/// </summary>
public class BoxRewardIcon : MonoBehaviour
{
    public SpriteRenderer IconSprite;
    public SpriteRenderer BgSprite;
    public Transform LightTrans;

    private Tweener _tweener;

    void Awake()
    {
        if (!LightTrans)
        {
            return;
        }

        LightTrans.localEulerAngles = Vector3.zero;
        // A linear half turn every 5 s, looping without end. It stays paused and hidden until a
        // rare item is set.
        _tweener = LightTrans.DOLocalRotate(new Vector3(0, 0, 180), 5, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1);
        _tweener.Pause();
        LightTrans.gameObject.SetActive(false);
    }

    public void SetIcon(int id)
    {
        IconSprite.sprite = Singleton<EquipmentResManager>.Instance.GetWeaponIcon(id);

        // Reads the rarity before the LightTrans check, though only the light branch uses it.
        int rare = Singleton<EquipmentDataManager>.Instance.GetWeaponConfigData(id).Rare;
        BgSprite.color = Singleton<EquipmentDataManager>.Instance.GetWeaponColor(id);

        if (!LightTrans)
        {
            return;
        }

        if (rare >= 3)
        {
            LightTrans.gameObject.SetActive(true);
            _tweener.Play();
        }
        else
        {
            LightTrans.gameObject.SetActive(false);
        }
    }
}

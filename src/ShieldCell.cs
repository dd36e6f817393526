/*
 * One row of the shield list: Init looks up the shield's config by id and fills the name and hit
 * text, and RefreshView maps ownership and the equipped id to one of three looks. The equip
 * buttons call DataManager.ChangeShield and do not redraw the row themselves; the row changes only
 * when RefreshView runs again, directly or at the end of the unlock animation.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShieldCell : MonoBehaviour
{
    public Image Bg;
    public GameObject IconForeObj1;
    public GameObject IconForeObj2;
    public GameObject IconForeObj3;
    public GameObject BtnLockObj;
    public GameObject EquipBtnObj;
    public GameObject EquipNoBtnObj;
    public TextMeshProUGUI NameTxt;
    public TextMeshProUGUI DescTxt;
    public Image Icon;
    public Animator UnlockAnim;

    private ShieldData _data;
    private ShieldConfigData _configData;
    private Sprite _lockSprite;
    private Sprite _unlockSprite;
    
    public void Init(ShieldData data)
    {
        _data = data;
        _configData = EquipmentDataManager.Instance.GetShieldConfigData(_data.Id);
        RefreshView();
        // Runs after RefreshView so the native size comes from the sprite just assigned.
        Icon.SetNativeSize();
        NameTxt.text = _configData.Name;
        DescTxt.text = $"Braves {_configData.BraveHits} hits";
    }

    public void RefreshView()
    {
        var status = 1;
        // A negative count means not owned (status 1); otherwise the row is equipped (3) when its
        // id matches DataManager.ShieldId, else owned (2).
        if (_data.Count >= 0)
        {
            status = DataManager.Instance.ShieldId == _data.Id ? 3 : 2;
        }
        SetStatus(status);
    }

    /// 1未拥有,2已拥有,3装备
    private void SetStatus(int status)
    {
        if (status == 1)
        {
            Bg.color = new Color(.4117647f, .4117647f, .4117647f);
            IconForeObj1.SetActive(true);
            IconForeObj2.SetActive(false);
            IconForeObj3.SetActive(false);
            BtnLockObj.SetActive(true);
            EquipBtnObj.SetActive(false);
            EquipNoBtnObj.SetActive(false);
            // Each sprite is loaded from Resources once per cell and reused; the locked look uses
            // the _2 file and the other two looks the _1 file.
            if (!_lockSprite)
            {
                _lockSprite = Resources.Load<Sprite>($"EquipmentIcon/Shield/{_data.Id}_2");
            }
            Icon.sprite = _lockSprite;
        }
        else
        {
            if (status==3)
            {
                Bg.color = new Color(.08235294f, .7529412f, .3019608f);
                IconForeObj1.SetActive(false);
                IconForeObj2.SetActive(false);
                IconForeObj3.SetActive(true);
                BtnLockObj.SetActive(false);
                EquipBtnObj.SetActive(false);
                EquipNoBtnObj.SetActive(true);
            }
            else
            {
                Bg.color = new Color(.30588236f, .42352942f, .62352943f);
                IconForeObj1.SetActive(false);
                IconForeObj2.SetActive(true);
                IconForeObj3.SetActive(false);
                BtnLockObj.SetActive(false);
                EquipBtnObj.SetActive(true);
                EquipNoBtnObj.SetActive(false);
            }
            if (!_unlockSprite)
            {
                _unlockSprite = Resources.Load<Sprite>($"EquipmentIcon/Shield/{_data.Id}_1");
            }
            Icon.sprite = _unlockSprite;
        }
    }
    
    /// 装备盾牌并应用
    public void OnClickEquip()
    {
        DataManager.Instance.ChangeShield(_data.Id);
    }
    
    /// 取消装备盾牌
    public void OnClickEquipNo()
    {
        DataManager.Instance.ChangeShield(0);
    }

    /// 开始播放解锁动画
    public void PlayUnlockAnim()
    {
        // Enabling the Animator starts the unlock animation; its end reaches PlayUnlockAnimEnd
        // through ShieldCellUnlockAnim.
        UnlockAnim.enabled = true;
    }

    /// 解锁动画播放结束
    public void PlayUnlockAnimEnd()
    {
        // Redraws from current data, so the row takes its owned look only after the animation.
        RefreshView();
    }
}

/*
 * One row of the weapon list. Init binds a WeaponData, looks up its config and rarity colour, and
 * RefreshView picks one of three states: locked when Count is negative, equipped when its Id
 * matches the player's weapon, otherwise unlocked. The level-up button opens WeaponLevelUpView
 * with a callback that redraws the row and starts a damage count-up, which moves forward only when
 * the owner calls FrameUpdate. SetIsLooked and ResetSome control the New tag, which is marked as
 * seen in EquipmentDataManager the first time the row is looked at.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZALRIZA;

public class WeaponCell : MonoBehaviour
{
    public Image Bg;
    public GameObject IconForeObj1;      // 普通图层
    public GameObject IconForeObj2;      // 选中图层
    public GameObject IconForeObj3;      // 装备中图层
    public GameObject BtnLockObj;        // 锁定按钮
    public GameObject EquipBtnObj;       // 装备按钮
    public GameObject EquipedTxtObj;     // 已装备文字
    public TextMeshProUGUI NameTxt;      // 名称
    public TextMeshProUGUI DescTxt;      // 描述文本
    public TextMeshProUGUI EffectTxt;    // 附带效果描述文本

    public Image IconBg;                 // Icon底框
    public Image Icon;                   // Icon节点
    
    public GameObject LevelObj;          // 等级节点
    public TextMeshProUGUI LevelTxt;     // 等级数量文本
    public TextMeshProUGUI CountTxt;     // 进度文本
    public GameObject LevelUpObj;        // 升级按钮节点
    public GameObject LevelUpNormalObj;  // 升级文本
    public GameObject LevelUpEquipedObj; // 升级 已装备文本
    public Button LevelUpBtn;            // 按钮
    public GameObject LevelUpEffectObj;  // 特效
    
    public GameObject TagLevelUpObj;     // 可升级标签
    public GameObject TagNewObj;         // 新解锁标签
    
    private WeaponData _data;            // 数据
    private WeaponConfigData _configData;// 配置数据
    private Sprite _lockSprite;          // 锁定状态
    private Sprite _unlockSprite;        // 解锁状态

    /// <summary>
    /// Damage shown once a count-up finishes; OnClickLevelUp replaces it with the new value and
    /// FrameUpdate counts toward it.
    /// </summary>
    private int _damage;                 // 伤害

    private bool _isStartRoll;           // 开始滚动
    /// <summary>
    /// _rollValue is the number on display during a count-up; _rollOffset is the amount added per
    /// FrameUpdate call.
    /// </summary>
    private float _rollValue;
    private float _rollOffset;

    private Color _rareColor;            // 品质颜色
    /// <summary>
    /// Set on the first SetIsLooked(true) so later calls don't touch the New tag again until
    /// ResetSome clears it.
    /// </summary>
    private bool _isLooked;              // 是否看过

    public void Init(WeaponData data)
    {
        _data = data;
        _configData = EquipmentDataManager.Instance.GetWeaponConfigData(_data.Id);
        _rareColor = EquipmentDataManager.Instance.GetWeaponColor(_data.Id);
        RefreshView();
        Icon.SetNativeSize();
        LevelUpEffectObj.SetActive(false);
        NameTxt.text = _configData.Name;
    }
    
    public void RefreshView()
    {
        // A negative Count selects the locked state 1; otherwise the state is 3 if this weapon is
        // equipped, else 2.
        SetStatus(_data.Count < 0 ? 1 : DataManager.Instance.WeaponId == _data.Id ? 3 : 2);
    }
    
    private void SetStatus(int status)
    {
        switch (status)
        {
            case 1:
                Bg.color = new Color(0.4117647f, 0.4117647f, 0.4117647f);
                IconForeObj1.SetActive(true);
                IconForeObj2.SetActive(false);
                IconForeObj3.SetActive(false);
                BtnLockObj.SetActive(true);
                EquipBtnObj.SetActive(false);
                EquipedTxtObj.SetActive(false);
                // A locked row shows the level-1 damage and effect as a preview.
                DescTxt.text = "Damage " + EquipmentDataManager.Instance.GetOneWeaponDamage(_data.Id, 1);
                if (!_lockSprite)
                {
                    // The locked icon is loaded once from Resources on a path built from the
                    // weapon Id, then cached.
                    _lockSprite = Resources.Load<Sprite>("EquipmentIcon/Weapon/" + _data.Id + "_3");
                }
                Icon.sprite = _lockSprite;
                LevelObj.SetActive(false);
                LevelTxt.text = string.Empty;
                CountTxt.text = string.Empty;
                LevelUpObj.SetActive(false);
                LevelUpBtn.enabled = false;
                // Weapon Id 1 has no effect line. For the others, "{0}" in the config text is
                // replaced by the bold effect percentage.
                EffectTxt.text = _data.Id == 1 ? string.Empty : _configData.Effect.Replace("{0}", "<b>" + EquipmentDataManager.Instance.GetOneWeaponEffectProbability(_data.Id, 1) + "%</b>");
                break;
            case 2:
            case 3:  // 3表示已装备
                if (status == 3)
                {
                    Bg.color = new Color(0.08235294f, 0.7529412f, 0.3019608f);
                    IconForeObj1.SetActive(false);
                    IconForeObj2.SetActive(false);
                    IconForeObj3.SetActive(true);
                    BtnLockObj.SetActive(false);
                    EquipBtnObj.SetActive(false);
                    EquipedTxtObj.SetActive(true);
                    LevelUpNormalObj.SetActive(false);
                    LevelUpEquipedObj.SetActive(true);
                }
                else
                {
                    Bg.color = new Color(0.30588236f, 0.42352942f, 0.62352943f);
                    IconForeObj1.SetActive(false);
                    IconForeObj2.SetActive(true);
                    IconForeObj3.SetActive(false);
                    BtnLockObj.SetActive(false);
                    EquipBtnObj.SetActive(true);
                    EquipedTxtObj.SetActive(false);
                    LevelUpNormalObj.SetActive(true);
                    LevelUpEquipedObj.SetActive(false);
                }

                _damage = EquipmentDataManager.Instance.GetOneWeaponDamage(_data.Id, -1);
                DescTxt.text = "Damage " + _damage;
                // Redrawing cancels any running damage count-up, because DescTxt has just been set
                // to the final value.
                _isStartRoll = false;
                if (!_unlockSprite)
                {
                    _unlockSprite = EquipmentResManager.Instance.GetWeaponIcon(_data.Id);
                }
                Icon.sprite = _unlockSprite;
                LevelObj.SetActive(true);
                RefreshLevel();
                RefreshCount();
                break;
        }
    }

    // 刷新等级
    private void RefreshLevel()
    {
        LevelTxt.text = "Lv" + _data.Level;
        EffectTxt.text = _data.Id == 1 ? string.Empty : _configData.Effect.Replace("{0}", "<b>" + EquipmentDataManager.Instance.GetOneWeaponEffectProbability(_data.Id, -1) + "%</b>");
    }

    // 刷新数量
    private void RefreshCount()
    {
        // At max level the count reads as "n/MAX", otherwise "n/needed". The icon frame is
        // highlighted when the weapon can level up and shows the rarity colour otherwise.
        var count = _data.Count;
        if (_data.IsMaxLevel)
        {
            CountTxt.text = count + "/MAX";
        }
        else
        {
            CountTxt.text = count + "/" + _data.LevelUpNeedCount;
        }
        var flag = _data.IsCanLevelUp;
        LevelUpObj.SetActive(flag);
        LevelUpBtn.enabled = true;
        IconBg.color = flag ? new Color(1, 0.9764706f, 0.31764707f) : _rareColor;
    }

    //装备时
    public void OnClickEquip()
    {
        // 切换武器
        DataManager.Instance.ChangeWeapon(_data.Id);
        // 解除New的标签
        TagNewObj.SetActive(false);
        // The New tag has just been hidden, so the level-up tag can now be evaluated.
        RefreshTagObj();
    }
    
    public void OnClickLevelUp()
    {
        // 打开升级界面
        System.Action action = () =>
        {
            RefreshLevel();
            RefreshCount();
            LevelUpEffectObj.SetActive(false);
            LevelUpEffectObj.SetActive(true);
            Icon.transform.DOScale(1.3f, 0.17f).onComplete = () =>
            {
                Icon.transform.DOScale(1f, 0.17f);
            };
            
            _rollValue = _damage;
            var tempDamage = EquipmentDataManager.Instance.GetOneWeaponDamage(_data.Id, -1);
            // The step is a twelfth of the gain, so the count reaches the new damage in 12
            // FrameUpdate calls; for example 100 to 160 steps by 5.
            _rollOffset = (tempDamage - _damage) / 12f;
            _damage = tempDamage;
            _isStartRoll = true;
            RefreshTagObj();
        };
        WeaponLevelUpView.Instance.Show(_data, _configData, action, IconBg.transform.position);
    }

    public void RefreshTagObj()
    {
        // The level-up tag is only shown when the New tag isn't, so the two never appear together.
        if (!TagNewObj.activeSelf)
        {
            TagLevelUpObj.SetActive(_data.IsCanLevelUp);
        }
    }
    
    public void ResetSome()
    {
        _isLooked = false;
    }
    
    public void SetIsLooked(bool isLooked)
    {
        // Repeated true calls are ignored until ResetSome or a false call clears the flag.
        if (_isLooked)
        {
            if (isLooked)
                return;
        }

        _isLooked = isLooked;
        if (_isLooked)
        {
            var isShowNew = EquipmentDataManager.Instance.IsShowNewTagWeapon(_data.Id);
            TagNewObj.SetActive(isShowNew);
            RefreshTagObj();
            if (isShowNew)
            {
                // After the New tag is shown once, the weapon's tag state in the manager is
                // changed so it isn't flagged as new again.
                EquipmentDataManager.Instance.ChangeWeaponTag(_data.Id, 2);
            }
        }
    }

    public void FrameUpdate()
    {
        if (!_isStartRoll)
            return;
        
        _rollValue += _rollOffset;
        // The last step is clamped to the final damage. If the gain was zero, _rollValue already
        // equals _damage, so the count-up ends on the first call.
        if (_rollValue >= _damage)
        {
            DescTxt.text = "Damage " + _damage;
            _isStartRoll = false;
        }
        else
        {
            DescTxt.text = "Damage " + (int)_rollValue;
        }
    }
}

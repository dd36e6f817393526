/*
 * Popup for upgrading one weapon. Init registers the singleton, records the full width of the
 * copies bar and hides the popup, so it must run before Show. Show fills the popup from a
 * WeaponData and its config, then grows it from the tapped icon's position while moving it to a
 * fixed spot. RefreshView lists the current damage and effect with the next level's gains, the
 * copies collected against those needed, and the gold cost. The upgrade button appears only when
 * there are enough copies and gold. OnClickLevelUp asks EquipmentDataManager to upgrade and runs
 * the caller's callback only on success.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZALRIZA;

// 枪械升级
public class WeaponLevelUpView : MonoBehaviour
{
    public Image Icon;                      // 图标
    public TextMeshProUGUI LevelTxt;        // 等级文本
    public TextMeshProUGUI CountTxt;        // 数量文本
    public RectTransform CountProgressCoverTrans;  //数量解锁进度条节点
    public TextMeshProUGUI NameTxt;         // 名称
    public TextMeshProUGUI ValueTxt;        // 描述文本
    public TextMeshProUGUI EffectTxt;       // 附带效果描述文本
    public GameObject GoldObj;              // 金币节点显示/隐藏
    public TextMeshProUGUI GoldTxt;         // 金币消耗文本
    public GameObject BtnObj;               // 按钮节点，能升级后才显示/隐藏
    public TextMeshProUGUI BtnTipTxt;       // 按钮文本
    public TextMeshProUGUI NoEnoughCountTxt; // 未足够解锁数量显示
    public Transform ContentTrans;          // 内容总节点
    
    private float _defaultWidth;             // 默认的数量进度条的宽度
    private Vector2 _size;                  // 大小
    
    private WeaponData _data;               // 装备数据
    private WeaponConfigData _configData;   // 配置数据
    private System.Action _callBack;        // 回调
    
    /// <summary>
    /// The world position of the icon the popup grew from; Hide shrinks it back to this point.
    /// </summary>
    private Vector3 _pos;                   // 位置

    public static WeaponLevelUpView Instance { get; private set; }

    public void Init()
    {
        Instance = this;
        _size = CountProgressCoverTrans.sizeDelta;
        _defaultWidth = _size.x;
        
        BtnTipTxt.raycastTarget = false;
        GoldTxt.raycastTarget = false;
        NoEnoughCountTxt.raycastTarget = false;
        gameObject.SetActive(false);
    }
    
    public void Show(WeaponData weaponData, WeaponConfigData configData, System.Action callBack, Vector3 pos)
    {
        _data = weaponData;
        _configData = configData;
        _callBack = callBack;
        Icon.sprite = EquipmentResManager.Instance.GetWeaponIcon(_data.Id);
        NameTxt.text = _configData.Name;
        RefreshView();
        gameObject.SetActive(true);
        _pos = pos;
        ContentTrans.position = _pos;
        
        ContentTrans.localScale = Vector3.zero;
        ContentTrans.DOScale(1, 0.1f);
        // Moves 540 units to the left of the icon, to a fixed height of 112 in world space,
        // keeping the icon's z.
        ContentTrans.DOMove(new Vector3(_pos.x - 540, 112, _pos.z), 0.1f);
    }
    
    // 刷新显示
    private void RefreshView()
    {
        LevelTxt.text = "Lv" + _data.Level;
        
        var damage = EquipmentDataManager.Instance.GetOneWeaponDamage(_data.Id, _data.Level);
        var effect = EquipmentDataManager.Instance.GetOneWeaponEffectProbability(_data.Id, _data.Level);
        
        if (!_data.IsMaxLevel)
         {
             var damageNext = EquipmentDataManager.Instance.GetOneWeaponDamage(_data.Id, _data.Level + 1);
             var effectNext = EquipmentDataManager.Instance.GetOneWeaponEffectProbability(_data.Id, _data.Level + 1);
             // For example, damage 40 now and 48 at the next level reads "Damage 40(+8)", with the
             // gain in red.
             ValueTxt.text = "Damage " + damage + "<#ff0000>(+" + (damageNext - damage) + ")</color>";
             EffectTxt.text = _data.Id == 1 ? string.Empty : _configData.Effect.Replace("{0}", "<b>" + effect + "%</b>") + "<b><#ff0000>(+" + (effectNext - effect) + "%)</color></b>";
             
             // 数量
             var total = _data.LevelUpNeedCount;
             CountTxt.text = _data.Count + "/" + total;
             if (_data.Count >= total)
             {
                 _size.x = _defaultWidth;
                 CountProgressCoverTrans.sizeDelta = _size;
                 GoldObj.SetActive(true);
                 // The cost table is indexed by Level - 1, so a level 1 weapon pays the first
                 // entry.
                 var needGold = EquipmentDataManager.WeaponLevelUpNeedGold[_data.Level - 1];
                 GoldTxt.text = needGold.ToString();
                 NoEnoughCountTxt.text = string.Empty;
                 BtnObj.SetActive(DataManager.Instance.Gold >= needGold);
             }
             else
             {
                 // The float cast keeps the fraction from being truncated to 0. For example, 3 of
                 // 10 copies fills 30% of the bar.
                 _size.x = (float)_data.Count / total * _defaultWidth;
                 CountProgressCoverTrans.sizeDelta = _size;
                 GoldObj.SetActive(false);
                 NoEnoughCountTxt.text = "Find " + (total - _data.Count) + " more\n copies to LVL";
                 BtnObj.SetActive(false);
             }
         }
         else
         {
             CountTxt.text = _data.Count + "/Max";
             ValueTxt.text = "Damage " + damage;
             EffectTxt.text = _data.Id == 1 ? string.Empty : _configData.Effect.Replace("{0}", "<b>" + effect + "%</b>");
             _size.x = _defaultWidth;
             CountProgressCoverTrans.sizeDelta = _size;
             BtnObj.SetActive(false);
             GoldObj.SetActive(false);
             NoEnoughCountTxt.text = "MAX";
         }
    }

    public void Hide()
    {
        // The callback is cleared first, so a hidden popup can't refresh the row that opened it.
        // The object is deactivated only when the shrink tween completes.
        _callBack = null;
        ContentTrans.DOScale(0, 0.1f);
        ContentTrans.DOMove(_pos, 0.1f).onComplete = () =>
        {
            gameObject.SetActive(false);
        };
    }

    public void OnClickLevelUp()
    {
        var result = EquipmentDataManager.Instance.WeaponLevelUp(_data.Id);
        // The popup is redrawn whether or not the upgrade succeeded, so the counts, cost and
        // button match the manager's current data.
        RefreshView();
        if (result)
        {
            _callBack?.Invoke();
        }
    }
}

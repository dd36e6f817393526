/*
 * Draws one row of the helmet list for one HelmetData entry and its config. RefreshView derives a
 * status from ownership and unlock progress, and SetStatus then sets the background colour, icon
 * overlay, button set, sprite and texts for it. Buying spends gold, adds a count through
 * EquipmentDataManager and asks EquipmentView to refresh gold and every page; equipping and
 * unequipping go through DataManager. SetIsLooked, driven by HelmetView's visibility check, shows
 * and records the new tag when the row comes into view.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZALRIZA;

// 头盔的cell
public class HelmetCell : MonoBehaviour
{
    public Image Bg;
    public GameObject IconForeObj1;
    public GameObject IconForeObj2;
    public GameObject IconForeObj3;
    
    public GameObject BtnLockObj;       // 锁定
    public GameObject EquipBtnObj;      // 装备
    public GameObject EquipNoBtnObj;    // 取消装备（已装备）
    public GameObject BtnBuyObj;        // 购买
    public Button BuyBtn;
    public TextMeshProUGUI BuyGoldTxt;
    public GameObject BuyCanIconObj;
    public GameObject BuyNotCanIconObj;
    public TextMeshProUGUI NameTxt;
    public TextMeshProUGUI DescTxt;

    public Image Icon;
    public GameObject TagNewObj;

    /// <summary>
    /// A Count below zero means the helmet is not owned; zero or more means it is owned.
    /// </summary>
    private HelmetData _data;
    private HelmetConfigData _configData;
    /// <summary>
    /// Sprites are loaded from Resources on first use in each state and then reused; the suffix _3
    /// is for locked, _2 for buyable and _1 for owned.
    /// </summary>
    private Sprite _lockSprite;     // 锁定图片
    private Sprite _canBuySprite;   // 可购买图片
    private Sprite _unlockSprite;   // 解锁图片

    public void Init(HelmetData data)
    {
        _data = data;
        _configData = EquipmentDataManager.Instance.GetHelmetConfigData(_data.Id);
        RefreshView();
        // SetNativeSize runs after RefreshView has set the first sprite, so the icon takes its
        // size from the sprite of the initial state.
        Icon.SetNativeSize();
        // The price text is set once here; its colour later follows affordability in
        // RefreshBuyBtn.
        BuyGoldTxt.text = _configData.Gold.ToString();
    }

    // 刷新界面
    public void RefreshView()
    {
        int status;
        if (_data.Count < 0)
        {
            // 未解锁
            // 通过id和解锁条件，判断装备是否为可购买状态（不能购买的是锁死状态）
            if (_configData.Id != 4)
            {
                // A ConditionType of 2 counts headshots and any other value counts defeats. For
                // example, with a ConditionCount of 50, 30 defeats gives status 1 (locked) and 50
                // or more gives status 4 (buyable).
                if (_configData.ConditionType == 2)
                {
                    // 通过爆头达成解锁
                    status = DataManager.Instance.EnemyCountHeatshot < _configData.ConditionCount ? 1 : 4;
                }
                else
                {
                    // 通过击败达成解锁
                    status = DataManager.Instance.EnemyCountDefeat < _configData.ConditionCount ? 1 : 4;
                }
            }
            else
            {
                // 特殊装备  需购买（无法判断）
                status = 1;
            }
        }
        else
        {
            // 已拥有
            status = DataManager.Instance.HelmetId != _data.Id ? 2 : 3;
        }
        SetStatus(status);
    }

    // 设置按钮状态
    private void SetStatus(int status)
    {
        // 1锁定，2未选择，3选择，4可购买
        if (status == 1) 
        {
            // 未解锁
            // 背景颜色
            Bg.color = new Color(105/255f, 105/255f, 105/255f);
            // Icon的特效
            IconForeObj1.SetActive(true);
            IconForeObj2.SetActive(false);
            IconForeObj3.SetActive(false);
            // 各种按钮
            BtnLockObj.SetActive(true);
            EquipBtnObj.SetActive(false);
            EquipNoBtnObj.SetActive(false);
            BtnBuyObj.SetActive(false);
            // 图片
            if (!_lockSprite)
            {
                _lockSprite = Resources.Load<Sprite>("EquipmentIcon/Helmet/" + _data.Id + "_3");
            }
            Icon.sprite = _lockSprite;
            NameTxt.text = _configData.Name;
            if (_configData.Id != 4)
            {
                if (_configData.ConditionType == 2)
                {
                    // 通过爆头达成解锁
                    DescTxt.text = "Make " + DataManager.Instance.EnemyCountHeatshot + "/" + _configData.ConditionCount + " headshots";
                }
                else
                {
                    // 通过击败达成解锁
                    DescTxt.text = "Defeat " + DataManager.Instance.EnemyCountDefeat + "/" + _configData.ConditionCount + " enemies";
                }
            }
            else
            {
                // 特殊装备  需购买（无法判断）
                DescTxt.text = "Buy the super gift " + 0 + "/" + 1;
            }
        }
        else if (status == 4) // 可购买
        {
            // 背景颜色
            Bg.color = new Color(105/255f, 105/255f, 105/255f);
            // Icon的特效
            IconForeObj1.SetActive(true);
            IconForeObj2.SetActive(false);
            IconForeObj3.SetActive(false);
            // 各种按钮
            BtnLockObj.SetActive(false);
            EquipBtnObj.SetActive(false);
            EquipNoBtnObj.SetActive(false);
            BtnBuyObj.SetActive(true);
            // 图片
            if (!_canBuySprite)
            {
                _canBuySprite = Resources.Load<Sprite>("EquipmentIcon/Helmet/" + _data.Id + "_2");
            }
            Icon.sprite = _canBuySprite;
            NameTxt.text = _configData.Name;
            DescTxt.text = "Braves " + _configData.ProtectCount + " hit";
            if (_configData.Id == 4)
            {
                DescTxt.text = DescTxt.text + "\nAdd 100% gold";
            }
            // Only the buyable state updates the buy button, so a gold refresh that reaches this
            // cell re-evaluates affordability only here.
            RefreshBuyBtn();
        }
        else if(status == 3) // 选中      
        {
            // 背景颜色
            Bg.color = new Color(21/255f, 192/255f, 77/255f);
            // Icon的特效
            IconForeObj1.SetActive(false);
            IconForeObj2.SetActive(false);
            IconForeObj3.SetActive(true);
            // 各种按钮
            BtnLockObj.SetActive(false);
            EquipBtnObj.SetActive(false);
            EquipNoBtnObj.SetActive(true);
            BtnBuyObj.SetActive(false);
        }
        else // 未选中
        {
            // 背景颜色
            Bg.color = new Color(78/255f, 108/255f, 159/255f);
            // Icon的特效
            IconForeObj1.SetActive(false);
            IconForeObj2.SetActive(true);
            IconForeObj3.SetActive(false);
            // 各种按钮
            BtnLockObj.SetActive(false);
            EquipBtnObj.SetActive(true);
            EquipNoBtnObj.SetActive(false);
            BtnBuyObj.SetActive(false);
        }
        
        // 不是锁定和可购买状态
        if (status != 1 && status != 4)
        {
            // 图片
            if (!_unlockSprite)
            {
                _unlockSprite = Resources.Load<Sprite>("EquipmentIcon/Helmet/" + _data.Id + "_1");
            }
            Icon.sprite = _unlockSprite;
            NameTxt.text = _configData.Name;
            DescTxt.text = "Braves " + _configData.ProtectCount + " hit";
            if (_configData.Id == 4)
            {
                DescTxt.text = DescTxt.text + "\nAdd 100% gold";
            }
        }
    }
    
    // 刷新购买按钮
    private void RefreshBuyBtn()
    {
        // 可购买
        if (DataManager.Instance.Gold >= _configData.Gold)
        {
            BuyBtn.interactable = true;
            BuyGoldTxt.color = Color.white;
            BuyCanIconObj.SetActive(true);
            BuyNotCanIconObj.SetActive(false);
        }
        else
        {
            BuyBtn.interactable = false;
            BuyGoldTxt.color = new Color(193 / 255f, 193 / 255f, 193 / 255f);
            BuyCanIconObj.SetActive(false);
            BuyNotCanIconObj.SetActive(true);
        }
    }

    // 点击购买按钮
    public void OnClickBuy()
    {
        // If the helmet is already owned, the click only redraws the row, so repeated clicks
        // cannot buy it twice.
        if (_data.Count >= 0)
        {
            RefreshView();
            return;
        }

        var gold = _configData.Gold;
        // If gold is short at click time, the click only refreshes the button look and spends
        // nothing.
        if (DataManager.Instance.Gold < gold)
        {
            RefreshBuyBtn();
            return;
        }
        
        DataManager.Instance.ChangeGold(-gold);
        // 数量+1
        EquipmentDataManager.Instance.HelmetAddCount(_data.Id, 1);
        // 刷新
        EquipmentView.Instance.RefreshGold();
        
        // The icon pops to 1.3 times its size and back, over 0.34 s in total.
        Icon.transform.DOScale(1.3f, 0.17f).onComplete = () =>
        {
            Icon.transform.DOScale(1, 0.17f);
        };
    }

    public void OnClickEquip()
    {
        DataManager.Instance.ChangeHelmet(_data.Id);
        TagNewObj.SetActive(false);
    }

    public void OnClickEquipNo()
    {
        // Unequipping passes 0 as the helmet id.
        DataManager.Instance.ChangeHelmet(0);
    }

    // ReSharper disable once InconsistentNaming
    private bool _isLooked;
    public void ResetSome()
    {
        _isLooked = false;
    }

    // 设置是否被显示
    public void SetIsLooked(bool isLooked)
    {
        // A repeated true while already looked is ignored, so the tag check runs once each time
        // the row comes into view; a false arms it for the next time.
        if (_isLooked)
        {
            if (isLooked) return;
        }
        _isLooked = isLooked;
        if (_isLooked)
        {
            bool isShow = EquipmentDataManager.Instance.IsShowNewTagHelmet(_data.Id);
            TagNewObj.SetActive(isShow);
            if (isShow)
            {
                // Sets the helmet's tag to 2 after showing it; the tag object stays active on this
                // row until a later check hides it or the helmet is equipped.
                EquipmentDataManager.Instance.ChangeHelmetTag(_data.Id, 2);
            }
        }
    }
}

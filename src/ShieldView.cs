/*
 * Builds the shield list and the gold-priced random purchase. Init clones a template row per saved
 * shield, stacking rows 232 units apart below an optional buy row, and sizes the scroll content to
 * fit. OnClickBuy spends gold, picks an unowned shield by config weight, drops the buy row once
 * all are owned, then scrolls to the new shield's row and plays its unlock animation.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class ShieldView : MonoBehaviour
{
    public Image BuyBgImg;
    public TextMeshProUGUI TitleTxt;
    public TextMeshProUGUI TitleTxt2;
    public TextMeshProUGUI GoldTxt;
    public GameObject CoinIconCanObj;
    public GameObject CoinIconNoObj;
    public Button BuyBtn;
    public GameObject CellObj;
    public RectTransform ContentTrans;
    public ScrollRect ScrollRect;
    
    private const int _BuyNeedGold = 3000;
    private List<ShieldCell> _cellList=new List<ShieldCell>();
    
    public void Init()
    {
        GoldTxt.text = _BuyNeedGold.ToString();
        int cellStartPosY;
        if (EquipmentDataManager.Instance.IsAllShieldGot)
        {
            BuyBgImg.gameObject.SetActive(false);
            // Rows start just under the top when nothing is left to buy, or 232 lower to leave
            // room for the buy row.
            cellStartPosY = -10;
        }
        else
        {
            BuyBgImg.gameObject.SetActive(true);
            cellStartPosY = -242;
        }
        
        var dataList = EquipmentDataManager.Instance.ShieldSaveData.DataList;
        var parentTrans = CellObj.transform.parent;
        for (int i = 0, length = dataList.Count; i < length; i++)
        {
            var copy = Instantiate(CellObj, parentTrans);
            copy.name = $"Cell{i}";
            copy.transform.localPosition = new Vector3(10, cellStartPosY-i*232);
            var cell = copy.GetComponent<ShieldCell>();
            cell.Init(dataList[i]);
            _cellList.Add(cell);
        }
        CellObj.SetActive(false);
        // Content height is the last row's depth plus 212 and a 10 margin; with the buy row and
        // three rows, 706 + 222 = 928.
        ContentTrans.sizeDelta = new Vector2(ContentTrans.sizeDelta.x, -_cellList[_cellList.Count - 1].transform.localPosition.y + 212 + 10);
    }

    // 刷新购买条目显示
    public void RefreshBuyCell()
    {
        if (!BuyBgImg.gameObject.activeSelf)
        {
            return;
        }
        if (DataManager.Instance.Gold >= _BuyNeedGold)
        {
            BuyBgImg.color = new Color(.6313726f, .52156866f, .7529412f);
            var color = Color.white;
            TitleTxt.color = color;
            TitleTxt2.color = color;
            GoldTxt.color =color;
            CoinIconCanObj.SetActive(true);
            CoinIconNoObj.SetActive(false);
            BuyBtn.enabled = true;
        }
        else
        {
            BuyBgImg.color = new Color(.64705884f, .5568628f, .6509804f);
            var color = new Color(.75686276f,.75686276f,.75686276f);
            TitleTxt.color = color;
            TitleTxt2.color = color;
            GoldTxt.color =color;
            CoinIconCanObj.SetActive(false);
            CoinIconNoObj.SetActive(true);
            BuyBtn.enabled = false;
        }
    }

    public void RefreshView()
    {
        for (int i = 0, length = _cellList.Count; i < length; i++)
        {
            _cellList[i].RefreshView();
        }
    }

    private void RefreshBuyCellVisible()
    {
        // Acts only once every shield is owned; then every row moves up 232 and the content
        // shrinks by the same amount.
        if (!EquipmentDataManager.Instance.IsAllShieldGot)
        {
            return;
        }

        BuyBgImg.gameObject.SetActive(false);
        for (int i = 0, length = _cellList.Count; i < length; i++)
        {
            var posY = _cellList[i].transform.localPosition;
            posY.y += 232;
            _cellList[i].transform.localPosition = posY;
        }
        
        ContentTrans.sizeDelta = new Vector2(ContentTrans.sizeDelta.x,ContentTrans.sizeDelta.y-232);
    }

    /// 购买盾牌，改变金币数量
    public void OnClickBuy()
    {
        if (DataManager.Instance.Gold < _BuyNeedGold)
        {
            RefreshBuyCell();
            return;
        }

        var idList= EquipmentDataManager.Instance.ShieldNotGotIdList;
        if (idList.Count <=0)
        {
            RefreshBuyCellVisible();
            return;
        }
        
        var id = GetRandomShield(idList);

        // Gold is taken only after a shield has been chosen, so an empty list costs nothing.
        DataManager.Instance.ChangeGold(-_BuyNeedGold);
        EquipmentView.Instance.RefreshGold();
        EquipmentDataManager.Instance.ShieldAddCount(id, 1);
        RefreshBuyCellVisible();
        // The scrollable range is the content height minus the visible height.
        var scrollRange = ContentTrans.sizeDelta.y - (AdjustScreenControl.TrueHeight - 297);
        // Normalized position 1 is the top; the row's depth is divided by the scroll range, e.g.
        // id 3 with the buy row still shown and a range of 1000 gives 1 − 464/1000 = 0.536,
        // clamped to 0..1.
        var offset = 1 - ((id - (BuyBgImg.gameObject.activeSelf ? 1 : 2)) * 232) / scrollRange;
        ScrollRect.DOVerticalNormalizedPos(Mathf.Clamp01(offset), .5f).onComplete = delegate
        {
            // Row id − 1 is taken as the bought shield's row; its animation starts only after the
            // scroll tween finishes.
            _cellList[id-1].PlayUnlockAnim();
        };
    }

    private int GetRandomShield(List<int> idList)
    {
        var wList = new List<int>();
        var sum = 0;
        for (int i = 0, length = idList.Count; i < length; i++)
        {
            var weight = EquipmentDataManager.Instance.GetShieldConfigData(idList[i]).Weight;
            wList.Add(weight);
            sum += weight;
        }
        
        // Rolls in [0, sum): with weights 5, 3, 2 and a roll of 6, the first band is 0..4 and the
        // second 5..7, so the second id is returned. Zero-weight ids are never chosen.
        var ran = Random.Range(0, sum);
        var min = 0;
        for (int i = 0, length = idList.Count; i < length; i++)
        {
            var max = min + wList[i];
            if (ran>=min && ran<max)
            {
                return idList[i];
            }
            else
            {
                min = max;
            }
        }

        // Reached only when no band matches, such as when every weight is 0 so the roll is 0; the
        // first id is then returned.
        Debug.LogError("盾牌随机Error");
        return idList[0];
    }

    /// 开打界面时
    public void Show()   
    {
        gameObject.SetActive(true);
    }

    /// 关闭界面
    public void Hide()   
    {
        gameObject.SetActive(false);
    }
}

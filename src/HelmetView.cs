/*
 * Runs the helmet tab. It clones a template cell once per saved helmet entry, stacks the clones
 * vertically and sizes the scroll content to fit them. Each frame while active, it works out which
 * rows fall inside the visible band and tells every cell whether it is seen, which drives the
 * cells' new tags.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

// 头盔页面
public class HelmetView : MonoBehaviour
{
    public GameObject CellObj;
    public RectTransform ContentTrans;

    private readonly List<HelmetCell> _cellList = new List<HelmetCell>();

    public void Init()
    {
        var dataList = EquipmentDataManager.Instance.HelmetSaveData.DataList;
        var parentTrans = CellObj.transform.parent;
        for (var i = 0; i < dataList.Count; i++)
        {
            var obj = Instantiate(CellObj, parentTrans);
            obj.name = "Cell" + i;
            // Rows sit 232 units apart starting at y = -10; for example, the third row (i = 2) is
            // at y = -474.
            obj.transform.localPosition = new Vector3(10, -10 - i * 232);
            var cell = obj.GetComponent<HelmetCell>();
            cell.Init(dataList[i]);
            _cellList.Add(cell);
        }
        CellObj.SetActive(false);
        // The height is the last row's depth plus 222 plus 5, so three rows give 474 + 227 = 701;
        // an empty data list would make the index -1.
        ContentTrans.sizeDelta = new Vector2(ContentTrans.sizeDelta.x, -_cellList[_cellList.Count - 1].transform.localPosition.y + 222 + 5);
    }

    // 刷新界面
    public void RefreshView()
    {
        for (var i = 0; i < _cellList.Count; i++)
        {
            _cellList[i].RefreshView();
        }
    }
    
    public void Show()
    {
        gameObject.SetActive(true);
        for (var i = 0; i < _cellList.Count; i++)
        {
            _cellList[i].ResetSome();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void FrameUpdate()
    {
        if (!gameObject.activeSelf) return;
        JudgeCellLooked();
    }

    // 判断Cell是否被看见
    private void JudgeCellLooked()
    {
        // The visible band is the screen height minus 307, and the scroll offset is the content's
        // y. For example, with a height of 1334 the band is 1027; at an offset of 464, indexMin is
        // 2 and indexMax is ceil(1491/232) = 7, so rows 2 to 6 count as seen.
        var dirY = AdjustScreenControl.TrueHeight - 307;
        float dirYMax = ContentTrans.localPosition.y;
        // 最大看到的icon是第几个
        var indexMax = Mathf.CeilToInt((dirY + dirYMax) / 232);
        // 最小看到的icon是第几个
        var indexMin = (int) (dirYMax / 232);

        for (var i = 0; i < _cellList.Count; i++)
        {
            _cellList[i].SetIsLooked(i >= indexMin && i < indexMax);
        }
    }
}

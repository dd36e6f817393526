/*
 * Plays the chest reward sequence. Show stores the ids, resets the index and end flag, and enables
 * the cover and click collider. OpenAnimEnd then shows the first item in the central cell. Each
 * cell's middle callback copies the current item into a row of small icons. Its end callback moves
 * to the next id or, after the last one, sets the end flag 0.5 s later. A click after that closes
 * the panel and, for a boss chest, reports level success. Small icons are pooled in _cellDownList
 * and reused across shows.
 */
using ZALRIZA;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// 宝箱物品控制
/// </summary>
public class BoxRewardControl : MonoBehaviour
{
    public GameObject ContentObj;
    public GameObject CellObj;
    public BoxRewardIcon CellIcon;
    public GameObject CellDownObj;
    public Collider2D Collider2D;
    public GameObject AllUICoverObj;

    private List<int> _idList;
    private List<BoxRewardIcon> _cellDownList = new List<BoxRewardIcon>();
    private int _index;
    private bool _isBoss;
    private bool _isPlayEnd;

    /// <summary>
    /// Set in Awake; BoxBossControl reaches Show through it.
    /// </summary>
    public static BoxRewardControl Instance { get; private set; }

    // Start is called before the first frame update
    void Start()
    {

    }

    void Awake()
    {
        Instance = this;

        CellDownObj.SetActive(false);
        ContentObj.SetActive(false);
        Collider2D.enabled = false;
        AllUICoverObj.SetActive(false);
    }

    public void Show(List<int> idList, bool isBoss)
    {
        _idList = idList;
        _isBoss = isBoss;

        ContentObj.SetActive(true);
        Collider2D.enabled = true;
        CellObj.SetActive(false);
        // Hides pooled icons from the previous show so CellPlayAnimMiddle can reuse them.
        for (int i = 0, iMax = _cellDownList.Count; i < iMax; i++)
        {
            _cellDownList[i].gameObject.SetActive(false);
        }

        _index = 0;
        _isPlayEnd = false;

        AllUICoverObj.SetActive(true);
    }

    public void OpenAnimEnd()
    {
        CellObj.SetActive(true);
        // Shows the item at _index, which Show reset to 0.
        CellIcon.SetIcon(_idList[_index]);
    }

    public void CellPlayAnimMiddle()
    {
        BoxRewardIcon downIcon = null;
        // Takes the last inactive pooled icon and creates a new one only when every icon is in
        // use.
        for (int i = 0, iMax = _cellDownList.Count; i < iMax; i++)
        {
            if (_cellDownList[i].gameObject.activeSelf)
            {
                continue;
            }
            downIcon = _cellDownList[i];
        }
        if (!downIcon)
        {
            var go = GameObject.Instantiate(CellDownObj, CellDownObj.transform.parent);
            go.name = "DownCell" + _cellDownList.Count;
            downIcon = go.GetComponent<BoxRewardIcon>();
            _cellDownList.Add(downIcon);
        }

        downIcon.SetIcon(_idList[_index]);
        downIcon.gameObject.SetActive(true);
        // The first ten items are placed at x = index*50, and the row later slides left. Later
        // items go into a grid ten wide with 100-unit cells; for example, index 13 gives (-150,
        // -100).
        downIcon.transform.localPosition = _index < 10 ? new Vector3(_index * 50, 0) : new Vector3(-450 + _index % 10 * 100, _index / 10 * -100);
    }

    public void CellPlayAnimEnd()
    {
        // At the last id, closing is allowed 0.5 s later. Otherwise the method advances and
        // toggles CellObj off and on to run it again for the new item.
        if (_index >= _idList.Count - 1)
        {
            Debug.Log("播放完毕");
            Invoke("PlayAllEnd", 0.5f);
        }
        else
        {
            _index++;
            CellObj.SetActive(false);
            CellObj.SetActive(true);
            CellIcon.SetIcon(_idList[_index]);

            // Shifting each visible icon left 50 per new item keeps the first row centred with 100
            // spacing. After three items they sit at -100, 0 and 100.
            if (_index < 10)
            {
                for (int i = 0, iMax = _cellDownList.Count; i < iMax; i++)
                {
                    if (_cellDownList[i].gameObject.activeSelf)
                    {
                        _cellDownList[i].transform.DOLocalMoveX(_cellDownList[i].transform.localPosition.x - 50, 0.2f);
                    }
                }
            }
        }
    }

    private void PlayAllEnd()
    {
        _isPlayEnd = true;
    }

    private void OnMouseUpAsButton()
    {
        // Ignores clicks until PlayAllEnd has run, so the panel can't be dismissed mid-sequence.
        if (!_isPlayEnd) { return; }

        ContentObj.SetActive(false);
        Collider2D.enabled = false;
        AllUICoverObj.SetActive(false);
        if (_isBoss)
        {
            GameControl.Instance.Success();
        }
    }
}

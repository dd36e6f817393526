/*
 * Runs the equipment screen: it slides a content panel in and out, switches among four tabs
 * (helmet, weapon, shield, gift), and keeps the gold text and the "new" and "level up" tags
 * current. Start initialises the four sub-pages, then selects the weapon tab. While the screen is
 * shown, Update calls each page's FrameUpdate and re-evaluates the tags every frame. Show records
 * which screen opened it, so that Hide can hand control back to the start screen or the play
 * screen after the slide-out tween.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZALRIZA;

// 装备界面
public class EquipmentView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake wins; HelmetCell reaches this view through it to
    /// refresh gold after a purchase.
    /// </summary>
    public static EquipmentView Instance { get; private set; }
    
    // Content.Transform
    public RectTransform ContentTrans;
    public WeaponView WeaponView;
    public ShieldView ShieldView;
    public HelmetView HelmetView;
    public GiftView GiftView;
    
    public TextMeshProUGUI GoldTxt;
    /// <summary>
    /// Both arrays are indexed by tab number and need at least four entries, since OnToggleClick
    /// walks indices 0 to 3.
    /// </summary>
    public GameObject[] ToggleSelectObjArray;
    public GameObject[] ToggleUnSelectObjArray;
    public GameObject WeaponTagLevelUpObj;
    public GameObject WeaponTagNewObj;
    public GameObject HelmetTagNewObj;

    public Transform CloseBtnTrans;

    private bool _isShow;
    
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        WeaponView.Init();
        ShieldView.Init();
        HelmetView.Init();
        GiftView.Init();
        // Selecting tab 1 makes the weapon page the visible one at startup.
        OnToggleClick(1);
    }

    // Toggle点击
    public void OnToggleClick(int index)
    {
        // index: 0头盔，1武器，2盾牌，3天赋
        for (int i = 0; i < 4; i++)
        {
            bool b = i == index;
            ToggleSelectObjArray[i].SetActive(b);
            ToggleUnSelectObjArray[i].SetActive(!b);
        }

        // Index 3 and any value outside 0 to 2 fall to the gift page; an index outside 0 to 3 also
        // leaves every toggle in its unselected look.
        switch (index)
        {
            case 0:
                HelmetView.Show();
                WeaponView.Hide();
                ShieldView.Hide();
                GiftView.Hide();
                break;
            case 1:
                HelmetView.Hide();
                WeaponView.Show();
                ShieldView.Hide();
                GiftView.Hide();
                break;
            case 2:
                HelmetView.Hide();
                WeaponView.Hide();
                ShieldView.Show();
                GiftView.Hide();
                break;
            default:
                HelmetView.Hide();
                WeaponView.Hide();
                ShieldView.Hide();
                GiftView.Show();
                break;
        }
    }

    // 刷新武器页面
    public void RefreshWeaponView()
    {
        WeaponView.RefreshView();
    }

    // 刷新盾牌页面
    public void RefreshShieldView()
    {
        ShieldView.RefreshView();
    }

    // 刷新头盔页面
    public void RefreshHelmetView()
    {
        HelmetView.RefreshView();
    }

    // 刷新金币
    public void RefreshGold()
    {
        GoldTxt.text = DataManager.Instance.Gold.ToString();
        // Gold changes which buy buttons are affordable, so the shield buy cell and the helmet and
        // weapon pages are redrawn along with the text.
        ShieldView.RefreshBuyCell();
        RefreshHelmetView();
        RefreshWeaponView();
    }
    
    private int _fromView;  // 0开始界面，1游戏界面
    // 显示
    public void Show(int fromView)
    {
        _fromView = fromView;
        
        // The close button starts at zero scale and pops to 1.2 and back to 1 only after the 0.5 s
        // slide has finished.
        CloseBtnTrans.localScale = Vector3.zero;
        // The target X is half the screen width minus 860; Hide slides back to half the screen
        // width, which is 860 units further right.
        ContentTrans.DOLocalMoveX(AdjustScreenControl.TrueWidth / 2 - 860, 0.5f).onComplete = () =>
        {
            CloseBtnTrans.DOScale(1.2f, 0.1f).onComplete = () =>
            {
                CloseBtnTrans.DOScale(1f, 0.1f);
            };
        };
        _isShow = true;
        RefreshGold();
        // Only the weapon or helmet page is re-shown here; HelmetView.Show clears its cells' seen
        // flags so their new tags are checked again.
        if (WeaponView.gameObject.activeSelf)
        {
            WeaponView.Show();
        }
        else if (HelmetView.gameObject.activeSelf)
        {
            HelmetView.Show();
        }
        JudgeNewLevelUpTag();
    }

    // 隐藏
    public void Hide()
    {
        ContentTrans.DOLocalMoveX(AdjustScreenControl.TrueWidth / 2, 0.5f).onComplete = () =>
        {
            // A _fromView of 0 returns to the start screen; any other value is treated as the play
            // screen.
            if (_fromView == 0)
            {
                StartView.Instance.ShowOrHideChildren(true);
            }
            else
            {
                PlayView.Instance.EquipmentViewHideEnd();
            }
        };
        _isShow = false;
        // The play screen gets two notices: one now, as the slide-out starts, and one from the
        // tween callback when it ends.
        if (_fromView == 1)
        {
            PlayView.Instance.EquipmentViewHideStart();
        }
    }

    void Update()
    {
        // Per-frame updates run only while the screen is shown.
        if (!_isShow) return;
        
        WeaponView.FrameUpdate();
        HelmetView.FrameUpdate();
        GiftView.FrameUpdate();
        
        JudgeNewLevelUpTag();
    }

    private void JudgeNewLevelUpTag()
    {
        // The level-up tag shows only when the weapon new tag is hidden, so at most one of the two
        // weapon tags is active.
        WeaponTagNewObj.SetActive(EquipmentDataManager.Instance.IsShowNewTagWeapon());
        if (!WeaponTagNewObj.activeSelf)
        {
            WeaponTagLevelUpObj.SetActive(EquipmentDataManager.Instance.IsShowCanLevelUpTag());
        }
        else
        {
            WeaponTagLevelUpObj.SetActive(false);
        }
        HelmetTagNewObj.SetActive(EquipmentDataManager.Instance.IsShowNewTagHelmet());
    }
}

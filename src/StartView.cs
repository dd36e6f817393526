/*
 * Drives the main-menu HUD: it shows gold, level, experience progress, best and current score, a
 * boss health bar and a headshot banner, and moves these widgets between a menu layout and a
 * compact in-game layout. Other scripts push changes in through the public Refresh, boss and
 * headshot methods. A gold or score increase is stored as a start value, a target and a start
 * time, and Update counts the text up to the target over about half a second. Starting a game
 * tweens the layout, hides the Android banner through UnityPlayer's currentActivity, and switches
 * to the play scene after a 0.6 second delay.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ZALRIZA;

public class StartView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and again by SetInstanceThis, so whichever instance called last is the one
    /// other scripts reach.
    /// </summary>
    public static StartView Instance { get; private set; }
    
    public Transform GoldTrans;            // 总的金币节点
    public TextMeshProUGUI GoldTxt;        // 总的金币UI
    public Transform GoldAddTrans;         // 总的获取的金币的释放节点
    public Transform TopMiddleTrans;       // 上方组件Transform
    public Transform LevelTrans;           // 等级背景整体Transform
    public TextMeshProUGUI CurLevelTxt;    // 当前等级
    public TextMeshProUGUI NextLevelTxt;   // 下一个等级
    public RectTransform LevelProgressTrans; // 当前经验进度条
    public TextMeshProUGUI MaxScoreTxt;    // 最高得分显示
    public TextMeshProUGUI CurScoreTxt;    // 当前得分
    public Transform HeadShotTrans;
    public Transform RightBottomTrans;     // 右下组件
    public Transform SkinBtnTrans;         // 头像按钮组件
    
    public GameObject BossHpObj;           // boss血条节点
    public Image BossHpImg;                // boss血条填充图
    public TextMeshProUGUI BossNameTxt;    // boss名称UI
    
    public RectTransform EquipmentBtnTrans;
    public RectTransform ShopBtnTrans;
    public GameObject AdsBtnObj;

    public GameObject ChildObj1;
    public GameObject ChildObj2;
    public GameObject ChildObj3;
    public GameObject ChildObj4;
    public GameObject ChildObj5;
    
    public GameObject SetBtnobj;
    public SetView SetView;

    public GameObject EquipmentBtnTagLevelUpObj;
    public GameObject EquipmentBtnTagNewObj;

    /// <summary>
    /// The gold count-up state: _newGold of -1 means nothing is pending, and Update only animates
    /// while _newGold is above zero.
    /// </summary>
    private int _oldGold;                  // 当前值金币
    private int _newGold = -1;             // 目标金币
    private float _goldChangeTime = -1;    // 金币改变的时间
    
    private int _oldScore;                 // 当前分数
    private int _newScore = -1;            // 目标分数
    private float _scoreChangeTime = -1;   // 当前分数改变的时间
    
    /// <summary>
    /// Starting at -1 makes the first prompt show at once, because Time.time minus -1 is already
    /// more than 0.1.
    /// </summary>
    private float _goldTime = -1;          // 上次获得金币展示时间

    /// <summary>
    /// Taken in Start from the bar's authored width, so that width stands for a full level;
    /// _progressSize keeps the bar's height while only x changes.
    /// </summary>
    private float _progressFullWidth;      // 经验进度条条全值的宽度
    private Vector2 _progressSize;         // 经验进度条的大小

    private Tweener _goldTw;
    private Tweener _levelTw;
    private Tweener _rightBottomTw;
    
    #region 初始化
    /// <summary>
    /// The view hides itself right after registering, and Unity delays Start until the object is
    /// first made active, so the setup in Start runs on the first Show.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        Hide();
    }

    public void SetInstanceThis()
    {
        Instance = this;
    }
    
    private void Start()
    {
        GoldTxt.text = DataManager.Instance.Gold + "";
      
        // This has to run before RefreshLevel, because RefreshLevelProgress multiplies by this
        // width; without it the bar would get zero width.
        _progressFullWidth = LevelProgressTrans.sizeDelta.x;
        _progressSize = new Vector2(0, LevelProgressTrans.sizeDelta.y);
        RefreshLevel();
        MaxScoreTxt.text = "MAX SCORE:" + DataManager.Instance.MaxScore;
        CurScoreTxt.text = string.Empty;
        HeadShotTrans.gameObject.SetActive(false);
        
        // Text elements stop taking pointer raycasts, so they don't block clicks meant for the
        // buttons under them.
        GoldTxt.raycastTarget = false;
        CurLevelTxt.raycastTarget = false;
        NextLevelTxt.raycastTarget = false;
        MaxScoreTxt.raycastTarget = false;
        CurScoreTxt.raycastTarget = false;
        HeadShotTrans.GetComponent<TextMeshProUGUI>().raycastTarget = false;
        
        // If either purchase has been made, the ads button goes away and the return skips the
        // banner load.
        if (ShopDataManager.Instance.IsBuyAds || ShopDataManager.Instance.IsBuyGift)
        {
            HideAds();
            return;
        }
        
        // Asks the Android activity, by method name, to load the banner ad.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("loadbanner");
    }
    #endregion
    
    #region 开始游戏
    /// <summary>
    /// The 0.6 second delay is longer than the 0.5 second layout tweens, so the HUD finishes moving
    /// before the scene changes.
    /// </summary>
    public void StartGame()
    {
        EnterOrExitGame(true);
        Invoke(nameof(DoEnterGame), 0.6f);
    }
    
    private void DoEnterGame()
    {
        SceneMgr.Instance.SwitchToScene(EnumSceneID.PLAY);
    }

    /// <summary>
    /// In-game layout uses scale 0.72 with a 70 unit offset from the top-left corner; the menu
    /// layout uses scale 1 with 138. For example, with TrueWidth 1080 and TrueHeight 1920, entering
    /// moves the gold node to (-470, 890).
    /// </summary>
    public void EnterOrExitGame(bool isEnter)
    {
        const float time = 0.5f;
        if (isEnter)
        {
            GoldTrans.DOScale(0.72f, time);
            GoldTrans.DOLocalMove(new Vector3(70 - AdjustScreenControl.TrueWidth / 2, AdjustScreenControl.TrueHeight / 2 - 70), time);
            LevelTrans.DOScale(0.72f, time);
            TopMiddleTrans.DOLocalMoveY(AdjustScreenControl.TrueHeight / 2 - 70, time);
            RightBottomTrans.DOScale(0, time);
            // The right-bottom button is disabled at once on entry, and on exit it is re-enabled
            // only when the scale-up tween completes, so it can't be clicked while animating.
            RightBottomTrans.GetChild(0).GetComponent<Button>().enabled = false;
            MaxScoreTxt.text = string.Empty;
            SetBtnobj.SetActive(false);
            SkinBtnTrans.DOScale(0.72f, time);
            SkinBtnTrans.DOLocalMoveY(AdjustScreenControl.TrueHeight / 2 - 70, time);
            
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("hideBanner"); 
        }
        else
        {
            GoldTrans.DOScale(1f, time);
            GoldTrans.DOLocalMove(new Vector3(138 - AdjustScreenControl.TrueWidth / 2, AdjustScreenControl.TrueHeight / 2 - 138), time);
            LevelTrans.DOScale(1f, time);
            TopMiddleTrans.DOLocalMoveY(AdjustScreenControl.TrueHeight / 2 - 138, time);
            RightBottomTrans.DOScale(1f, time).onComplete = () =>
            {
                RightBottomTrans.GetChild(0).GetComponent<Button>().enabled = true;
            };
            CurScoreTxt.text = string.Empty;
            // Stops a running headshot slide so its completion callback can't act after the HUD
            // has left the game.
            if (_headShotTw != null)
            {
                _headShotTw.Kill();
            }
            HeadShotTrans.gameObject.SetActive(false);
            SkinBtnTrans.DOScale(1f, time);
            SkinBtnTrans.DOLocalMoveY(AdjustScreenControl.TrueHeight / 2 - 138, time);
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("showBanner");
        }
        // The player object is told after the UI tweens have been started.
        PlayerMgr.Instance.EnterOrExitGame(isEnter);
    }

    /// <summary>
    /// Boss display is always cleared first. On entry the current score is shown; on leaving, the
    /// max score text and the settings button, both cleared by EnterOrExitGame(true), come back.
    /// </summary>
    public void InOrLeavingGame(bool isIn)
    {
        LeaveBossStatus();
        if (isIn)
        {
            CurScoreTxt.text = DataManager.Instance.CurScore + "";
            HeadShotTrans.gameObject.SetActive(false);
        }
        else
        {
            MaxScoreTxt.text = "MAX SCORE:" + DataManager.Instance.MaxScore;
            SetBtnobj.SetActive(true);
        }
    }
    
    /// <summary>
    /// Holds whichever of the two chained slide tweens is running, so one Kill stops the current
    /// stage.
    /// </summary>
    private Tweener _headShotTw;
    // 展示爆头
    public void ShowHeadShot()
    {
        HeadShotTrans.gameObject.SetActive(true);
        _headShotTw?.Kill(false);
        // The banner slides from x -350 to the centre in 0.1s, waits 0.5s, slides to 350 and
        // hides. Killing the old tween without completing it keeps its hide callback from firing
        // on a restarted banner.
        HeadShotTrans.localPosition = new Vector3(-350, HeadShotTrans.localPosition.y);
        _headShotTw = HeadShotTrans.DOLocalMoveX(0, 0.1f).OnComplete(() =>
        {
            _headShotTw = HeadShotTrans.DOLocalMoveX(350, 0.1f).SetDelay(0.5f).OnComplete(() =>
                {
                    HeadShotTrans.gameObject.SetActive(false);
                });
        });
    }
    
    /// <summary>
    /// A non-positive addScore shows DataManager's score at once and cancels any count-up.
    /// Otherwise, for example oldScore 100 and addScore 50, Update lerps 100 to 150 with t =
    /// elapsed × 2, so it lands on 150 after 0.5s.
    /// </summary>
    public void RefreshCurScore(int oldScore, int addScore)
    {
        if (addScore <= 0)
        {
            CurScoreTxt.text = DataManager.Instance.CurScore + "";
            _newScore = -1;
        }
        else
        {
            _oldScore = oldScore;
            _newScore = oldScore + addScore;
            _scoreChangeTime = Time.time;
            CurScoreTxt.text = _oldScore + "";
        }
    }
    
    /// <summary>
    /// Works the same way as the score count-up, and it also starts a floating "+gold" prompt for
    /// each positive gain.
    /// </summary>
    public void RefreshGold(int oldGold, int addGold)
    {
        if (addGold <= 0)
        {
            GoldTxt.text = DataManager.Instance.Gold + "";
            _newGold = -1;
        }
        else
        {
            _oldGold = oldGold;
            _newGold = oldGold + addGold;
            _goldChangeTime = Time.time;
            GoldTxt.text =  _oldGold + "";
            StartCoroutine(GenerateGoldPrompt(addGold));
        }
    }

    /// <summary>
    /// A prompt that comes within 0.1s of the last one is delayed by 0.3s so the two don't overlap.
    /// For example, if the last prompt was at 5.00 and a new gain comes at 5.05, the new one
    /// appears at about 5.35.
    /// </summary>
    private IEnumerator GenerateGoldPrompt(int addGold)
    {
        if (Time.time - _goldTime > 0.1f)
        {
            PromptManager.Instance.CreateAddGold(GoldAddTrans, addGold);
            _goldTime = Time.time;
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            PromptManager.Instance.CreateAddGold(GoldAddTrans, addGold);
            _goldTime = Time.time;
        }
    }
    
    /// <summary>
    /// A level change always resets the experience bar to empty.
    /// </summary>
    public void RefreshLevel()
    {
        var level = DataManager.Instance.Level;
        CurLevelTxt.text = level.ToString();
        NextLevelTxt.text = (level + 1).ToString();
        RefreshLevelProgress(0);
    }

    // 刷新进度条
    public void RefreshLevelProgress(float progress)
    {
        // progress is a fraction of a full level. For example, 0.25 with a full width of 400 gives
        // a bar 100 wide.
        _progressSize.x = progress * _progressFullWidth;
        LevelProgressTrans.sizeDelta = _progressSize;
    }
    
    /// <summary>
    /// The New tag takes priority. The level-up tag is only re-evaluated while New is hidden, so
    /// otherwise it keeps its last state.
    /// </summary>
    private void JudgeSuccessBtnTag()
    {
        EquipmentBtnTagNewObj.SetActive(EquipmentDataManager.Instance.IsShowNewTag());
        if (!EquipmentBtnTagNewObj.activeSelf)
        {
            EquipmentBtnTagLevelUpObj.SetActive(EquipmentDataManager.Instance.IsShowCanLevelUpTag());
        }
    }
    #endregion
    
    private void Update()
    {
        // Equipment tags are polled every frame, but only while the play view is inactive.
        if (!PlayView.Instance.gameObject.activeSelf)
        {
            JudgeSuccessBtnTag();
        }

        // 金币
        if (_newGold > 0)
        {
            float progress = (Time.time - _goldChangeTime) * 2;
            // Mathf.Lerp clamps t to 1, so once half a second has passed value equals the target
            // exactly and the count-up stops. The int cast truncates the values in between.
            var value = (int)Mathf.Lerp(_oldGold, _newGold, progress);
            GoldTxt.text = value.ToString();
            if (value == _newGold)
            {
                _newGold = -1;
            }
        }
        
        // 分数
        if (_newScore > 0)
        {
            float progress = (Time.time - _scoreChangeTime) * 2;
            var value = (int)Mathf.Lerp(_oldScore, _newScore, progress);
            CurScoreTxt.text = value.ToString();
            if (value == _newScore)
            {
                _newScore = -1;
            }
        }
    }   

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ChangeSkin()
    {
        SkinManager.Instance.ChangeSkin();
    }

    /// <summary>
    /// The five child objects stay hidden while the equipment view is open.
    /// </summary>
    public void OnClickEquip()
    {
        EquipmentView.Instance.Show(0);
         ShowOrHideChildren(false);
    }

    public void OnClickShop()
    {
        ShopView.Instance.Show();
        
        // The banner is hidden while the shop is open.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("hideBanner");
    }

    #region Boss关

    /// <summary>
    /// Swaps the level display and score for a boss bar that starts full; LeaveBossStatus reverses
    /// each of these changes except the name.
    /// </summary>
    public void EnterBossStatus(string nameStr)
    {
        LevelTrans.gameObject.SetActive(false);
        CurScoreTxt.gameObject.SetActive(false);
        BossHpObj.SetActive(true);
        BossHpImg.fillAmount = 1;
        BossNameTxt.text = nameStr;
    }
    
    public void ChangeBossHp(float progress)
    {
        // Health arrives as a fraction and is clamped into 0 to 1 for the fill.
        BossHpImg.fillAmount = Mathf.Clamp01(progress);
    }

    public void LeaveBossStatus()
    {
        LevelTrans.gameObject.SetActive(true);
        CurScoreTxt.gameObject.SetActive(true);
        BossHpObj.SetActive(false);
    }

    #endregion

    #region 按钮

    public void OnClickAds()
    {
        // Only starts the purchase request; the ads button is not changed here.
        IOSPurchaseManager.Instance.PurchaseShop("com.example.thewarrior.ads");
    }

    /// <summary>
    /// Moves the equipment and shop buttons to x -100 and 100 to close the gap left by the hidden
    /// ads button.
    /// </summary>
    public void HideAds()
    {
        EquipmentBtnTrans.localPosition = new Vector3(-100, EquipmentBtnTrans.localPosition.y);
        ShopBtnTrans.localPosition = new Vector3(100, ShopBtnTrans.localPosition.y);
        AdsBtnObj.SetActive(false);
    }

    public void ShowOrHideChildren(bool isShow)
    {
        ChildObj1.SetActive(isShow);
        ChildObj2.SetActive(isShow);
        ChildObj3.SetActive(isShow);
        ChildObj4.SetActive(isShow);
        ChildObj5.SetActive(isShow);
    }
    
    /// <summary>
    /// Affects only the first two of the five child objects.
    /// </summary>
    public void ShowOrHideChildren2(bool isShow)
    {
         ChildObj1.SetActive(isShow);
         ChildObj2.SetActive(isShow);
    }

    #endregion

    private void mf()
    {
        RightBottomTrans.GetChild(0).GetComponent<Button>().enabled = true;
    }
    
    public void OnClickSet()
    {
        //显示设置界面
        this.SetView.Show();
    }
}

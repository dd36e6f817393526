/*
 * Drives the in-level overlays: the fail panel with a timed rewarded-ad continue, the success
 * popup, the pause panel and the way back home. Other scripts reach it through the static
 * Instance. ShowFail arms a countdown that Update ticks while the fail panel is active, fading in
 * restart and draining the continue ring. Reset and exit kill the success tweens before hiding the
 * popup.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class PlayView : MonoBehaviour
{
    public Image SuccessImg;
    public GameObject SettlementViewObj;
    public TextMeshProUGUI CurScoreTxt;
    public TextMeshProUGUI MaxScoreTxt;
    public TextMeshProUGUI ProgressTxt;
    public GameObject ContinueBtnObj;
    public Image ContinueCircleImg;
    public GameObject RestartBtnObj;
    public Image RestartImg;
    public GameObject PauseViewObj;
    public GameObject SuccessBtnObj;
    public GameObject SuccessEquipTagLevelUpObj;
    public GameObject SuccessEquipTagNewObj;

    public GameObject ChildObj1;
    public GameObject ChildObj2;
    
    public static PlayView Instance { get; private set; }

    private const int _totalTime = 10;
    /// <summary>
    /// Set to _totalTime by ShowFail and reduced by Update while the settlement panel is active; it
    /// can go negative.
    /// </summary>
    private float _continueRestTime;

    private void Awake()
    {
        Instance = this;
        // Starts hidden; Update does not run until Show activates this object.
        Hide();
    }

    /// 播放界面、死亡、倒计时
    public void ShowFail()   
    {
        SettlementViewObj.SetActive(true);
        CurScoreTxt.text = DataManager.Instance.CurScore.ToString();
        MaxScoreTxt.text = DataManager.Instance.MaxScore.ToString();
        ProgressTxt.text = $"{(int) (EnemyManager.Instance.Progress * 100)}%";
        var isLoadVideoComplete = AdsManager.Instance.IsLoadRewardedVideoComplete;
        ContinueBtnObj.SetActive(true);
        // With a rewarded video ready, restart starts hidden and fully transparent and Update
        // reveals it later; otherwise it shows at full alpha at once.
        RestartBtnObj.SetActive(!isLoadVideoComplete);
        ContinueCircleImg.fillAmount = 1;
        _continueRestTime = _totalTime;
        RestartImg.color = new Color(1, 1, 1, isLoadVideoComplete ? 0 : 1);
    }
    
    public void ReEnterLevel(bool isContinue)
    {
        if (isContinue)
        {
            ContinueBtnObj.SetActive(false);
            AdsManager.Instance.ShowRewardedInterstitial(ContinueCallBack);
        }
        else
        {
            SettlementViewObj.SetActive(false);
            PlayerMgr.Instance.CreatePlayer();
            GameControl.Instance.StartGame(true);
            DataManager.Instance.ChangeCurScore(int.MinValue);
            StartView.Instance.RefreshLevelProgress(0);
            StartView.Instance.LeaveBossStatus();
            AdsManager.Instance.ShowInterstitial();
        }
    }

    private void ContinueCallBack(bool isAward)
    {
        if (isAward)
        {
            SettlementViewObj.SetActive(false);
            PlayerMgr.Instance.CreatePlayer();
            // Continuing adds a protective cover and passes false to StartGame, whereas restarting
            // in ReEnterLevel passes true.
            PlayerMgr.Instance.PlayerContrl.CreateProtectiveCover();
            GameControl.Instance.StartGame(false);
            StatsManager.Instance.LogEvent("AdsShowRewardedContinueTotal");
            // Level is padded to three digits, so level 7 logs "AdsShowRewardedContinue007".
            StatsManager.Instance.LogEvent("AdsShowRewardedContinue" + DataManager.Instance.Level.ToString("000"));
        }
        else
        {
            ContinueBtnObj.SetActive(false);
        }
    }

    public void ShowSuccess()
    {
        SuccessImg.gameObject.SetActive(true);
        // The popup grows from zero over 0.5 s; the button and its tags appear only when that
        // tween completes.
        SuccessImg.transform.localScale = Vector3.zero;
        SuccessImg.color = Color.white;
        SuccessBtnObj.SetActive(false);
        SuccessImg.transform.DOScale(1, .5f).onComplete=delegate { 
            SuccessBtnObj.SetActive(true);
            JudgeSuccessBtnTag();
        };
    }

    private void JudgeSuccessBtnTag()
    {
        // The new tag wins: the level-up tag is shown only when the new tag is off, so at most one
        // of them is visible.
        SuccessEquipTagNewObj.SetActive(EquipmentDataManager.Instance.IsShowNewTag());
        if (!SuccessEquipTagNewObj.activeSelf)
        {
            SuccessEquipTagLevelUpObj.SetActive(EquipmentDataManager.Instance.IsShowCanLevelUpTag());
        }
        else
        {
            SuccessEquipTagLevelUpObj.SetActive(false);
        }
    }

    /// 胜利、失败界面回到首页
    public void OnClickReturn()   
    {
        ExitGame();
    }
    
    public void OnClickEquip()   
    {
        EquipmentView.Instance.Show(1);
        // Opening equipment hides these children and shrinks the player; EquipmentViewHideStart
        // restores the player first and EquipmentViewHideEnd the children afterwards.
        ShowOrHideChildren(false);
        PlayerMgr.Instance.ScalePlayer(false);
    }
   
    
    public void EquipmentViewHideStart()   
    {
        PlayerMgr.Instance.ScalePlayer(true);
    }
   
    public void EquipmentViewHideEnd()   
    {
        ShowOrHideChildren(true);
    }

    private void ShowOrHideChildren(bool isShow)
    {
        ChildObj1.SetActive(isShow);
        ChildObj2.SetActive(isShow);
        StartView.Instance.ShowOrHideChildren2(isShow);
    }

    /// 胜利界面，进入下一关
    public void OnClickNext()
    {
        EnterNextLevel();
    }

    private void EnterNextLevel()
    {
        SuccessImg.gameObject.SetActive(false);
        StartView.Instance.RefreshLevel();
        Debug.Log("进入下一关");
        PlayerMgr.Instance.CreatePlayer();
        GameControl.Instance.StartGame();
        StartView.Instance.LeaveBossStatus();
    }
    
    public void ShowPauseView()
    {
        PauseViewObj.SetActive(true);
        // A time scale of 0 makes Time.deltaTime zero, freezing the countdown in Update until
        // HidePauseView restores 1.
        Time.timeScale = 0;
    }
    
    public void ResetCurLevel()   
    {
        HidePauseView();
        PlayerMgr.Instance.CreatePlayer();
        GameControl.Instance.StartGame();
        DataManager.Instance.ChangeCurScore(int.MinValue);
        // Killing the tweens stops a pending scale tween from later turning the success button
        // back on.
        SuccessImg.DOKill();
        SuccessImg.transform.DOKill();
        SuccessImg.gameObject.SetActive(false);
        StartView.Instance.RefreshLevel();
        StartView.Instance.LeaveBossStatus();
    }
    
    public void HidePauseView()   
    {
        PauseViewObj.SetActive(false);
        Time.timeScale = 1;
    }

    /// 退出游戏进入首页
    public void ExitGame()   
    {
        PlayerMgr.Instance.CreatePlayer();
        GameControl.Instance.ExitGame();
        StartView.Instance.EnterOrExitGame(false);
        SuccessImg.DOKill();
        SuccessImg.transform.DOKill();
        SuccessImg.gameObject.SetActive(false);
        StartView.Instance.RefreshLevel();
        StartView.Instance.LeaveBossStatus();
        HidePauseView();
        Hide();
    }
    
    /// 进入游戏界面
    public void Show()  
    {
        gameObject.SetActive(true);
        SuccessImg.gameObject.SetActive(false);
        SettlementViewObj.SetActive(false);
        HidePauseView();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (SuccessBtnObj.activeInHierarchy)
        {
            // Re-checked every frame while the button shows, so the tags follow equipment changes
            // made in the meantime.
            JudgeSuccessBtnTag();
        }
        
        if (SettlementViewObj.activeSelf)
        {
            _continueRestTime -= Time.deltaTime;

            if (!RestartBtnObj.activeSelf)
            {
                // Restart appears once more than 2 s have passed: after 2.5 s the remaining time
                // is 7.5 and 10 − 7.5 = 2.5.
                if (_totalTime - _continueRestTime > 2f)
                {
                    RestartBtnObj.SetActive(true);
                    RestartImg.DOFade(1, .5f);
                }
            }
            
            if (ContinueBtnObj.activeSelf)
            {
                if (_continueRestTime >= 0)
                {
                    // The ring drains linearly, e.g. 7.5 s left gives fill 0.75; below zero the
                    // continue button hides.
                    ContinueCircleImg.fillAmount = _continueRestTime / _totalTime;
                }
                else
                {
                    ContinueBtnObj.SetActive(false);
                }
            }
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}

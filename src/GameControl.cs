/*
 * Drives one level's life. Init sets up the effect, weapon, enemy and player managers under one
 * parent and makes the player. StartGame runs enemy spawning as a coroutine hosted on this
 * component, and Fail and ExitGame stop it. Only one spawning coroutine is kept, so each start
 * first stops the previous one. Other classes read IsStart and IsSuccess; for example,
 * SwordmanAttack ignores sword hits once the level is won. Update shakes the camera every frame.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 游戏流程控制：开始关卡、胜利、失败、BOSS宝箱和退出
/// </summary>
public class GameControl : MonoBehaviour
{
    public Transform GameParentTrans;     // 角色和武器的父节点
    public GameObject GuideAttackObj;     // 攻击引导
    public CameraShake CameraShake;
    public BoxBossControl BoxBossContrl;
    public Vector3 PlayerMenuPos = new Vector3(-300, -270);
    public Vector3 PlayerGamePos = new Vector3(-750, -270);

    public static GameControl Instance { get; private set; }

    public bool IsStart { get; private set; }

    public bool IsSuccess { get; private set; }

    /// <summary>
    /// The pause panel stops time, so a zero time scale means paused.
    /// </summary>
    public bool IsPause
    {
        get { return Time.timeScale <= 0; }
    }

    /// <summary>
    /// Kept so StartGame, Fail and ExitGame can stop spawning; it is null when none runs.
    /// </summary>
    private Coroutine _createEnemyCoroutine;

    public void Init()
    {
        Instance = this;
        Singleton<EffectManager>.Instance.Init();
        Singleton<WeaponManager>.Instance.Init(GameParentTrans);
        Singleton<EnemyManager>.Instance.Init(GameParentTrans);
        Singleton<PlayerMgr>.Instance.Init(GameParentTrans, PlayerMenuPos, PlayerGamePos);
        // PlayerMgr.Init must come first, since it loads the prefab and stores the positions.
        Singleton<PlayerMgr>.Instance.CreatePlayer();
        ShowOrHideGuideObj(false);
    }

    /// <summary>
    /// isReset false keeps the wave's death count, so a continued level only spawns what is left.
    /// </summary>
    public void StartGame(bool isReset = true)
    {
        IsStart = true;
        IsSuccess = false;
        Singleton<WeaponManager>.Instance.Reset();
        StopCreateEnemy();
        // The iterator runs on this MonoBehaviour, so deactivating this object also ends spawning.
        _createEnemyCoroutine = StartCoroutine(Singleton<EnemyManager>.Instance.StartGame(isReset));
        ShowOrHideGuideObj(IsShowGuideAttack());
    }

    private void StopCreateEnemy()
    {
        if (_createEnemyCoroutine != null)
        {
            StopCoroutine(_createEnemyCoroutine);
            _createEnemyCoroutine = null;
        }
    }

    // 第一次击杀前显示攻击引导
    public bool IsShowGuideAttack()
    {
        // A missing key reads as 0, so the guide shows until a nonzero GuideAttack value is
        // stored.
        return PlayerPrefs.GetInt("GuideAttack", 0) == 0;
    }

    public void ShowOrHideGuideObj(bool isShow)
    {
        GuideAttackObj.SetActive(isShow);
    }

    // 过关
    public void Success()
    {
        IsSuccess = true;
        // Unlike Fail and ExitGame, this leaves IsStart true and does not stop the spawning
        // coroutine.
        Singleton<DataManager>.Instance.ChangeLevel();
        PlayView.Instance.ShowSuccess();
    }

    // 主角死亡
    public void Fail()
    {
        IsStart = false;
        StopCreateEnemy();
        AudioManager.Instance.PlayAudio(AudioPlayType.PlayerBeHitDead);
        CameraShake.DoShake();
        PlayView.Instance.ShowFail();
    }

    public void ShowBossBox(Vector3 pos)
    {
        BoxBossContrl.Show(pos);
    }

    // 退出到开始界面
    public void ExitGame()
    {
        IsStart = false;
        StopCreateEnemy();
        // Enemies and weapons are cleared before switching to the start scene.
        Singleton<EnemyManager>.Instance.Reset();
        Singleton<WeaponManager>.Instance.Reset();
        ShowOrHideGuideObj(false);
        Singleton<SceneMgr>.Instance.SwitchToScene(EnumSceneID.START);
    }

    private void Update()
    {
        CameraShake.Shake();
    }
}

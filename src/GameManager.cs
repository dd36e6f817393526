/*
 * Boots the game and tracks analytics around it. Awake sets a 60 fps target and initializes the
 * subsystems in a fixed sequence. Start then opens the start scene and starts the stats service,
 * and Update pumps that service every frame. _startTime measures one play session at a time: it
 * holds the tick count while a session is open and -1 when none is, so pause, resume and quit each
 * log an elapsed time at most once.
 */
using ZALRIZA;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
    public AdjustScreenControl AdjustScreenContrl;
    public GameControl GameContrl;
    public AudioManager AudioMgr;
    public WeaponLevelUpView WeaponLevelUpView;
    public static GameManager Instance { get; private set; }

    void Awake() {
        Instance = this;
        Application.targetFrameRate = 60;
        AdjustScreenContrl.Init();
        DOTween.Init();
        Singleton<DataManager>.Instance.Init();
        Singleton<EquipmentResManager>.Instance.Init();
        AudioMgr.Init();
        GameContrl.Init();
        Singleton<PromptManager>.Instance.Init();
        Singleton<SceneMgr>.Instance.Init(new SceneFactory());
        WeaponLevelUpView.Init();
        // Level is read only after DataManager.Init above. The PlayerPrefs flag keeps the
        // level-one event from firing again on later launches.
        if (Singleton<DataManager>.Instance.Level==1&&PlayerPrefs.GetInt("IsRecordLevelOne",0)==0) {
            StartCoroutine(DelayLogLevel());
        }
    }

    /// <summary>
    /// The flag is written only after the 5 s wait and the log. Quitting sooner leaves it at 0, so
    /// the event is tried again next launch.
    /// </summary>
    IEnumerator DelayLogLevel() {
        yield return new WaitForSeconds(5);
        Singleton<StatsManager>.Instance.LogEvent("Level001");
        PlayerPrefs.SetInt("IsRecordLevelOne", 1);
    }

    private long _startTime = -1;
    /// <summary>
    /// Runs as a coroutine, so game_gamestart goes out 5 s after the scene switch and
    /// StatsManager.Init.
    /// </summary>
    IEnumerator Start() {
        // Ticks are 100 ns each, so the duration later divides by TicksPerSecond for seconds.
        _startTime = System.DateTime.Now.Ticks;
        Singleton<SceneMgr>.Instance.SwitchToScene(EnumSceneID.START);
        Singleton<StatsManager>.Instance.Init();
        yield return new WaitForSeconds(5);
        Singleton<StatsManager>.Instance.LogEvent2("game_gamestart", new Dictionary<string, string>() {
            { "gamestart",Singleton<DataManager>.Instance.Level.ToString() }
        });
    }

    /// <summary>
    /// 程序挂起时
    /// </summary>
    /// <param name="pauseStatus"></param>
    void OnApplicationPause(bool pauseStatus) {
        // On pause, logs the level and closes the open session. Integer division truncates, so
        // pausing 90.7 s after Start logs 90; _startTime then drops to -1, and a quit while still
        // paused logs nothing more.
        if (pauseStatus) {
            Singleton<StatsManager>.Instance.LogEvent2("game_endlevel", new Dictionary<string, string>() {
            { "endlevel",Singleton<DataManager>.Instance.Level.ToString() }
            });

            if (_startTime > 0) {
                long seconds = (System.DateTime.Now.Ticks - _startTime) / System.TimeSpan.TicksPerSecond;
                Singleton<StatsManager>.Instance.LogEvent2("playtime_session", new Dictionary<string, string>() {
                    { "time",seconds.ToString() }
                });
                _startTime = -1;
                Debug.Log("在线时长：" + seconds);
            }

        }
        else {
            // Resuming opens a fresh session from now.
            _startTime = System.DateTime.Now.Ticks;
        }
        Debug.Log("游戏暂停:" + pauseStatus);
    }

    /// <summary>
    /// 程序退出
    /// </summary>
    void OnApplicationQuit() {
        // Guarded like the pause branch, so a session already closed by a pause is not counted
        // twice.
        if (_startTime > 0) {
            long seconds = (System.DateTime.Now.Ticks - _startTime) / System.TimeSpan.TicksPerSecond;
            Singleton<StatsManager>.Instance.LogEvent2("playtime_session", new Dictionary<string, string>() {
                    { "time",seconds.ToString() }
                });
            _startTime = -1;
            Debug.Log("在线时长：" + seconds);
        }
        Debug.Log("游戏退出");
    }

    void Update() {
        Singleton<StatsManager>.Instance.FrameUpdate();
    }


}

/*
 * Thin wrapper over Unity's Social API. Start authenticates the local user, ReportScore posts a
 * value to one of the four leaderboard IDs declared here, and OpenRankList opens the leaderboard
 * screen. Both callbacks only log the outcome, so a failed sign-in or report is neither retried
 * nor shown to the player.
 */
using UnityEngine;

public class GameCenterManager : MonoBehaviour {
    public static GameCenterManager Instance { get; private set; }

    //-----------------------------------Leaderboard ID  add
    public const string EnemyCountDefeat = "com.galrivio.thewarrior.kills"; //杀敌排行榜
    public const string EnemyCountHeatshot = "com.galrivio.thewarrior.headshotkills"; //爆头杀敌排行榜
    public const string Level = "com.galrivio.thewarrior.highlevel"; //过关排行榜
    public const string WeaponTotalLevel = "com.galrivio.thewarrior.totalweaponlevels"; //武器等级总和排行榜

    void Awake() {
        // Awake sets the static Instance, so other code reaches the copy that woke most recently.
        Instance = this;
    }

    void Start () {
        Social.localUser.Authenticate(HandleAuthenticated);
    }

    //认证的回调
    private void HandleAuthenticated(bool success) {
        if (success) {
            Debug.Log("Game Center初始化成功");
        }
        else {
            Debug.Log("Game Center初始化失败");
        }
    }

    /// <summary>
    /// 提交分数
    /// </summary>
    /// <param name="id">id</param>
    /// <param name="value"></param>
    public void ReportScore(string id,int value) {
        // The int is widened to the long score that Social.ReportScore takes; id should be one of
        // the constants above.
        Social.ReportScore(value, id, HandleScoreReported);
    }

    /// <summary>
    /// 打开排行榜界面
    /// </summary>
    public void OpenRankList() {
        Social.ShowLeaderboardUI();
    }

    private void HandleScoreReported(bool success) {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }
}

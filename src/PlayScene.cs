using UnityEngine;
using ZALRIZA;

/// <summary>
/// 游戏主场景
/// </summary>
public class PlayScene : BaseScene
{
    /// <summary>
    /// 场景类型
    /// </summary>
    public override EnumSceneID SceneType
    {
        get { return EnumSceneID.PLAY; }
    }

    /// <summary>
    /// 场景初始化
    /// </summary>
    public override void Init()
    {

    }

    /// <summary>
    /// 进入场景后
    /// </summary>
    public override void Enter()
    {
        // The start view is still shown in play, switched to its in-game mode.
        StartView.Instance.Show();
        StartView.Instance.InOrLeavingGame(true);

        PlayView.Instance.Show();

        // Runs last so both views are up before the game starts.
        GameControl.Instance.StartGame(true);
    }

    /// <summary>
    /// 退出场景前
    /// </summary>
    public override void Exit()
    {

    }
}

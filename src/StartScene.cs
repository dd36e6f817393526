using ZALRIZA;

/// <summary>
/// 游戏开始场景
/// </summary>
public class StartScene : BaseScene
{
    /// <summary>
    /// 场景类型
    /// </summary>
    public override EnumSceneID SceneType
    {
        get { return EnumSceneID.START; }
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
        StartView.Instance.Show();
        // False switches the start view to its out-of-game mode, the reverse of what the play
        // scene sets.
        StartView.Instance.InOrLeavingGame(false);
    }

    /// <summary>
    /// 退出场景前
    /// </summary>
    public override void Exit()
    {

    }
}

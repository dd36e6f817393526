namespace ZALRIZA
{
    /// <summary>
    /// 场景编号
    /// </summary>
    public enum EnumSceneID
    {
        START,
        PLAY
    }
}

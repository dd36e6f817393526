/*
 * Declares how a scene object is built from a scene id.
 */
namespace ZALRIZA
{
    /// <summary>
    /// 场景工厂接口
    /// </summary>
    public interface ISceneFactory
    {
        /// <summary>
        /// Maps an EnumSceneID value, START or PLAY, to a BaseScene.
        /// </summary>
        BaseScene Create(EnumSceneID sceneId);
    }
}

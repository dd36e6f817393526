/*
 * Abstract scene with an id and Init, Enter and Exit hooks, driven by SceneMgr.
 */
namespace ZALRIZA {
    /// <summary>
    /// 基础场景
    /// </summary>
    public abstract class BaseScene
    {
        public abstract EnumSceneID SceneType { get; }
    
        public abstract void Init();
        public abstract void Enter();
        public abstract void Exit();
    }    
}

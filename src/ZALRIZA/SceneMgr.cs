/*
 * Switches between scenes that an ISceneFactory creates on first request and the manager then
 * keeps by id, so each scene's Init runs once. Later switches only call Exit on the outgoing scene
 * and Enter on the incoming one. Init must provide the factory before any id is switched to for
 * the first time.
 */
using System.Collections.Generic;
using ZALRIZA;


namespace ZALRIZA
{
    /// <summary>
    /// 场景管理器
    /// </summary>
    public class SceneMgr : Singleton<SceneMgr>
    {
        //场景列表-用字典存储
        private readonly Dictionary<EnumSceneID, BaseScene> _scenesDic = new Dictionary<EnumSceneID, BaseScene>();
        private BaseScene _currentScene;
        private BaseScene _lastScent;
        private ISceneFactory _sceneFactory;

        public void Init(ISceneFactory sceneFactory)
        {
            _sceneFactory = sceneFactory;
        }

        public void SwitchToScene(EnumSceneID sceneId)
        {
            if (_currentScene == null)
            {
                //第一次场景是空的，只出现下一个场景 
            }
            else
            {
                _currentScene.Exit();
            }

            _lastScent = _currentScene;
            // Switching to the scene already current calls Exit and then Enter on the same object;
            // _lastScent is null after the first switch.
            if (!_scenesDic.TryGetValue(sceneId, out _currentScene))
            {
                //此场景还未创建
                _currentScene = _sceneFactory.Create(sceneId);
                _currentScene.Init();
                _scenesDic.Add(sceneId, _currentScene);
            }

            _currentScene.Enter();
        }
    }
}

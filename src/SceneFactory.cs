/*
 * Maps a scene id to a new scene object, creating a fresh instance on each call.
 */
using System;
using ZALRIZA;

/// <summary>
/// 场景工厂
/// </summary>
public class SceneFactory : ISceneFactory
{
    /// <summary>
    /// 创建场景
    /// </summary>
    /// <param name="sceneId">场景编号</param>
    /// <returns>场景对象</returns>
    public BaseScene Create(EnumSceneID sceneId)
    {
        switch (sceneId)
        {
            case EnumSceneID.START:
                {
                    return new StartScene();
                }
            case EnumSceneID.PLAY:
                {
                    return new PlayScene();
                }
            default:
                {
                    // Any id other than START or PLAY throws, naming the id in the message.
                    throw new Exception(sceneId + "不存在的场景");
                }
        }
    }
}

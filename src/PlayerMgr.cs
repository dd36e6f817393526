/*
 * Owns the single player object. Init stores the parent and the menu and game positions, loads the
 * Player prefab from Resources and takes its x scale as the normal size, so it must run before the
 * other calls. CreatePlayer destroys the old player and places the new one according to _isInGame.
 * EnterOrExitGame sets that flag while tweening the player between the two positions.
 */
using DG.Tweening;
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 主角管理：创建主角，进出游戏时移动和缩放主角
/// </summary>
public class PlayerMgr : Singleton<PlayerMgr>
{
    private GameObject _prefabPlayer;
    private Transform _parentTrans;
    private Vector3 _menuPos;
    private Vector3 _gamePos;
    private float _scale;
    private bool _isInGame;

    public PlayerControl PlayerContrl { get; private set; }

    public void Init(Transform parentTrans, Vector3 menuPos, Vector3 gamePos)
    {
        _parentTrans = parentTrans;
        _menuPos = menuPos;
        _gamePos = gamePos;
        _prefabPlayer = Resources.Load<GameObject>("Player");
        // Only x is read, and ScalePlayer applies it to all three axes.
        _scale = _prefabPlayer.transform.localScale.x;
    }

    /// <summary>
    /// Replaces the player with a new one at its current place, equipped with the saved pieces.
    /// </summary>
    public void CreatePlayer()
    {
        if (PlayerContrl)
        {
            Object.Destroy(PlayerContrl.gameObject);
        }

        var go = Object.Instantiate(_prefabPlayer, _parentTrans);
        go.name = "Player";
        go.transform.localPosition = _isInGame ? _gamePos : _menuPos;
        PlayerContrl = go.GetComponent<PlayerControl>();
        var data = Singleton<DataManager>.Instance;
        PlayerContrl.SetEquipment(data.WeaponId, data.HelmetId, data.ShieldId);
    }

    // 0.5 s, the same as the start view's tweens
    public void EnterOrExitGame(bool isEnter)
    {
        _isInGame = isEnter;
        PlayerContrl.transform.DOLocalMove(isEnter ? _gamePos : _menuPos, 0.5f);
    }

    // 装备界面盖住主角时缩小，关闭时恢复
    public void ScalePlayer(bool isNormal)
    {
        // Shrinks to 0.6 of the normal scale; for example, a prefab scale of 2 tweens down to 1.2.
        PlayerContrl.transform.DOScale(isNormal ? _scale : _scale * 0.6f, 0.5f);
    }
}

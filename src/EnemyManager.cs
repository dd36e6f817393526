/*
 * Spawns and tracks one level's enemies. Init loads prefabs and builds five spawn columns.
 * StartGame is a coroutine that spawns the remaining enemies one by one, limiting how many are
 * alive at once. Dead removes an enemy and updates progress. Once spawning has ended and none
 * remain, Dead wins the level, spawns the boss or shows the boss chest. _recordXIndexList marks
 * the columns in use so new spawns prefer free ones; dead or teleporting enemies release their
 * column.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 敌人管理
/// </summary>
public class EnemyManager : Singleton<EnemyManager>
{
    GameObject _prefabCasterRoleObj;
    GameObject _prefabFireballObj;
    GameObject _prefabArcherObj;
    GameObject _prefabSwordmanObj;
    Transform _parentTrans;

    /// <summary>
    /// Becomes true only when the spawn loop completes or the boss is spawned directly. Dead checks
    /// it so that an empty list mid-spawn doesn't end the level.
    /// </summary>
    bool _isCreateEnd = false;

    public List<RoleBase> RoleList
    {
        get { return _roleList; }
    }
    readonly List<RoleBase> _roleList = new List<RoleBase>();

    public List<RoleBase> RoleDestroyList
    {
        get { return _roleDestroyList; }
    }
    /// <summary>
    /// Dead enemies stay here while their delayed Destroy is pending, so Reset can remove them
    /// sooner.
    /// </summary>
    readonly List<RoleBase> _roleDestroyList = new List<RoleBase>();

    /// <summary>
    /// 进度 0~1
    /// </summary>
    public float Progress
    {
        // Fraction of the level's enemies killed; for example, 3 of 12 gives 0.25.
        get { return (float)_curDeadEnemy / _totalEnemy; }
    }

    int _totalEnemy;
    int _curDeadEnemy;

    // 横x 竖y
    readonly Vector4 _minMaxPos = new Vector4(-102f, 263f, -218f, 722f);
    /// <summary>
    /// Five candidate spawn x values, filled by Init from the horizontal range.
    /// </summary>
    readonly int[] _posXArray = new int[5];
    readonly List<int> _recordXIndexList = new List<int>(); // 对应_posXArray 记录坐标(为了大概随机出不同的x)
    /// <summary>
    /// Init adds half the screen width and subtracts half the height, so one Init call is expected.
    /// </summary>
    Vector3 _swordmanStartPos = new Vector3(1092f, -270f);
    public Vector2 SwordmanFinalPos = new Vector2(-580f, -580f);

    /// <summary>
    /// Must run before StartGame, which instantiates the prefabs loaded here under trans.
    /// </summary>
    public void Init(Transform trans)
    {
        _parentTrans = trans;

        _prefabCasterRoleObj = Resources.Load<GameObject>("Enemy/Caster");
        _prefabFireballObj = Resources.Load<GameObject>("Enemy/Fireball");
        _prefabArcherObj = Resources.Load<GameObject>("Enemy/Archer");
        _prefabSwordmanObj = Resources.Load<GameObject>("Enemy/Swordman");

        _swordmanStartPos.x += AdjustScreenControl.Instance.OffsetWidthHalf;
        _swordmanStartPos.y -= AdjustScreenControl.Instance.OffsetHeightHalf;

        SwordmanFinalPos.x -= AdjustScreenControl.Instance.OffsetWidthHalf;
        SwordmanFinalPos.y -= AdjustScreenControl.Instance.OffsetHeightHalf;

        // x 5个值
        int offsetX = (int)((_minMaxPos.w - _minMaxPos.z) / 5f);
        // Columns step by a fifth of the width from the left edge: (722 + 218) / 5 = 188, giving x
        // = -218, -30, 158, 346 and 534.
        for (int i = 0; i < 5; i++)
        {
            _posXArray[i] = (int)_minMaxPos.z + offsetX * i;
        }
    }

    public IEnumerator StartGame(bool isReset)
    {
        // Destroys every live and dying enemy and clears the column records so each start begins
        // empty.
        Reset();
        _isCreateEnd = false;
        var scale = new Vector3(0.35f, 0.35f, 0.35f);
        _totalEnemy = DataManager.Instance.TotalEnemyCountByLevel;

        // Without isReset the kill count is kept, so only enemies not yet killed are spawned. If
        // all were killed, the boss is spawned directly.
        if (isReset)
        {
            _curDeadEnemy = 0;
        }

        if (_curDeadEnemy < _totalEnemy)
        {
            for (int i = _curDeadEnemy; i < _totalEnemy; i++)
            {
                EnemyType type;
                var role = CreateEnemy(i, out type);
                role.transform.localPosition = GenerateEnemyPos(type);
                role.transform.localScale = scale;
                var roleBase = role.GetComponent<RoleBase>();
                _roleList.Add(roleBase);

                // 苹果
                bool isShowApple = !PlayerMgr.Instance.PlayerContrl.IsFullHp && Random.Range(0, 100) <= 30;
                // An apple appears only when the player is hurt and Random.Range(0,100) <= 30,
                // which is 31 of the 100 possible values. Its anchor is one of two points, chosen
                // with equal odds.
                roleBase.AppleObj.SetActive(isShowApple);
                if (isShowApple)
                {
                    roleBase.AppleObj.transform.parent = Random.Range(0, 100) >= 50 ? roleBase.ApplePosTrans2 : roleBase.ApplePosTrans1;
                    roleBase.AppleObj.transform.localPosition = Vector3.zero;
                    roleBase.AppleObj.transform.localEulerAngles = Vector3.zero;
                    roleBase.AppleObj.GetComponent<Rigidbody2D>().bodyType = (type == EnemyType.Swordman || type == EnemyType.SwordmanShield) ?
                        RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
                }

                // Holds spawning after the first enemy until it dies, and later while four or more
                // enemies are alive.
                while ((i == 0 && _roleList.Count > 0) || _roleList.Count >= 4)
                {
                    yield return null;
                }

                // The wait before the next spawn shrinks from 4 s by 0.4 s per enemy, floored at
                // 2.5 s. Enemy 2 waits 3.2 s, and every enemy from 4 on waits 2.5 s. There is no
                // wait after the last enemy.
                if (i < _totalEnemy - 1)
                {
                    float delay = 4f - i * 0.4f;
                    delay = delay < 2.5f ? 2.5f : delay;
                    yield return new WaitForSeconds(delay);
                }
                while (GameControl.Instance.IsPause)
                {
                    yield return null;
                }
                // Stops spawning if the game has stopped meanwhile; _isCreateEnd then stays false.
                if (!GameControl.Instance.IsStart)
                {
                    yield break;
                }
            }
        }
        else
        {
            EnterBossStatus();
        }

        _isCreateEnd = true;
    }

    GameObject CreateEnemy(int index, out EnemyType type)
    {
        // Maps the level's type for this spawn index to one of four prefabs, adding helmet or
        // shield variants. Any type outside the Caster, Fireball and Swordman groups gets the
        // archer prefab.
        type = DataManager.Instance.GetEnemyCreateType(index);

        GameObject go;
        if (type == EnemyType.Caster || type == EnemyType.CasterHelmet || type == EnemyType.CasterShield || type == EnemyType.CasterHelmetShield)
        {
            go = GameObject.Instantiate(_prefabCasterRoleObj, _parentTrans);
            if (type == EnemyType.CasterHelmet)
            {
                go.GetComponent<EnemyEquipmentControl>().AddHelmet();
            }
            else if (type == EnemyType.CasterShield)
            {
                go.GetComponent<EnemyEquipmentControl>().AddShield();
            }
            else if (type == EnemyType.CasterHelmetShield)
            {
                go.GetComponent<EnemyEquipmentControl>().AddHelmet();
                go.GetComponent<EnemyEquipmentControl>().AddShield();
            }
        }
        else if (type == EnemyType.Fireball || type == EnemyType.FireballFlicker)
        {
            go = GameObject.Instantiate(_prefabFireballObj, _parentTrans);
            if (type == EnemyType.Fireball)
            {
                // Plain fireball enemies have their FlickerArea child disabled; FireballFlicker
                // keeps it.
                go.transform.Find("FlickerArea").gameObject.SetActive(false);
            }
        }
        else if (type == EnemyType.Swordman || type == EnemyType.SwordmanShield)
        {
            go = GameObject.Instantiate(_prefabSwordmanObj, _parentTrans);
            if (type == EnemyType.SwordmanShield)
            {
                go.GetComponent<EnemyEquipmentControl>().AddShield();
            }
        }
        else
        {
            go = GameObject.Instantiate(_prefabArcherObj, _parentTrans);
            if (type == EnemyType.ArcherHelmet)
            {
                go.GetComponent<EnemyEquipmentControl>().AddHelmet();
            }
        }

        return go;
    }

    Vector3 GenerateEnemyPos(EnemyType type)
    {
        // While the attack guide is shown, the enemy spawns at a fixed point and records no
        // column.
        if (GameControl.Instance.IsShowGuideAttack())
        {
            return new Vector3(600f, 130);
        }

        // Swordmen always use the screen-adjusted start point and take no column.
        switch (type)
        {
            case EnemyType.Swordman:
            case EnemyType.SwordmanShield:
                return _swordmanStartPos;
        }

        // Tries up to 100 random columns for one that isn't recorded. If all five are taken, it
        // uses the last draw anyway.
        int index = 0;
        int whileCount = 0;
        while (true)
        {
            whileCount++;
            if (whileCount > 100)
            {
                Debug.Log("超了，完全随机");
                break;
            }
            // 随机取一个值 看记录里面有没有有 没有就跳出
            index = Random.Range(0, 5);
            if (!_recordXIndexList.Contains(index))
            {
                break;
            }
        }

        var pos = Vector3.zero;
        pos.x = _posXArray[index];
        // The x and y of _minMaxPos bound the vertical position, and z and w bound the horizontal
        // one.
        pos.y = Random.Range(_minMaxPos.x, _minMaxPos.y);

        // The column is recorded even when it was already in use, so the list can hold duplicates;
        // each release removes one entry.
        _recordXIndexList.Add(index);

        return pos;
    }

    /// <summary>
    /// 获取闪烁 怪物生成坐标
    /// </summary>
    public Vector3 GetFlickerEnemyPos(float x)
    {
        // Frees the column the teleporting enemy stood on, then draws a fresh position, which
        // records a new column.
        JudgeDeadXIndex(x);
        return GenerateEnemyPos(EnemyType.Fireball);
    }

    public void Reset()
    {
        for (int i = 0, iMax = _roleList.Count; i < iMax; i++)
        {
            GameObject.Destroy(_roleList[i].gameObject);
        }
        _roleList.Clear();
        for (int i = 0, iMax = _roleDestroyList.Count; i < iMax; i++)
        {
            if (_roleDestroyList[i] && _roleDestroyList[i].gameObject)
            {
                GameObject.Destroy(_roleDestroyList[i].gameObject);
            }
        }
        _roleDestroyList.Clear();
        _recordXIndexList.Clear();
    }

    public void Dead(RoleBase role)
    {
        // Ignored when the game isn't running or the role isn't tracked, so repeated calls for one
        // role count once.
        if (!GameControl.Instance.IsStart)
        {
            return;
        }
        if (!_roleList.Contains(role))
        {
            return;
        }

        bool isBoss = role.IsBoss;
        Vector3 pos = role.transform.position;
        _roleList.Remove(role);
        var localPos = role.transform.localPosition;
        // 剩X    获取记录使用剩余X随机机会增加
        if (localPos.y >= _minMaxPos.x)
        {
            // The column is released only when the enemy is still at or above the spawn band's
            // lower y of -102.
            JudgeDeadXIndex(role.transform.localPosition.x);
        }
        // The floor object goes after 1 s and the body after 8 s. Until then the role stays in
        // _roleDestroyList so Reset can remove it earlier.
        GameObject.Destroy(role.FloorObj, 1);
        GameObject.Destroy(role.gameObject, 8);
        _roleDestroyList.Add(role);

        //进度
        _curDeadEnemy++;
        StartView.Instance.RefreshLevelProgress(Progress);

        // 死亡
        AudioManager.Instance.PlayAudio(AudioPlayType.EnemyBeHitDead);

        // 全灭
        if (_isCreateEnd && _roleList.Count == 0)
        {
            // Levels 0 and 1 end when the enemies are cleared. Later levels show the chest where
            // the boss died, or spawn the boss once the normal enemies are gone. The boss joins
            // _roleList, so its own death comes back through this check.
            if (DataManager.Instance.Level < 2)
            {
                Debug.Log("过关了..");
                GameControl.Instance.Success();
            }
            else if (isBoss)
            {
                Debug.Log("BOSS挂了..");
                GameControl.Instance.ShowBossBox(pos);
            }
            else
            {
                Debug.Log("进入BOSS..");
                EnterBossStatus();
            }
        }

        // 第一个怪物
        if (GameControl.Instance.IsShowGuideAttack())
        {
            // Stores the GuideAttack flag and hides the guide once the first guided kill happens.
            PlayerPrefs.SetInt("GuideAttack", 1);
            GameControl.Instance.ShowOrHideGuideObj(false);
        }
    }

    /// <summary>
    /// 根据x判断是消除对应的_posXArray数据
    /// </summary>
    private void JudgeDeadXIndex(float x)
    {
        // Matches x to a column within 1 unit. It stays -1 when none matches, which never appears
        // in the list, so nothing is removed.
        int xIndex = -1;

        for (int i = 0, iMax = _posXArray.Length; i < iMax; i++)
        {
            if (Mathf.Abs(x - _posXArray[i]) < 1)
            {
                xIndex = i;
                break;
            }
        }
        if (_recordXIndexList.Contains(xIndex))
        {
            // 清除对应x
            _recordXIndexList.Remove(xIndex);
        }
    }

    private void EnterBossStatus()
    {
        var list = Singleton<BossDataManager>.Instance.ConfigDataList;
        // Level 2 takes the first boss config and level 3 the second, cycling through the list.
        var index = (Singleton<DataManager>.Instance.Level - 2) % list.Count;
        var configData = list[index];
        GameObject prefab = Resources.Load<GameObject>("Boss/" + configData.Id);
        // Falls back to Boss/1 when the config's prefab can't be loaded.
        if (!prefab)
        {
            prefab = Resources.Load<GameObject>("Boss/1");
        }
        var go = GameObject.Instantiate(prefab, _parentTrans);
        go.name = "boss";

        // Placed by the config's Type like a normal enemy, so the boss takes a column or the
        // swordman start point.
        go.transform.localPosition = GenerateEnemyPos((EnemyType)configData.Type);
        go.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        var roleBase = go.GetComponent<RoleBase>();
        roleBase.SetHp(configData.Hp);
        roleBase.IsBoss = true;
        _roleList.Add(roleBase);
        // Boss HP comes from the config, and the boss never carries an apple.
        roleBase.AppleObj.SetActive(false);
        StartView.Instance.EnterBossStatus(configData.Name);

        Singleton<WeaponManager>.Instance.ClearHitBossWeaponList();
    }
}

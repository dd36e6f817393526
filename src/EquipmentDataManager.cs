/*
 * Loads weapon, helmet and shield tables from comma-separated text resources, then restores each
 * kind's save from PlayerPrefs JSON or builds a default one, and keeps new-item tag lists as
 * comma-joined integers. Init must run first and in its set order, because the default saves and
 * tag lists are sized from the loaded tables. Lookups by id treat the id as list position plus
 * one, and a save Count of -1 means the item is not owned. Weapon unlocks and level-ups raise a
 * running total level that is reported to GameCenterManager, and every change to saves or tags is
 * written back to PlayerPrefs at once.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using ZALRIZA;
using Random = UnityEngine.Random;

public class EquipmentDataManager : Singleton<EquipmentDataManager>
{
    #region 属性

    /// <summary>
    /// Each save list follows config order, so entry id - 1 belongs to item id; the saves stay null
    /// until Init has run.
    /// </summary>
    public WeaponSaveData WeaponSaveData { get; private set; }
    public ShieldSaveData ShieldSaveData { get; private set; }

    public HelmetSaveData HelmetSaveData { get; private set; }

    /// <summary>
    /// Set from the number of parsed config rows when the helmet and shield tables load.
    /// </summary>
    public int TotalHelmetCount { get; private set; }
    public int TotalShieldCount { get; private set; }

    /// <summary>
    /// 武器等级上限
    /// </summary>
    public const int WeaponLevelUpMax = 5;

    /// <summary>
    /// Sum of the levels of owned weapons: an unlock adds 1 for the new level 1 weapon and each
    /// level-up adds 1. It is rebuilt by InitWeaponData rather than saved.
    /// </summary>
    private int _totalWeaponLevel = 0;

    /// <summary>
    /// 武器升级需要的金币
    /// </summary>
    public static List<int> WeaponLevelUpNeedGold { get; } = new List<int> {50, 100, 200, 300};

    #endregion

    #region 数据

    private List<WeaponConfigData> _weaponConfigDataList = new List<WeaponConfigData>(); //武器配置信息
    /// <summary>
    /// Sum of all weapon weights, used as the exclusive upper bound of each box roll.
    /// </summary>
    private int _totalWeaponWeight = 0; //武器掉落总权重
    private List<HelmetConfigData> _helmetConfigDataList = new List<HelmetConfigData>(); //头盔配置信息
    private List<ShieldConfigData> _shieldConfigDataList = new List<ShieldConfigData>(); //盾牌配置信息
    /// <summary>
    /// A weapon tag of 1 means the weapon is still shown as new; helmet tags are read by the
    /// helmet-specific rules below.
    /// </summary>
    private List<int> _newWeaponTagList = new List<int>(); //新武器提示列表
    private List<int> _newHelmetTagList = new List<int>(); //新头盔提示列表

    /// <summary>
    /// Indexed by Rare - 1, so the four entries cover rarity 1 to 4.
    /// </summary>
    private readonly Color[] _weaponColorArray = {
        Color.white, new Color(170 / 255f, 1, 39 / 255f), new Color(74 / 255f, 39 / 255f, 1), new Color(1, 146 / 255f, 39 / 255f)
    }; //武器颜色品质

    #endregion

    #region 方法

    /// <summary>
    /// 武器升级金币是否足够
    /// </summary>
    /// <param name="level">武器当前等级</param>
    /// <returns></returns>
    public bool IsWeaponLevelUpGoldEnough(int level)
    {
        // The gold table is indexed by level minus one: a level 1 weapon needs 50 gold and a level
        // 4 weapon 300. Level 5 has no entry, which is why IsCanLevelUp tests the level cap before
        // calling this.
        return DataManager.Instance.Gold >= WeaponLevelUpNeedGold[level - 1];
    }

    /// <summary>
    /// 是否显示可升级提示
    /// </summary>
    /// <returns></returns>
    public bool IsShowCanLevelUpTag()
    {
        // True as soon as any weapon passes IsCanLevelUp, which needs the level cap, copies and
        // gold all satisfied.
        var list = WeaponSaveData.DataList;
        for (var i = 0; i < list.Count; i++)
        {
            if (list[i].IsCanLevelUp)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 是否显示新解锁提示
    /// </summary>
    public bool IsShowNewTag()
    {
        // Weapons are checked first; the helmet check only runs when no weapon is marked new.
        if (IsShowNewTagWeapon())
        {
            return true;
        }

        if (IsShowNewTagHelmet())
        {
            return true;
        }

        return false;
    }

    public bool IsShowNewTagWeapon()
    {
        // Any entry equal to 1 is enough.
        for (var i = 0; i < _newWeaponTagList.Count; i++)
        {
            if (_newWeaponTagList[i] == 1)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsShowNewTagHelmet()
    {
        // The tag list and the helmet config list are walked by the same index, so both must
        // follow the same id order.
        for (var i = 0; i < _newHelmetTagList.Count; i++)
        {
            // Helmet 4 shows as new only while its tag is 1, which HelmetAddCount sets when it is
            // first obtained.
            if (_helmetConfigDataList[i].Id == 4)
            {
                if (_newHelmetTagList[i] == 1)
                {
                    return true;
                }
            }
            else
            {
                // Other helmets show as new while their tag is still 0 and the player's counter
                // has reached the unlock amount.
                if (_newHelmetTagList[i] == 0)
                {
                    // Condition type 2 compares the headshot counter; every other type compares
                    // the defeat counter, e.g. a ConditionCount of 50 is met at 50 defeats.
                    if (_helmetConfigDataList[i].ConditionType == 2)
                    {
                        if (DataManager.Instance.EnemyCountHeatshot >= _helmetConfigDataList[i].ConditionCount)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (DataManager.Instance.EnemyCountDefeat >= _helmetConfigDataList[i].ConditionCount)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    public bool IsShowNewTagWeapon(int id)
    {
        // Same id - 1 indexing as the tag list built in LoadNewTag.
        return _newWeaponTagList[id - 1] == 1;
    }

    public bool IsShowNewTagHelmet(int id)
    {
        // Applies the same helmet rules as the list-wide check, to one helmet only.
        var index = id - 1;
        if (id == 4)
        {
            if (_newHelmetTagList[index] == 1)
            {
                return true;
            }
        }
        else
        {
            if (_newHelmetTagList[index] == 0)
            {
                if (_helmetConfigDataList[index].ConditionType == 2)
                {
                    if (DataManager.Instance.EnemyCountHeatshot >= _helmetConfigDataList[index].ConditionCount)
                    {
                        return true;
                    }
                }
                else
                {
                    if (DataManager.Instance.EnemyCountDefeat >= _helmetConfigDataList[index].ConditionCount)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public void ChangeWeaponTag(int id, int tag)
    {
        _newWeaponTagList[id - 1] = tag;
        // The whole list is rewritten each time, e.g. tags 1, 0, 0 are stored as "1,0,0".
        PlayerPrefs.SetString("NewWeaponTag", string.Join(",", _newWeaponTagList));
    }

    public void ChangeHelmetTag(int id, int tag)
    {
        _newHelmetTagList[id - 1] = tag;
        PlayerPrefs.SetString("NewHelmetTag", string.Join(",", _newHelmetTagList));
    }

    #region 加载新提示

    private void LoadNewTag()
    {
        // Shared loader for both tag lists: it parses the stored comma-joined string, or on first
        // run fills count zeros and saves them, e.g. three weapons give "0,0,0".
        System.Action<string, List<int>, int> action = (tag, list, count) =>
        {
            var nt = PlayerPrefs.GetString(tag, string.Empty);
            if (string.IsNullOrEmpty(nt))
            {
                for (var i = 0; i < count; i++)
                {
                    list.Add(0);
                }

                PlayerPrefs.SetString(tag, string.Join(",", list));
            }
            else
            {
                // A stored string is used as it is, so the list length comes from what was saved,
                // not from the config count.
                var tagSplit = nt.Split(',');
                for (var i = 0; i < tagSplit.Length; i++)
                {
                    list.Add(int.Parse(tagSplit[i]));
                }
            }
        };

        // Needs the config lists loaded, since their counts size the default tag lists.
        action.Invoke("NewWeaponTag", _newWeaponTagList, _weaponConfigDataList.Count);
        action.Invoke("NewHelmetTag", _newHelmetTagList, _helmetConfigDataList.Count);
    }

    #endregion

    #region 头盔

    /// <summary>
    /// 头盔添加一个数量
    /// </summary>
    /// <param name="id"></param>
    /// <param name="count"></param>
    public void HelmetAddCount(int id, int count)
    {
        // Only helmet 4 gets a new tag here, and only on the call that finds it not yet owned
        // (Count below zero).
        if (id == 4)
        {
            if (HelmetSaveData.DataList[id - 1].Count < 0)
            {
                ChangeHelmetTag(id, 1);
            }
        }

        // Starting from -1, adding 1 gives 0, which counts as owned; the save is persisted right
        // away.
        HelmetSaveData.DataList[id - 1].Count += count;
        PlayerPrefs.SetString("HelmetData", JsonUtility.ToJson(HelmetSaveData));
    }

    #endregion

    #region 盾牌

    /// <summary>
    /// 获取未获得的盾牌ID
    /// </summary>
    /// <returns></returns>
    public List<int> ShieldNotGotIdList
    {
        get
        {
            // Builds a fresh list on each get, holding the ids whose Count is still -1.
            var list = ShieldSaveData.DataList;
            var dataList = new List<int>();
            for (var i = 0; i < list.Count; i++)
            {
                if (list[i].Count < 0)
                {
                    dataList.Add(list[i].Id);
                }
            }

            return dataList;
        }
    }

    /// <summary>
    /// 全部盾牌是否已获得
    /// </summary>
    public bool IsAllShieldGot
    {
        get
        {
            // An empty shield list counts as all obtained.
            var list = ShieldSaveData.DataList;
            for (var i = 0; i < list.Count; i++)
            {
                if (list[i].Count < 0)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// 盾牌添加一个数量
    /// </summary>
    /// <param name="id"></param>
    /// <param name="count"></param>
    public void ShieldAddCount(int id, int count)
    {
        // Adds without any unlock bookkeeping or new tag; the result is saved at once.
        ShieldSaveData.DataList[id - 1].Count += count;
        PlayerPrefs.SetString("ShieldData", JsonUtility.ToJson(ShieldSaveData));
    }

    #endregion

    #region 武器

    /// <summary>
    /// 武器添加一个数量
    /// </summary>
    /// <param name="id"></param>
    /// <param name="count"></param>
    public void WeaponAddCount(int id, int count)
    {
        // An unowned weapon joins at level 1, so the total level grows by one and is reported.
        // This overload sets no new tag.
        if (WeaponSaveData.DataList[id - 1].Count < 0)
        {
            _totalWeaponLevel++;
            GameCenterManager.Instance.ReportScore(GameCenterManager.WeaponTotalLevel, _totalWeaponLevel);
        }

        WeaponSaveData.DataList[id - 1].Count += count;
        PlayerPrefs.SetString("WeaponData", JsonUtility.ToJson(WeaponSaveData));
    }

    /// <summary>
    /// 武器添加一个数量
    /// </summary>
    /// <param name="idList"></param>
    public void WeaponAddCount(List<int> idList)
    {
        // Box rewards are applied here: each unlock also marks the weapon new, and the score is
        // reported at most once for the whole batch.
        var lastTLevel = _totalWeaponLevel;
        for (var i = 0; i < idList.Count; i++)
        {
            var id = idList[i];
            if (WeaponSaveData.DataList[id - 1].Count < 0)
            {
                _totalWeaponLevel++;
                ChangeWeaponTag(id, 1);
            }

            // Each id adds one copy, so duplicates stack: ids 2, 2 on an unowned weapon take Count
            // from -1 to 0 to 1 while the total level rises only once.
            WeaponSaveData.DataList[id - 1].Count++;
        }

        if (_totalWeaponLevel > lastTLevel)
        {
            GameCenterManager.Instance.ReportScore(GameCenterManager.WeaponTotalLevel, _totalWeaponLevel);
        }

        PlayerPrefs.SetString("WeaponData", JsonUtility.ToJson(WeaponSaveData));
    }


    /// <summary>
    /// 武器是否升级成功
    /// </summary>
    /// <returns></returns>
    public bool WeaponLevelUp(int id)
    {
        // Cost doubles per level: a level 2 weapon needs 4 copies and 100 gold, so with 5 copies
        // it ends at level 3 with 1 copy left.
        var data = WeaponSaveData.DataList[id - 1];
        var cost = data.LevelUpNeedCount;
        var needGold = WeaponLevelUpNeedGold[data.Level - 1];
        // On failure the gold display is still refreshed and nothing is spent.
        if (data.Count < cost || DataManager.Instance.Gold < needGold)
        {
            EquipmentView.Instance.RefreshGold();
            return false;
        }

        // The save is written before gold changes, and the total level and its report follow the
        // gold refresh.
        data.Count -= cost;
        data.Level++;
        PlayerPrefs.SetString("WeaponData", JsonUtility.ToJson(WeaponSaveData));

        DataManager.Instance.ChangeGold(-needGold);
        EquipmentView.Instance.RefreshGold();
        _totalWeaponLevel++;
        GameCenterManager.Instance.ReportScore(GameCenterManager.WeaponTotalLevel, _totalWeaponLevel);
        return true;
    }

    #endregion

    /// <summary>
    /// 数据初始化
    /// </summary>
    public void Init()
    {
        // Tables load before saves and tags because the default saves and tag lists are built from
        // them. The loaders append to their lists, so Init is meant to run once.
        LoadWeaponData();
        LoadHelmetData();
        LoadShieldData();
        InitWeaponData();
        InitShieldData();
        InitHelmetData();
        LoadNewTag();
        LoadWeaponFirstUse();
    }

    /// <summary>
    /// 初始化头盔数据
    /// </summary>
    private void InitHelmetData()
    {
        // A stored JSON string is restored as it is; otherwise one entry per config helmet is
        // created with Count -1 (not owned) and saved.
        var hd = PlayerPrefs.GetString("HelmetData", string.Empty);
        if (!string.IsNullOrEmpty(hd))
        {
            HelmetSaveData = JsonUtility.FromJson<HelmetSaveData>(hd);
        }
        else
        {
            HelmetSaveData = new HelmetSaveData();
            var dataList = new List<HelmetData>();
            for (var i = 0; i < _helmetConfigDataList.Count; i++)
            {
                var helmetData = new HelmetData();
                helmetData.Id = _helmetConfigDataList[i].Id;
                helmetData.Count = -1;
                dataList.Add(helmetData);
            }

            HelmetSaveData.DataList = dataList;
            PlayerPrefs.SetString("HelmetData", JsonUtility.ToJson(HelmetSaveData));
        }
    }

    /// <summary>
    /// 初始化盾牌数据
    /// </summary>
    private void InitShieldData()
    {
        // Same pattern as the helmet save, with every shield starting at Count -1.
        var hd = PlayerPrefs.GetString("ShieldData", string.Empty);
        if (!string.IsNullOrEmpty(hd))
        {
            ShieldSaveData = JsonUtility.FromJson<ShieldSaveData>(hd);
        }
        else
        {
            ShieldSaveData = new ShieldSaveData();
            var dataList = new List<ShieldData>();
            for (var i = 0; i < _shieldConfigDataList.Count; i++)
            {
                var shieldData = new ShieldData();
                shieldData.Id = _shieldConfigDataList[i].Id;
                shieldData.Count = -1;
                dataList.Add(shieldData);
            }

            ShieldSaveData.DataList = dataList;
            PlayerPrefs.SetString("ShieldData", JsonUtility.ToJson(ShieldSaveData));
        }
    }

    /// <summary>
    /// 初始化武器数据
    /// </summary>
    private void InitWeaponData()
    {
        var weaponData = PlayerPrefs.GetString("WeaponData", string.Empty);
        if (!string.IsNullOrEmpty(weaponData))
        {
            // The total level is added up from the saved levels of owned weapons only; Count -1
            // entries are skipped.
            WeaponSaveData = JsonUtility.FromJson<WeaponSaveData>(weaponData);
            var list = WeaponSaveData.DataList;
            for (int i = 0, iMax = list.Count; i < iMax; i++)
            {
                if (list[i].Count >= 0)
                {
                    _totalWeaponLevel += list[i].Level;
                }
            }
        }
        else
        {
            WeaponSaveData = new WeaponSaveData();
            var dataList = new List<WeaponData>();
            for (var i = 0; i < _weaponConfigDataList.Count; i++)
            {
                var weaponData1 = new WeaponData();
                weaponData1.Id = _weaponConfigDataList[i].Id;
                weaponData1.Level = 1;
                // Only the first config weapon starts owned, with zero spare copies; all others
                // start at -1.
                weaponData1.Count = i == 0 ? 0 : -1;
                dataList.Add(weaponData1);
            }

            WeaponSaveData.DataList = dataList;
            PlayerPrefs.SetString("WeaponData", JsonUtility.ToJson(WeaponSaveData));
            // Matches the one owned level 1 weapon in the fresh save.
            _totalWeaponLevel = 1;
        }
    }

    #region 武器

    #region 获取武器配置数据

    /// <summary>
    /// 加载武器配置表
    /// </summary>
    private void LoadWeaponData()
    {
        // Each non-comment line needs id, name, attack, weight, five '|'-separated effect chances,
        // rarity and effect, in that order.
        var textAsset = Resources.Load<TextAsset>("Config/weapon");
        var text = textAsset.text;
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("武器数据为空");
            return;
        }

        var datas = text.Split('\n');
        for (var i = 0; i < datas.Length; i++)
        {
            //跳过注释
            if (datas[i].StartsWith("--"))
            {
                // Lines starting with "--" are comments in the table.
                continue;
            }

            // Removes the carriage return left by Windows line endings before the comma split.
            var values = datas[i].Replace("\r", string.Empty).Trim().Split(',');
            // The five entries give the effect chance for levels 1 to 5.
            var effectPro = values[4].Split('|');
            var config = new WeaponConfigData
            {
                Id = int.Parse(values[0]),
                Name = values[1],
                Attack = int.Parse(values[2]),
                Weight = int.Parse(values[3]),
                EffectPro = new[]
                {int.Parse(effectPro[0]), int.Parse(effectPro[1]), int.Parse(effectPro[2]), int.Parse(effectPro[3]), int.Parse(effectPro[4])},
                Rare = int.Parse(values[5]), //1：白色，2：绿色，3：蓝色，4：黄色
                Effect = values[6]
            };
            // Weights add up as rows load, e.g. 10, 30 and 60 give 100.
            _totalWeaponWeight += config.Weight;
            _weaponConfigDataList.Add(config);
        }
    }

    public WeaponConfigData GetWeaponConfigData(int id)
    {
        // Assumes the table lists ids 1, 2, 3 … in order with no gaps.
        return _weaponConfigDataList[id - 1];
    }

    #endregion

    #region 获取武器伤害

    public int GetOneWeaponDamage(int id, int Level = -1)
    {
        var level = Level;
        if (level < 0)
        {
            // A negative Level means using the weapon's saved level.
            level = WeaponSaveData.DataList[id - 1].Level;
        }

        var weaponConfigData = GetWeaponConfigData(id);
        // Attack grows 10% per level above 1 and is truncated: attack 15 at level 2 gives 16.5,
        // returned as 16.
        return (int) (weaponConfigData.Attack * (1 + (level - 1) * 0.1f));
    }

    /// <summary>
    /// 获取某个武器的技能触发概率
    /// </summary>
    /// <param name="id">武器ID</param>
    /// <param name="Level">武器等级，传-1时返回当前等级</param>
    /// <returns></returns>
    public int GetOneWeaponEffectProbability(int id, int Level = -1)
    {
        var level = Level;
        if (level < 0)
        {
            level = WeaponSaveData.DataList[id - 1].Level;
        }

        // The level picks one of the five per-level chances, e.g. level 3 reads EffectPro[2].
        return _weaponConfigDataList[id - 1].EffectPro[level - 1];
    }

    #endregion

    public List<int> GetWeaponOpenBox(int count)
    {
        var idList = new List<int>();
        for (var i = 0; i < count; i++)
        {
            // Each draw is independent, so one box can give the same weapon more than once.
            var randomNum = Random.Range(0, _totalWeaponWeight);
            var indexAll = 0;
            for (var j = 0; j < _weaponConfigDataList.Count; j++)
            {
                var weight = _weaponConfigDataList[j].Weight;

                var indexMax = indexAll + weight;
                // Weights form consecutive ranges: with 10, 30 and 60, a roll of 25 falls in 10 to
                // 39 and picks the second weapon.
                if (randomNum >= indexAll && randomNum < indexMax)
                {
                    idList.Add(_weaponConfigDataList[j].Id);
                    break;
                }

                indexAll = indexMax;
            }
        }

        // The drawn weapons are saved and unlocked before the ids are returned to the caller.
        WeaponAddCount(idList);

        return idList;
    }

    public Color GetWeaponColor(int id)
    {
        var curRare = GetWeaponConfigData(id).Rare;
        // Rarity 1 to 4 maps to white, green, blue and yellow.
        return _weaponColorArray[curRare - 1];
    }

    #endregion

    #region 盾牌

    #region 获取盾牌配置数据

    private void LoadShieldData()
    {
        var textAsset = Resources.Load<TextAsset>("Config/shield");
        var text = textAsset.text;
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("盾牌数据为空");
            return;
        }

        var datas = text.Split('\n');
        for (var i = 0; i < datas.Length; i++)
        {
            //跳过注释
            if (datas[i].StartsWith("--"))
            {
                continue;
            }

            // Each shield line needs id, name, durability and weight.
            var values = datas[i].Replace("\r", string.Empty).Trim().Split(',');
            var config = new ShieldConfigData
            {
                Id = int.Parse(values[0]),
                Name = values[1],
                BraveHits = int.Parse(values[2]),
                Weight = int.Parse(values[3]),
            };
            _shieldConfigDataList.Add(config);
        }

        TotalShieldCount = _shieldConfigDataList.Count;
    }

    public ShieldConfigData GetShieldConfigData(int id)
    {
        return _shieldConfigDataList[id - 1];
    }

    #endregion

    #endregion

    #region 头盔

    #region 获取头盔配置数据

    private void LoadHelmetData()
    {
        var textAsset = Resources.Load<TextAsset>("Config/helmet");
        var text = textAsset.text;
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("头盔数据为空");
            return;
        }

        var datas = text.Split('\n');
        for (var i = 0; i < datas.Length; i++)
        {
            //跳过注释
            if (datas[i].StartsWith("--"))
            {
                continue;
            }

            // Each helmet line needs id, name, condition type, condition count, gold value and the
            // number of hits it blocks.
            var values = datas[i].Replace("\r", string.Empty).Trim().Split(',');
            var config = new HelmetConfigData
            {
                Id = int.Parse(values[0]),
                Name = values[1],
                ConditionType = int.Parse(values[2]),
                ConditionCount = int.Parse(values[3]),
                Gold = int.Parse(values[4]),
                ProtectCount = int.Parse(values[5]),
            };
            _helmetConfigDataList.Add(config);
        }

        TotalHelmetCount = _helmetConfigDataList.Count;
    }

    public HelmetConfigData GetHelmetConfigData(int id)
    {
        return _helmetConfigDataList[id - 1];
    }

    #endregion

    #endregion

    #region 上次使用

    private void LoadWeaponFirstUse()
    {
        for (var i = 0; i < _weaponConfigDataList.Count; i++)
        {
            var id = _weaponConfigDataList[i].Id;
            // Reads a per-weapon int under "WeaponFirstUse" plus the id, defaulting to 0; a
            // repeated config id would make Add throw.
            WeaponFirstUseDic.Add(id, PlayerPrefs.GetInt("WeaponFirstUse" + id, 0));
        }
    }

    public Dictionary<int, int> WeaponFirstUseDic = new Dictionary<int, int>();

    #endregion

    #endregion
}

#region 装备配置数据

/// <summary>
/// 武器配置数据
/// </summary>
public class WeaponConfigData
{
    public int Id; //武器ID
    public string Name; //武器名称
    public int Attack; //武器攻击力
    public int Weight; //权重
    public int[] EffectPro; //武器特殊效果概率(1级到5级)
    public int Rare; //武器稀有度
    public string Effect; //武器效果
}

/// <summary>
/// 头盔配置数据
/// </summary>
public class HelmetConfigData
{
    public int Id; //头盔ID
    public string Name; //头盔名称
    public int ConditionType; //头盔解锁条件（1：击杀数量，2：爆头数量）
    public int ConditionCount; //头盔解锁条件的数量
    public int Gold; //可兑换的金币数量
    public int ProtectCount; //头盔能抵挡的攻击次数
}

/// <summary>
/// 盾牌配置数据
/// </summary>
public class ShieldConfigData
{
    public int Id; //盾牌ID
    public string Name; //盾牌名称
    public int BraveHits; //盾牌的装备耐久度
    public int Weight; //权重
}

#endregion

#region 装备数据

/// <summary>
/// 武器数据
/// </summary>
[System.Serializable]
public class WeaponData
{
    public int Id;
    public int Level;
    /// <summary>
    /// -1 means not owned; from 0 up it is the number of spare copies that can be spent on
    /// levelling.
    /// </summary>
    public int Count;

    #region

    /// <summary>
    /// 2 to the power of the level: 2 copies at level 1, up to 16 at level 4.
    /// </summary>
    public int LevelUpNeedCount => (int) Mathf.Pow(2, Level);

    /// <summary>
    /// The level cap is tested first, so the gold lookup never reaches the missing level 5 entry.
    /// </summary>
    public bool IsCanLevelUp => Level < EquipmentDataManager.WeaponLevelUpMax &&
                                Count >= LevelUpNeedCount &&
                                EquipmentDataManager.Instance.IsWeaponLevelUpGoldEnough(Level);

    public bool IsMaxLevel => Level >= EquipmentDataManager.WeaponLevelUpMax;

    #endregion
}

/// <summary>
/// 武器存档数据
/// </summary>
[System.Serializable]
public class WeaponSaveData
{
    /// <summary>
    /// Serialized by JsonUtility, so the public fields make up the saved JSON.
    /// </summary>
    public List<WeaponData> DataList;
}

/// <summary>
/// 盾牌数据
/// </summary>
[System.Serializable]
public class ShieldData
{
    public int Id;
    public int Count;
}

/// <summary>
/// 盾牌数据存档
/// </summary>
[System.Serializable]
public class ShieldSaveData
{
    public List<ShieldData> DataList;
}

/// <summary>
/// 头盔数据
/// </summary>
[System.Serializable]
public class HelmetData
{
    public int Id;
    public int Count;
}

/// <summary>
/// 头盔数据存档
/// </summary>
[System.Serializable]
public class HelmetSaveData
{
    public List<HelmetData> DataList;
}

#endregion

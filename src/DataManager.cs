/*
 * Holds the player's saved progress: level, gold, best score, equipped item ids and enemy kill
 * counts. Init loads all of it from PlayerPrefs, and each change method writes its value back
 * straight away. Init first initialises the equipment, boss and shop data managers, so it must run
 * before they are used. Change methods also refresh StartView, EquipmentView and the player
 * controller. The score, gold, hit-rate and enemy-spawn rules all scale with Level or a count.
 * CurScore is never saved and starts at 0 every session.
 */
using UnityEngine;
using ZALRIZA;

public class DataManager : Singleton<DataManager>
{
    #region 属性

    public int Level { get; private set; }

    public int Gold { get; private set; }

    public int MaxScore { get; private set; }

    public int CurScore { get; private set; }

    public int WeaponId { get; private set; }

    public int ShieldId { get; private set; }

    public int HelmetId { get; private set; }

    public int EnemyCountDefeat { get; private set; }

    public int EnemyCountHeatshot { get; private set; }

    public int TotalEnemyCountByLevel
    {
        // Worked example: Level 1 gives 2 + 1 = 3; Level 10 gives 2 + 6.31 ≈ 8.31, which truncates
        // to 8.
        get { return (int)(2f + Mathf.Pow(Level, 0.8f)); }
    }
    #endregion
    public void Init()
    {
        EquipmentDataManager.Instance.Init();
        BossDataManager.Instance.Init();
        ShopDataManager.Instance.Init();
        // Defaults for a first run: level 1, weapon id 1, and no shield or helmet (id 0).
        Level = PlayerPrefs.GetInt("Level", 1);
        Gold = PlayerPrefs.GetInt("Gold", 0);
        MaxScore = PlayerPrefs.GetInt("MaxScore", 0);
        WeaponId = PlayerPrefs.GetInt("EquipedWeaponId", 1);
        ShieldId = PlayerPrefs.GetInt("EquipedShieldId", 0);
        HelmetId = PlayerPrefs.GetInt("EquipedHelmetId", 0);
        EnemyCountDefeat = PlayerPrefs.GetInt("EnemyCountDefeat", 0);
        EnemyCountHeatshot = PlayerPrefs.GetInt("EnemyCountHeatshot", 0);
    }

    #region 数据改变


    public void AddEnemyCountDefeat()
    {
        EnemyCountDefeat += 1;
        PlayerPrefs.SetInt("EnemyCountDefeat", EnemyCountDefeat);
    }
    public void AddEnemyCountHeatshot()
    {
        EnemyCountHeatshot += 1;
        PlayerPrefs.SetInt("EnemyCountHeatshot", EnemyCountHeatshot);
        // A headshot also counts as a defeat, so EnemyCountDefeat includes EnemyCountHeatshot.
        AddEnemyCountDefeat();
    }
    public void ChangeHelmet(int id)
    {
        HelmetId = id;
        PlayerPrefs.SetInt("EquipedHelmetId", HelmetId);
        EquipmentView.Instance.RefreshHelmetView();
        PlayerMgr.Instance.PlayerContrl.SetHelmet(HelmetId);
    }

    public void ChangeShield(int id)
    {
        ShieldId = id;
        PlayerPrefs.SetInt("EquipedShieldId", ShieldId);
        EquipmentView.Instance.RefreshShieldView();
        PlayerMgr.Instance.PlayerContrl.SetShield(ShieldId);
    }

    public void ChangeWeapon(int id)
    {
        WeaponId = id;
        PlayerPrefs.SetInt("EquipedWeaponId", WeaponId);
        EquipmentView.Instance.RefreshWeaponView();
        PlayerMgr.Instance.PlayerContrl.SetWeapon(WeaponId);
    }

    public void ChangeLevel()
    {
        Level += 1;
        PlayerPrefs.SetInt("Level", Level);
        // Level is saved first, then reported as a Game Center score and logged as a zero-padded
        // event such as "Level007".
        GameCenterManager.Instance.ReportScore(GameCenterManager.Level, Level);
        StatsManager.Instance.LogEvent("Level" + Level.ToString("000"));
    }

    public void ChangeGold(int gold)
    {
        int tempPreGold = Gold;
        Gold += gold;
        // Gold never goes below zero. The view still gets the requested delta: with Gold 3,
        // ChangeGold(-5) stores 0 but passes (3, -5).
        Gold = Gold >= 0 ? Gold : 0;
        PlayerPrefs.SetInt("Gold", Gold);

        StartView.Instance.RefreshGold(tempPreGold, gold);
    }

    /// <summary>
    /// 改变总分并判断是否最大值
    /// </summary>
    /// <param name="score"></param>
    public void ChangeCurScore(int score)
    {
        int preScore = CurScore;
        CurScore += score;
        CurScore = CurScore >= 0 ? CurScore : 0;
        // Only a new best is written to PlayerPrefs; the running CurScore is not.
        if (CurScore > MaxScore)
        {
            MaxScore = CurScore;
            PlayerPrefs.SetInt("MaxScore", MaxScore);
        }
        StartView.Instance.RefreshCurScore(preScore, score);
    }

    public int HitAddScore(int type)
    {
        // Type 3 scores four times Level, type 2 twice, and any other type once; at Level 5 a
        // type-3 hit scores 20.
        int score = Level * (type == 3 ? 4 : (type == 2 ? 2 : 1));
        ChangeCurScore(score);
        return score;
    }

    public void HitDeadAddGold(int type)
    {
        // Type 3 gives 10 gold and any other type gives 1; a gold helmet doubles this, so 10
        // becomes 20.
        int gold = type == 3 ? 10 : 1;
        if (PlayerMgr.Instance.PlayerContrl.IsGoldHelmet)
        {
            gold = gold*2;
        }
        ChangeGold(gold);
    }
    #endregion

    #region 命中
    public float GetHitRate(EnemyType enemyType)
    {
        // Grows 0.4 per level from 10 and is capped at 30 from Level 50 on; Level 10 gives 14.
        var hitRate = 10 + Level * 0.4f;
        hitRate = hitRate > 30 ? 30 : hitRate;
        return hitRate;
    }
    
    public float AttackHitRateAdd(EnemyType enemyType, ref float hitRate)
    {
        var hitAdd = 5f;
        // Changes the caller's variable through ref and returns the same value. It adds 5 each
        // call and is capped at 60.
        hitRate += hitAdd;
        hitRate = (hitRate > 60) ? 60 : hitRate;
        return hitRate;
    }
    /// <summary>
    /// 生成敌人类型
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public EnemyType GetEnemyCreateType(int count)
    {
        // A higher count widens the random range, which adds more enemy types. Below 3 only Archer
        // is possible (0–89); below 11 the range is 350, reaching up to CasterHelmet;
        // FireballFlicker needs a count of at least 21.
        int range;
        if (count < 3)
        {
            range = 90;

        }
        else if (count < 5)
        {
            range = 180;
        }
        else if (count < 7)
        {
            range = 240;
        }
        else if (count < 9)
        {
            range = 300;
        }
        else if (count < 11)
        {
            range = 350;
        }
        else if (count < 13)
        {
            range = 390;
        }
        else if (count < 16)
        {
            range = 420;
        }
        else if (count < 18)
        {
            range = 440;
        }
        else if (count < 21)
        {
            range = 455;
        }
        else
        {
            range = 465;
        }
        // Random.Range with int arguments leaves out the upper bound, so temp is between 0 and
        // range − 1. Each later band below maps one slice of that range to one type.
        int temp = Random.Range(0, range);
        var enemyType = EnemyType.Archer;
        if (temp >= 90 && temp < 180)
        {
            enemyType = EnemyType.Caster;
        }
        else if (temp >= 180 && temp < 240)
        {
            enemyType = EnemyType.Swordman;
        }
        else if (temp >= 240 && temp < 300)
        {
            enemyType = EnemyType.ArcherHelmet;
        }
        else if (temp >= 300 && temp < 350)
        {
            enemyType = EnemyType.CasterHelmet;
        }
        else if (temp >= 350 && temp < 390)
        {
            enemyType = EnemyType.Fireball;
        }
        else if (temp >= 390 && temp < 420)
        {
            enemyType = EnemyType.CasterShield;
        }
        else if (temp >= 420 && temp < 440)
        {
            enemyType = EnemyType.SwordmanShield;
        }
        else if (temp >= 440 && temp < 455)
        {
            enemyType = EnemyType.CasterHelmetShield;
        }
        else if (temp >= 455 && temp < 465)
        {
            enemyType = EnemyType.FireballFlicker;
        }
        return enemyType;
    }
    #endregion
}

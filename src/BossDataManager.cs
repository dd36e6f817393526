/*
 * Reads the boss table from the Resources text asset "Config/boss" into ConfigDataList. Each
 * non-blank line that does not start with "--" is one comma-separated record: id, name, hit points
 * and type.
 */
using System.Collections.Generic;
using ZALRIZA;

public class BossDataManager : Singleton<BossDataManager>
{
    private readonly List<BossConfigData> _bossConfigDataList = new List<BossConfigData>(); 
    public List<BossConfigData> ConfigDataList
    {
        get { return _bossConfigDataList; }
    }
    public void Init()
    {
        var csvTxt = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Config/boss");
        string allTxt = csvTxt.text;
        if (string.IsNullOrEmpty(allTxt))
        {
            UnityEngine.Debug.LogError("BOSS数据为空");
            return;
        }
        // Init appends to the list without clearing it, so a second call adds every boss again.
        string[] allStr = allTxt.Split('\n');
        string[] loccalArr;
        BossConfigData data;

        for (int i = 0, maxCount = allStr.Length; i < maxCount; i++)
        {
                // The "--" check runs on the untrimmed line, so a comment marker only counts in
                // the first column.
                if (allStr[i].StartsWith("--") || allStr[i].Trim().Length == 0)
                {
                    continue;
                }
                // The "\r" is stripped so that CRLF line endings do not end up in the last integer
                // field.
                loccalArr = allStr[i].Replace("\r", string.Empty).Trim().Split(',');
                // A line with fewer than four fields, or a non-numeric id, hp or type, throws and
                // stops loading at that line.
                data = new BossConfigData()
                {
                    Id = int.Parse(loccalArr[0]),
                    Name = loccalArr[1],
                    Hp = int.Parse(loccalArr[2]),
                    Type = int.Parse(loccalArr[3]),
                };
                ConfigDataList.Add(data);
        }
    }
}
public class BossConfigData
{
    public int Id;
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 血量
    /// </summary>
    public int Hp;
    /// <summary>
    /// 类型
    /// </summary>
    public int Type;
}

using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PlayTests : GameTest
{
    readonly ITestOutputHelper _o;
    public PlayTests(ITestOutputHelper o) { _o = o; }

    [Fact]
    public void Probe()
    {
        var cell = S.EquipmentView.WeaponView.CellObj.transform.parent.Find("Cell0").GetComponent<WeaponCell>();
        _o.WriteLine(cell.NameTxt.text + " / " + cell.DescTxt.text + " / " + S.StartView.MaxScoreTxt.text + " / " + S.StartView.GoldTxt.text);
        StartLevel();
        var em = EnemyManager.Instance;
        _o.WriteLine("enemies " + em.RoleList.Count + " " + string.Join(",", em.RoleList.Select(r => r.name + r.transform.localPosition)));
        var p = PlayerMgr.Instance.PlayerContrl.transform;
        _o.WriteLine("player " + p.localPosition + " " + p.position);
        _o.WriteLine(string.Join("\n", Debug.Errors));
    }
}

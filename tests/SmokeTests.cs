using Xunit;
using UnityEngine;

public class SmokeTests : GameTest
{
    [Fact]
    public void Launch()
    {
        Assert.Equal("1", S.StartView.CurLevelTxt.text);
        Assert.Empty(Debug.Errors);
    }
}

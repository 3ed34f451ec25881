using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void NextQualityTextStepsEasyToMedium()
    {
        new Play("Menu").Run("click SettingsManager NextQualityText");
        Assert.Equal("Medium", Play.Text("QualityText"));
        Assert.Equal(2, PlayerPrefs.GetInt("Quality"));
    }
}

/*
 * Checks that a resume-time Chartboost request makes the native bridge log action 2000 with param
 * 2.
 */
using TORVILOR;
using Xunit;

public class WJAdUtilsTests
{
    [Fact]
    public void ShowChartboostAsksTheNativeBridgeForAction2000AtTheLocation()
    {
        var logs = Logs.Capture();
        WJAdUtils.ShowChartboost(WJAdUtils.ChartboostLevel.LEVEL_RESUME);
        Assert.Contains("AdUtils.android_call_action_void: action 2000, param 2 (no ad is shown)", logs);
    }
}

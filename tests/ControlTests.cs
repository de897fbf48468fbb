using UnityEngine;
using Xunit;


public class ControlTests
{
    [Fact]
    public void ControlScriptPublishesItsSettingsAndFrameTimes()
    {
        Program.Start("track");
        Program.Run(2);
        Assert.Equal("Horizontal", ControlScript.steerAxisStatic);
        Assert.Equal("Camera Mode", ControlScript.changeCamModeButtonStatic);
        Assert.Equal(100, ControlScript.tireMarkLength);
        Assert.Equal(1000f / 60, ControlScript.delta, 2);
        Assert.Equal(1, ControlScript.fixedDelta, 3);
    }
}

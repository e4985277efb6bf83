using UnityEngine;
using Xunit;

// The plug-in stand-ins (iTween, tk2d, Vectrosity) as the game's own scripts drive them.
public class PluginTests
{
    [Fact]
    public void MeteoriteShakesTheCameraLessAndLessThenPutsItBack()
    {
        Host.Reset();
        Vector3 rest = new Vector3(1f, 2f, -10f);
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.localPosition = rest;
        GameObject meteorite = new GameObject("Meteorite");
        meteorite.AddComponent<MeteoriteShakeScreen>().shakeTime = 1f;
        Host.Frame();

        meteorite.SendMessage("ShakeCameraCrazy");
        Host.Frames(3);
        Vector3 early = camera.transform.localPosition - rest;
        Host.RunSeconds(0.85f);
        Vector3 late = camera.transform.localPosition - rest;

        Assert.True(Mathf.Abs(early.x) > 0f && Mathf.Abs(early.x) <= 2f && Mathf.Abs(early.y) <= 2f);
        Assert.Equal(0f, early.z);
        Assert.True(Mathf.Abs(late.x) <= 2f * 0.2f && Mathf.Abs(late.y) <= 2f * 0.2f);
        Host.RunSeconds(0.2f);
        Assert.Equal(rest, camera.transform.localPosition);
        Assert.Null(camera.GetComponent<iTween>());
    }
}

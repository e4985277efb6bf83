/*
 * Each test builds an object with one of the game's effect scripts, starts it (by SendMessage
 * where the script waits for one) and samples the result at chosen times. The camera shake must
 * shrink and then restore the rest position. The screen fill must fade and then hide. The shooting
 * star must play once and then shoot again. Neither iTween effect may leave an iTween component
 * behind.
 */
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
        // The object has no Camera component, only the MainCamera tag, so the tag alone ties it to
        // the shake.
        camera.tag = "MainCamera";
        camera.transform.localPosition = rest;
        GameObject meteorite = new GameObject("Meteorite");
        meteorite.AddComponent<MeteoriteShakeScreen>().shakeTime = 1f;
        Host.Frame();

        meteorite.SendMessage("ShakeCameraCrazy");
        Host.Frames(3);
        Vector3 early = camera.transform.localPosition - rest;
        // After three frames plus 0.85 seconds, the one-second shake is near its end. Its offset
        // must have shrunk to at most a fifth of the 2-unit bound checked early.
        Host.RunSeconds(0.85f);
        Vector3 late = camera.transform.localPosition - rest;

        Assert.True(Mathf.Abs(early.x) > 0f && Mathf.Abs(early.x) <= 2f && Mathf.Abs(early.y) <= 2f);
        Assert.Equal(0f, early.z);
        Assert.True(Mathf.Abs(late.x) <= 2f * 0.2f && Mathf.Abs(late.y) <= 2f * 0.2f);
        // More than one second has now passed, so the camera must be back exactly at rest.
        Host.RunSeconds(0.2f);
        Assert.Equal(rest, camera.transform.localPosition);
        Assert.Null(camera.GetComponent<iTween>());
    }

    [Fact]
    public void ScreenFlashFadesInHoldsThenFadesOutAndHides()
    {
        Host.Reset();
        GameObject fill = new GameObject("Screen Fill");
        UISprite sprite = fill.AddComponent<UISprite>();
        GameObject meteorite = new GameObject("Meteorite");
        MeteoriteScreenFlash flash = meteorite.AddComponent<MeteoriteScreenFlash>();
        flash.screenFillObj = fill;
        flash.timeToFullFill = 1f;
        flash.timeToRemainFull = 0.5f;
        flash.timeToFadeOut = 0.5f;
        Host.Frame();
        Assert.False(fill.activeSelf);

        meteorite.SendMessage("SetTheSkyAblaze");
        // Halfway through the one-second fade-in, the alpha is near 0.5 and the fill object must
        // already be shown.
        Host.RunSeconds(0.5f);
        Assert.True(fill.activeSelf);
        Assert.InRange(sprite.alpha, 0.45f, 0.55f);
        // At 1.3 seconds, the fill is inside the half-second hold that follows the fade-in.
        Host.RunSeconds(0.8f);
        Assert.Equal(1f, sprite.alpha);
        Host.RunSeconds(0.45f);
        Assert.InRange(sprite.alpha, 0.01f, 0.2f);
        Host.RunSeconds(0.3f);
        Assert.Equal(0f, sprite.alpha);
        Assert.False(fill.activeSelf);
        Assert.Null(meteorite.GetComponent<iTween>());
    }

    [Fact]
    public void ShootingStarShowsItsClipOnceThenHidesUntilItsNextShot()
    {
        Host.Reset();
        GameObject star = new GameObject("Shooting Star");
        GameObject spriteObj = new GameObject("Star Sprite");
        spriteObj.transform.parent = star.transform;
        tk2dSpriteAnimator animator = spriteObj.AddComponent<tk2dSpriteAnimator>();
        animator.clips = new[] { new tk2dSpriteAnimationClip { name = "Shoot", fps = 10f, frames = new[] { "star 0", "star 1", "star 2" }, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once } };
        ShootingStar shooter = star.AddComponent<ShootingStar>();
        shooter.sprite = animator;
        shooter.minPos = shooter.maxPos = 5f;
        shooter.waitTimeMin = shooter.waitTimeMax = 1f;
        // The renderer starts off, so the first-frame check shows that the star turns it on
        // itself.
        spriteObj.renderer.enabled = false;

        Host.Frame();
        Assert.True(animator.IsPlaying("Shoot") && animator.renderer.enabled);
        Assert.Equal(5f, star.transform.localPosition.magnitude, 3);
        // At 10 frames per second, 0.15 seconds is 1.5 frames in, so the second frame, "star 1",
        // shows.
        Host.RunSeconds(0.15f);
        Assert.Equal("star 1", animator.GetComponent<tk2dSprite>().spriteName);
        // By 0.35 seconds the three-frame Once clip (0.3 seconds long) is over. It must stop on
        // its last frame, and the renderer must be hidden.
        Host.RunSeconds(0.2f);
        Assert.False(animator.Playing || animator.renderer.enabled);
        Assert.Equal("star 2", animator.GetComponent<tk2dSprite>().spriteName);
        Host.RunSeconds(1.05f);
        Assert.True(animator.IsPlaying("Shoot") && animator.renderer.enabled);
    }
}

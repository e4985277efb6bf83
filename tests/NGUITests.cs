/*
 * Drives the game's NGUI components in the test host. A UICamera object is made before any click,
 * because NGUIHost.Click delivers its touch through that camera. The portrait's expression handler
 * is given line keys and checked for the sprite and atlas it picks. A table under a panel is
 * checked for laying its rows out again after a frame. Each test starts from Host.Reset and runs
 * frames with Host.Frame.
 */
using System;
using UnityEngine;
using Xunit;

// The game's NGUI scripts, driven as NGUI drove them: touches delivered as UICamera's messages, lines read from the
// language files through Localization.
public class NGUITests
{
    static GameObject UICameraObject()
    {
        // The UICamera on this object carries the eventReceiverMask, and narrowing that mask later
        // stops clicks from reaching the button.
        GameObject cam = new GameObject("UI Camera");
        cam.AddComponent<UICamera>();
        return cam;
    }

    [Fact]
    public void ClickOnDebugAddTimeAddsItsSeconds()
    {
        Host.Reset();
        UICamera uiCamera = UICameraObject().GetComponent<UICamera>();
        GameObject button = new GameObject("Add Hour");
        button.AddComponent<DebugAddTime>().timeInSeconds = 3600f;
        TimeController.GetTime();
        DateTime start = new DateTime(2014, 5, 1, 6, 0, 0);
        // The clock is pinned to a known start, so the click's effect shows as exactly 3600 s of
        // difference, checked to three decimal places.
        TimeController.SetCurrentTime(start);

        Assert.True(NGUIHost.Click(button));
        Assert.Equal(3600.0, (TimeController.GetTime() - start).TotalSeconds, 3);

        // No touch reaches a disabled button, nor an object outside the UI camera's layers.
        button.GetComponent<UIButton>().isEnabled = false;
        Assert.False(NGUIHost.Click(button));
        button.GetComponent<UIButton>().isEnabled = true;
        // A mask of 0 selects no layers, so the camera reaches no object at all.
        uiCamera.eventReceiverMask = 0;
        Assert.False(NGUIHost.Click(button));
        // Still 3600 s: neither refused click moved the clock.
        Assert.Equal(3600.0, (TimeController.GetTime() - start).TotalSeconds, 3);
    }

    [Fact]
    public void NaShowsTheFaceHerLineNamesOrTheDefault()
    {
        Host.Reset();
        GameObject portrait = new GameObject("Na");
        UISprite sprite = portrait.AddComponent<UISprite>();
        DialogueHandlerNaExpressions na = portrait.AddComponent<DialogueHandlerNaExpressions>();
        na.naSprite = sprite;
        na.naLoc = portrait.AddComponent<UILocalize>();
        // The order of the atlases matters, because the smiling key expects index 1 and the
        // default expects index 0.
        na.naAtlases = new UIAtlas[] { new GameObject("NaDefault").AddComponent<UIAtlas>(), new GameObject("NaSmile").AddComponent<UIAtlas>() };
        na.defaultImageName = "NaDefault";
        Host.Frame();

        na.UpdateNaSprite("NaFirstIntroS01L01");
        Assert.Equal("NaSmile", sprite.spriteName);
        Assert.Same(na.naAtlases[1], sprite.atlas);

        // This key picks defaultImageName and the first atlas.
        na.UpdateNaSprite("NaFirstIntroS07L01");
        Assert.Equal("NaDefault", sprite.spriteName);
        Assert.Same(na.naAtlases[0], sprite.atlas);
        Assert.Equal("with two fingers", Localization.Localize("ParentsLockCodeEnd2"));
        // Localize hands back an unknown key unchanged.
        Assert.Equal("NoSuchKey", Localization.Localize("NoSuchKey"));
    }

    [Fact]
    public void TableRelaysOutWhenItsPanelChanges()
    {
        Host.Reset();
        GameObject panel = new GameObject("Scroll Panel");
        GameObject table = new GameObject("Table");
        table.transform.parent = panel.transform;
        UILabel[] rows = new UILabel[2];
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i] = new GameObject("Row " + i).AddComponent<UILabel>();
            rows[i].transform.parent = table.transform;
            // The table has one column and each row is 40 high, so row 1 sits one row height below
            // row 0, at -40.
            rows[i].height = 40;
        }
        table.AddComponent<UITable>().columns = 1;
        table.AddComponent<NGUITableReposition>().scrollPanel = panel.AddComponent<UIPanel>();
        Host.Frame();
        Assert.Equal(-40f, rows[1].transform.localPosition.y);

        // Growing row 0 to 100 has to move row 1 to -100 on the next frame, so the layout is
        // redone and not only done once.
        rows[0].height = 100;
        Host.Frame();
        Assert.Equal(-100f, rows[1].transform.localPosition.y);
    }
}

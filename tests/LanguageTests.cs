/*
 * Two facts set the simulated device language, add Localization and LocalisationSelectLanguage,
 * and check the chosen language and what the labels show. Label builds an inactive label keyed for
 * UILocalize with a LanguageFontSelector holding both bitmap fonts. The first fact also uses a
 * button with LanguageDynamicFontSelector for TrueType fonts, and a UIPopupList menu that switches
 * language when its value is set.
 */
using UnityEngine;
using Xunit;

// The language chosen from the device's language or the language menu, and the labels' fonts following it.
public class LanguageTests
{
    // A label localised by its key, whose bitmap font and scale follow the language when it starts.
    static LanguageFontSelector Label(string key, UIFont euro, UIFont japanese)
    {
        GameObject go = TestScene.Inactive(key);
        // A scale of 40 is the label's size under the European font; under Japanese it becomes 29
        // (asserted below), and a label started under English keeps 40.
        go.transform.localScale = new Vector3(40f, 40f, 1f);
        go.AddComponent<UILabel>();
        go.AddComponent<UILocalize>().key = key;
        LanguageFontSelector selector = go.AddComponent<LanguageFontSelector>();
        selector.euroFont = euro;
        selector.japaneseFont = japanese;
        return selector;
    }

    [Fact]
    public void DeviceLanguageAndMenuChoiceSetTheLinesAndFonts()
    {
        Host.Reset();
        Host.SystemLanguage = SystemLanguage.Japanese;
        new GameObject("Localization").AddComponent<Localization>();
        UIFont euro = new GameObject("Euro Font").AddComponent<UIFont>(), japanese = new GameObject("Japanese Font").AddComponent<UIFont>();
        // These are Unity TrueType fonts for the dynamic selector, separate from the NGUI bitmap
        // UIFonts.
        Font euroTT = new Font(), japaneseTT = new Font();

        GameObject ui = TestScene.Inactive("UI");
        ui.AddComponent<LocalisationSelectLanguage>();
        UILabel up = Label("ParentsLockCodeUP", euro, japanese).GetComponent<UILabel>();
        up.transform.parent = ui.transform;
        GameObject button = TestScene.Inactive("Play Label");
        button.transform.parent = ui.transform;
        UILabel play = button.AddComponent<UILabel>();
        play.fontSize = 30;
        play.width = 120;
        // After the Japanese font is applied, the size 30 must stay, and the BoxCollider must
        // match the 120 × 50 widget.
        play.height = 50;
        button.AddComponent<BoxCollider>();
        LanguageDynamicFontSelector dynamic = button.AddComponent<LanguageDynamicFontSelector>();
        dynamic.euroFont = euroTT;
        dynamic.japaneseFont = japaneseTT;
        GameObject menu = TestScene.Inactive("Language Menu");
        menu.transform.parent = ui.transform;
        UIPopupList popup = menu.AddComponent<UIPopupList>();
        menu.AddComponent<LanguageSelection>();
        button.SetActive(true);
        up.gameObject.SetActive(true);
        menu.SetActive(true);
        // The children are activated first and the parent last, so all of them start on the same
        // activation.
        ui.SetActive(true);
        Host.Frame();

        Assert.Equal("Japanese", Localization.instance.currentLanguage);
        // The menu lists only the languages with files and shows the device's language as chosen.
        Assert.Equal(new[] { "English", "Japanese" }, popup.items.ToArray());
        Assert.Equal("Japanese", popup.value);
        Assert.Equal("上にスワイプ", up.text);
        Assert.Same(japanese, up.font);
        Assert.Equal(new Vector3(29f, 29f, 1f), up.transform.localScale);
        Assert.Same(japaneseTT, play.trueTypeFont);
        Assert.Equal(30, play.fontSize);
        Assert.Equal(new Vector3(120f, 50f, 1f), button.GetComponent<BoxCollider>().size);

        // Choosing English in the menu relabels everything at once; a label started since takes the European font.
        popup.value = "English";
        // Setting the popup's value switches the language right away, before any frame is run.
        Assert.Equal("English", Localization.instance.currentLanguage);
        Assert.Equal("Swipe up", up.text);
        UILabel down = Label("ParentsLockCodeDOWN", euro, japanese).GetComponent<UILabel>();
        down.gameObject.SetActive(true);
        Host.Frame();
        Assert.Equal("Swipe down", down.text);
        Assert.Same(euro, down.font);
        Assert.Equal(new Vector3(40f, 40f, 1f), down.transform.localScale);
    }

    [Fact]
    public void DeviceLanguageWithoutAFileFallsBackToEnglish()
    {
        Host.Reset();
        Host.SystemLanguage = SystemLanguage.Finnish;
        Localization localization = new GameObject("Localization").AddComponent<Localization>();
        // The starting language says Japanese, yet the test expects English, because the Finnish
        // device language has no file.
        localization.startingLanguage = "Japanese";
        new GameObject("UI").AddComponent<LocalisationSelectLanguage>();

        // No frame is run: the language is already decided once LocalisationSelectLanguage has
        // been added.
        Assert.Equal("English", localization.currentLanguage);
        Assert.Equal("with one finger", Localization.Localize("ParentsLockCodeEnd1"));
    }
}

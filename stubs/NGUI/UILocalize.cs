// Stand-in for NGUI's UILocalize (3.0-era API): shows the current language's value of its key on the widget beside
// it: a label's text, or a sprite's name.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    void OnEnable()
    {
        Localize();
    }

    // Also called by Localization when the language changes.
    public void Localize()
    {
        if (string.IsNullOrEmpty(key)) return;
        string value = Localization.instance.Get(key);
        UIWidget w = GetComponent<UIWidget>();
        if (w is UILabel) ((UILabel)w).text = value;
        else if (w is UISprite) ((UISprite)w).spriteName = value;
    }
}

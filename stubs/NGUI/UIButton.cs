// Stand-in for NGUI's UIButton (3.0-era API): a clickable widget that runs its onClick list when clicked while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField]
    bool clickable = true;

    // False turns the button's touch area off: UICamera's touches no longer reach its object (NGUIHost).
    public bool isEnabled
    {
        get { return enabled && clickable; }
        set { clickable = value; }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

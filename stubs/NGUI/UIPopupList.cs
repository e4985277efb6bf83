// Stand-in for NGUI's UIPopupList (3.0-era API): a drop-down list of items; choosing one runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    // The list whose onChange is running.
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    string selection;

    // The chosen item. Choosing another one runs onChange, with current set to this list.
    public string value
    {
        get { return selection; }
        set
        {
            if (selection == value) return;
            selection = value;
            UIPopupList previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}

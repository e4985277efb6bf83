// Stand-in for NGUI's EventDelegate (3.0-era API): a callback in a widget's event list (UIButton.onClick,
// UIPopupList.onChange), called when the widget raises the event.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        if (callback != null) callback();
    }

    // Adds the callback to the list unless it is there already.
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return;
        foreach (EventDelegate d in list)
        {
            if (d.callback == callback) return;
        }
        list.Add(new EventDelegate(callback));
    }

    // Calls every callback of the list, in the order they were added.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

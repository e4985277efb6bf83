// Part of the NGUI stand-in, for the start program and the tests only (never the game): the touches that UICamera
// turned into messages to the widget a touch hit (OnPress, OnClick, OnDrag), which reach the scripts on its object
// (UIButton, UIEventListener and the game's own handlers).
using UnityEngine;

public static class NGUIHost
{
    // A tap on the object: pressed, released, clicked. False if the touch could not reach it.
    public static bool Click(GameObject go)
    {
        if (!Touchable(go)) return false;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }

    // A tap on the object that the UICamera delivers in its Update during the next frame, where a real touch arrives.
    public static void Tap(GameObject go)
    {
        UICamera.taps.Add(go);
    }

    // A touch going down on the object (true) or lifting from it (false).
    public static bool Press(GameObject go, bool pressed)
    {
        if (!Touchable(go)) return false;
        go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
        return true;
    }

    // A touch pressed on the object moving by delta screen pixels.
    public static bool Drag(GameObject go, Vector2 delta)
    {
        if (!Touchable(go)) return false;
        go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        return true;
    }

    // UICamera's ray hits an active object in a layer that an enabled UICamera listens to, unless its button is
    // disabled (its touch area is then off).
    static bool Touchable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return false;
        foreach (UICamera c in Object.FindObjectsOfType<UICamera>())
        {
            if (c.enabled && (c.eventReceiverMask & (1 << go.layer)) != 0) return true;
        }
        return false;
    }
}

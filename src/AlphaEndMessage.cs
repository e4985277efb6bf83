/*
 * Draws a centred, green-tinted 400 by 120 window on each GUI pass, and its contents callback
 * shows a fixed thank-you label.
 */
using UnityEngine;

public class AlphaEndMessage : MonoBehaviour
{
    void OnGUI()
    {
        // The rectangle is recomputed from the screen size on every pass, so at 1920x1080 its
        // corner is at (760, 480).
        Rect windowRect = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 60, 400, 120);
        GUI.backgroundColor = new Color(0.3f, 0.8f, 0.1f);
        windowRect = GUI.Window(0, windowRect, AlphaMessageWindow, "Hey, Shu! (alpha)");
    }

    void AlphaMessageWindow(int windowID)
    {
        GUI.Label(new Rect(5f, 25f, 390f, 390f), "Thanks for playing this prototype/alpha version of 'Hey, Shu!'\n\nYour friends will be waiting for you in the full version, coming this fall!");
    }
}

/*
 * Each frame, activates the one tutorial object that matches ApplicationOptions.InputType (mobile
 * gestures, keyboard, Xbox controller or generic joystick) and deactivates the other three. A
 * change of input type therefore switches tutorials on the next frame. An input type that matches
 * none of the four branches leaves every object as it was.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public GameObject gestureTutorials;
    public GameObject pcTutorials;
    public GameObject pcTutorialsGenericJoystick;
    public GameObject pcTutorialsXBOXController;

    void Start()
    {
    
    }

    void Update()
    {
        if (ApplicationOptions.InputType == InputType.Mobile)
        {
            // Each branch touches all four fields, so every one of them must be assigned.
            gestureTutorials.SetActive(true);
            pcTutorials.SetActive(false);
            pcTutorialsXBOXController.SetActive(false);
            pcTutorialsGenericJoystick.SetActive(false);
        }
        else if (ApplicationOptions.InputType == InputType.Keyboard)
        {
            gestureTutorials.SetActive(false);
            pcTutorials.SetActive(true);
            pcTutorialsXBOXController.SetActive(false);
            pcTutorialsGenericJoystick.SetActive(false);
        }
        else if (ApplicationOptions.InputType == InputType.XBoxController)
        {
            gestureTutorials.SetActive(false);
            pcTutorials.SetActive(false);
            pcTutorialsXBOXController.SetActive(true);
            pcTutorialsGenericJoystick.SetActive(false);
        }
        else if (ApplicationOptions.InputType == InputType.GenericJoystick)
        {
            gestureTutorials.SetActive(false);
            pcTutorials.SetActive(false);
            pcTutorialsXBOXController.SetActive(false);
            pcTutorialsGenericJoystick.SetActive(true);
        }
    }
}

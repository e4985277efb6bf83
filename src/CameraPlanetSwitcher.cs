using UnityEngine;

//=========================================================
// CameraPlanetSwitcher
//  - keeps the camera center on the 0,0 of the current planet
//  - watches to see which planet Folk is interacting with
//    and keeps the camera on that planet only
//=========================================================

public class CameraPlanetSwitcher : MonoBehaviour
{
    private WorldInstance planetOnWhichToCentreYo;
    private Transform myTransform;

    public CameraRotateWithPlayer camRotate;
    public CameraExtendToPlanet camExtend;
    public CameraFramePlayer camFrame;
    
    public string initialPlanet = "Earth 2";

    private float cheatTimer;
    
    //---------------------------------------------------------

    private void Start()
    {
        myTransform = transform;
    }

    //---------------------------------------------------------

    private void Update()
    {
        // This cooldown stops the camera from switching planets more than once every 2 s, or
        // within 5 s of the first placement.
        cheatTimer -= Time.deltaTime;

        if(planetOnWhichToCentreYo == null)
        {
            // The camera starts on initialPlanet, and planet following only begins once that world
            // is found.
            planetOnWhichToCentreYo = Universe.FindWorldByName(initialPlanet);
 
            if (planetOnWhichToCentreYo != null)
            {
                myTransform.position = planetOnWhichToCentreYo.MyTransform.position;

                cheatTimer = 5.0f;
            }
        }

        // switch the world based on the player -- kind of cheating
        else if ((Folk.MasterDriver.Count > 0) && (planetOnWhichToCentreYo != Folk.MasterDriver[0].LastNearestWorld)
              && (cheatTimer <= 0.0f))
        {
            cheatTimer = 2.0f;
            planetOnWhichToCentreYo = Folk.MasterDriver[0].LastNearestWorld;
            BeginTransition();
        }
    }

    //---------------------------------------------------------

    private void BeginTransition()
    {
        // The pivot moves first so the three ForceCorrect calls measure against the new planet
        // centre.
        myTransform.position = planetOnWhichToCentreYo.MyTransform.position;

        camRotate.ForceCorrect();
        camExtend.ForceCorrect();
        camFrame.ForceCorrect();
    }

    //---------------------------------------------------------
}

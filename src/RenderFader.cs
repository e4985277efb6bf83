/*
 * Fades a material colour property from a start colour to a target over transitionTime, after an
 * initial delay, and restarts on each OnStartUp. The start colour is read back from the material,
 * so with ignoreInitialColour the fade begins from whatever colour the material already has.
 */
using UnityEngine;

public class RenderFader : StartUpShutDownBehaviour
{
	public float initialDelay = 0;
	public float transitionTime = 1; // Time to transition to target.
	public Color initialColour;
    public Color targetColour;
    public GameObject objectToFade;
    public string colourPropertyName = "_TintColor";
    public bool ignoreInitialColour;

    private Color colourAtTransitionStart;
	
	private float delayTimer;
	private float transitionTimer;
	
    private void SetColour(Color colour)
    {
        if (objectToFade != null)
        {
		    objectToFade.renderer.material.SetColor(colourPropertyName, colour);
        }
	}
	
    public override void OnStartUp(RecycleableItem ri, int seed)
    {
        base.OnStartUp(ri, seed);

        if (objectToFade == null)
        {
            objectToFade = this.gameObject;
        }

        delayTimer = initialDelay;
		transitionTimer = transitionTime;
		
        if (!ignoreInitialColour)
        { 
            SetColour(initialColour);
        }
        colourAtTransitionStart = objectToFade.renderer.material.GetColor(colourPropertyName);
	}
	
	void Update()
	{
        if (delayTimer > 0)
        {
            delayTimer -= Time.deltaTime;
            if (objectToFade != null)
            {
                // Re-reading the colour during the delay makes the fade begin from the colour held
                // when the delay ends.
                colourAtTransitionStart = objectToFade.renderer.material.GetColor(colourPropertyName);
            }
        }
        else if (transitionTimer > 0)
        {
            transitionTimer -= Time.deltaTime;
            if (transitionTimer < 0)
            {
                transitionTimer = 0;
            }

            // amount runs from 0 to 1 as the timer counts down. For example, transitionTime 2 with
            // 0.5 left gives 0.75, which is three quarters of the way to the target in every
            // channel, alpha included.
            float amount = 1 - transitionTimer / transitionTime;

            Color currentColour = (targetColour - colourAtTransitionStart) * amount + colourAtTransitionStart;

            SetColour(currentColour);
        }
	}

    public void BeginNewTransition(float time, Color newTargetColour)
    {
        // We want to fade from this colour (current).
        colourAtTransitionStart = objectToFade.renderer.material.GetColor(colourPropertyName);
        // delayTimer is not reset here, so a running delay keeps overwriting the start colour.
        targetColour = newTargetColour;
        transitionTime = time;
        transitionTimer = time;
    }
}

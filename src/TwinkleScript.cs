using UnityEngine;

// placed this above class definition to create a new menu item
[AddComponentMenu("ShuShu/Twinkly Stars")]
public class TwinklyStars : MonoBehaviour
{
    /// <summary>
    /// Drifts the sprite's scale toward a random target, then picks a new target and time once it
    /// gets there. Only scale.x is used to pick the direction and test arrival, and y gets the same
    /// step.
    /// </summary>
    private tk2dSprite sprite;
    private bool doTwinkle = false;
    private bool scaleDown = false; //scaling up is false
    public float minScale = 0.1f; // min scale limit
    public float maxScale = 2f; // max scale limit
    public float minTime = 0.1f; // min time limit of transition in seconds
    public float maxTime = 2f; // max time limit of transition in seconds
    private float targetScale = 2f; // a default value for target scale
    private float transTime = 0.1f; // a default value for transition time
    private float rate = 1; // a default value for change rate
    //rate is used to get the change in value per frame, taking deltaTime into account.
    void Start()
    {
        sprite = this.GetComponent<tk2dSprite>();
    }

    /// <summary>
    /// A new target is chosen on the same frame the previous one is reached, so the star never
    /// rests.
    /// </summary>
    void Update()
    {
        if (!doTwinkle) // currently not doing any twinkling
        {
            targetScale = Random.Range(minScale, maxScale); // randomise target
            transTime = Random.Range(minTime, maxTime); //randomise transition time

            //determine what the change in value should be
            if (targetScale > sprite.scale.x)
            {
                // The step is fixed once per transition, using this frame's deltaTime, and later
                // frames reuse it. For example, going from 0.5 to 1.5 over 0.5s at deltaTime 0.02
                // gives 1.0 / 0.5 * 0.02 = 0.04 per frame, about 25 frames.
                rate = (targetScale - sprite.scale.x) / transTime * Time.deltaTime; //scaling up
                scaleDown = false;
            }
            else
            {
                // A target equal to the current scale lands here with a rate of 0, and the arrival
                // test passes at once.
                rate = (sprite.scale.x - targetScale) / transTime * Time.deltaTime; //scaling down
                scaleDown = true;
            }
            doTwinkle = true;
        }

        if (doTwinkle)
        {
            if (scaleDown)
            {
                sprite.scale = new Vector3(sprite.scale.x - rate, sprite.scale.y - rate, sprite.scale.z);//scale down
                // The last step may pass the target. It stops as soon as the target is reached or
                // passed, with no clamping.
                if (sprite.scale.x <= targetScale) // check if we have reached target
                {
                    doTwinkle = false;
                }
            }
            else
            {
                sprite.scale = new Vector3(sprite.scale.x + rate, sprite.scale.y + rate, sprite.scale.z); // scale up
                if (sprite.scale.x >= targetScale) // check if we have reached target
                {
                    doTwinkle = false;
                }
            }
        }
    }
}

// placed this above class definition to create a new menu item
[AddComponentMenu("ShuShu/Twinkly Stars(Alpha)")]
public class TwinklyStarsAlpha : MonoBehaviour
{
    /// <summary>
    /// Same scheme as TwinklyStars, applied to the sprite's alpha instead of its scale.
    /// </summary>
    private tk2dSprite sprite;
    private bool doTwinkle = false;
    private bool alphaDown = false; //alpha up is false
    public float minAlpha = 0.1f; // min alpha limit
    public float maxAlpha = 2f; // max alpha limit
    public float minTime = 0.1f; // min time limit of transition in seconds
    public float maxTime = 2f; // max time limit of transition in seconds
    private float targetAlpha = 2f; // a default value for target alpha
    private float transTime = 0.1f; // a default value for transition time
    private float rate = 1; // a default value for change rate
    //rate is used to get the change in value per frame, taking deltaTime into account.

    void Start()
    {
        sprite = this.GetComponent<tk2dSprite>();
    }

    void Update()
    {
        if (!doTwinkle) // currently not doing any twinkling
        {
            targetAlpha = Random.Range(minAlpha, maxAlpha); // randomise target
            transTime = Random.Range(minTime, maxTime); //randomise transition time

            //determine what the change in value should be
            if (targetAlpha > sprite.color.a)
            {
                // The per-frame step is fixed from this frame's deltaTime, as in TwinklyStars.
                rate = (targetAlpha - sprite.color.a) / transTime * Time.deltaTime; //alpha up
                alphaDown = false;
            }
            else
            {
                rate = (sprite.color.a - targetAlpha) / transTime * Time.deltaTime; //alpha down
                alphaDown = true;
            }
            doTwinkle = true;
        }

        if (doTwinkle)
        {
            if (alphaDown)
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - rate);//alpha down
                // The final step may pass targetAlpha, and the value is not clamped back.
                if (sprite.color.a <= targetAlpha) // check if we have reached target
                {
                    doTwinkle = false;
                }
            }
            else
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a + rate); // alpha up
                if (sprite.color.a >= targetAlpha) // check if we have reached target
                {
                    doTwinkle = false;
                }
            }
        }
    }
}

/// <summary>
/// The twinkly stars rand scatter.
///  !!IMPORTANT!!
/// This script is placed on a cube with one face of a plane, where this plane is the area that you wish to scatter the stars
/// 1. Attach this script to the plane gameObject containing the plane (e.g. the background image you want to scatter the stars on)
/// 2. Remember to disable the meshFilter and meshRenderer components on the plane if it has
/// 3. Assign the star prefab to starPrefab
/// 4. Specify the number of stars to scatter in
///  !! remember to attach the twinkly star script to the star prefab !!
/// </summary>
[AddComponentMenu("ShuShu/Twinkly Stars(Scatter Star)")]
public class TwinklyStarsRandPlacement : MonoBehaviour
{
    /// <summary>
    /// A value of zero or less spawns no stars.
    /// </summary>
    public int numOfStars;
    public GameObject starPrefab;
    private BoxCollider c;
    private float posX;
    private float posY;
    void Start()
    {
        // Start needs a BoxCollider on this object, and its bounds set the random range.
        c = this.GetComponent<BoxCollider>();
        for (int i = 0; i < numOfStars; i++)
        {
            posX = Random.Range(c.bounds.min.x, c.bounds.max.x);
            posY = Random.Range(c.bounds.min.y, c.bounds.max.y);
            GameObject obj = Instantiate(starPrefab, new Vector3(posX, posY, this.transform.position.z), Quaternion.identity) as GameObject;
            // The stars are parented so they move and get destroyed with this object.
            obj.transform.parent = this.transform;
        }
    }
}

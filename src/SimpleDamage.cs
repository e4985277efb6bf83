/*
 * Tracks health as a fraction from 0 to 1, resets it to full on each OnStartUp, and can label it
 * on screen.
 */
using UnityEngine;

public class SimpleDamage : StartUpShutDownBehaviour
{
    public bool enableDebug = true;
    private float healthPercentage = 1;

    public override void OnStartUp(RecycleableItem ri, int seed)
    {
        base.OnStartUp(ri, seed);
        healthPercentage = 1;
    }

    public void DoDamage(float percentage)
    {
        // Health is clamped to 0..1, so a negative amount heals but never past full.
        healthPercentage -= percentage;
        healthPercentage = Mathf.Clamp01(healthPercentage);
    }

    public float HealthPercentage
    {
        get
        {
            return healthPercentage;
        }
    }

    void OnGUI()
    {
        if (enableDebug)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
            GUI.color = Color.black;
            // Screen y is flipped because GUI rectangles start at the top.
            GUI.Label(new Rect(pos.x - 20, Screen.height - pos.y - 10, 80, 20), string.Format("{0:##0.#}", (healthPercentage * 100)) + "%");
        }
    }
}

/*
 * Shows the gate while locked and hides its GameObject when unlocked.
 */
using UnityEngine;

public class GateObject : MonoBehaviour
{
    public void Lock()
    {
        gameObject.SetActive(true);
    }

    public void Unlock()
    {
        gameObject.SetActive(false);
    }
}

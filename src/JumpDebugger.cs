using UnityEngine;

public class JumpDebugger : MonoBehaviour
{
	private Vector3 normal;
	private Vector3 incomingVel; // always length 1
	private Vector3 outgoingVel; // scaled by time

	private float velTime = 0.5f; // drawn vels drawn as 1/2 second
	private float normLength = 10f;

	private Vector3 jumpPos;

	private Vector3 offset = new Vector3(0f, 0f, -3f); // move away from the jump pos the draw so normal is visible

	public void DoJumpDebug(Vector3 normal, Vector3 incomingVel, Vector3 outgoingVel, Vector3 jumpPos)
	{
		// Freezes time so the drawn vectors can be inspected until Resume.
		TimeScaler.ScaleTime(0f);

		this.incomingVel = incomingVel;
		this.outgoingVel = outgoingVel;
		this.normal = normal;
		this.jumpPos = jumpPos + offset;
	}

	void OnGUI()
	{
		// Holding R also resumes. Destroying this object removes the button and gizmos along with
		// it.
		if (GUI.Button(new Rect(Screen.width / 2f - 100, 5, 200, 100), "Resume (R)") || Input.GetKey(KeyCode.R))
		{
			TimeScaler.ScaleTime(1f);
			Destroy(gameObject);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawLine(jumpPos, jumpPos + normLength * normal);

		Gizmos.color = Color.green;
		// The incoming line ends at the jump point and the outgoing line starts there, both scaled
		// by velTime.
		Gizmos.DrawLine(jumpPos - incomingVel * velTime, jumpPos);

		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(jumpPos, jumpPos + outgoingVel * velTime);
	}
}

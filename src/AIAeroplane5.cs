/*
 * Flies a transform around a closed loop of waypoint positions that Start copies once. Each
 * physics step it turns toward the current target and moves toward it at CurrrentSpeed.
 * FixedUpdate moves to the next target once the plane is close enough, and wraps back to the
 * first. OnTriggerEnter either sets a pitch angle from tagged volumes or starts one of two
 * coroutines that step the speed by one every 0.3 seconds between MinSpeed and MaxSpeed.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class AIAeroplane5 : MonoBehaviour {
	public Transform ThisPlane;
	public Transform[] Waypoints;
	private Vector3[] WaypointsPos;
	private int TotalWaypoints;
	public float CurrrentSpeed;
	public float MaxSpeed = 10;
	public float MinSpeed = 1;
	private int i;
	private Vector3 RelativePos;
	private Quaternion RelativeRot;
	private Quaternion RotX;
	private Quaternion RotY;
	/// <summary>
	/// Pitch in degrees, applied about the plane's left axis. The trigger tags set it to 20 or 0.
	/// </summary>
	public float RotationNeeded;
	
	public virtual void Start() {
		TotalWaypoints = Waypoints.Length;
		i = 0;
		// Positions are cached here, so moving a waypoint Transform after Start does not change
		// the path.
		WaypointsPos = new Vector3[TotalWaypoints];
		for (int i = 0; i < TotalWaypoints; i++)
			WaypointsPos[i] = Waypoints[i].position;
		CurrrentSpeed = MinSpeed;
	}
	
	public virtual void OnTriggerEnter(Collider coll) {
		if (coll.gameObject.tag == "planeup")
			RotationNeeded = 20;
		else if (coll.gameObject.tag == "planedown")
			RotationNeeded = 0;
		else if (coll.gameObject.tag == "planemove")
		{
			// A speed change still running ends first, so the two never step against each other.
			StopAllCoroutines();
			StartCoroutine(SpeedUp());
		}
		else if (coll.gameObject.tag == "planestop")
		{
			StopAllCoroutines();
			StartCoroutine(SpeedDown());
		}
	}
	
	public virtual void FixedUpdate() {
		RelativePos = WaypointsPos[i] - ThisPlane.position;
		// The target counts as reached within about 0.707 units, which is a squared distance of
		// 0.5.
		if (!(RelativePos.sqrMagnitude > 0.5f))
			i++;
		if (i >= TotalWaypoints)
			i = 0;
		// Even when i has just advanced, this step's rotation is still built from the RelativePos
		// measured toward the previous target.
		RotX = Quaternion.AngleAxis(RotationNeeded, -ThisPlane.right);
		RotY = Quaternion.LookRotation(RelativePos);
		RelativeRot = RotX * RotY;
		// Slerp with t equal to deltaTime covers only a fraction of the remaining angle each step,
		// so the turn eases in rather than snapping.
		ThisPlane.rotation = Quaternion.Slerp(ThisPlane.rotation, RelativeRot, Time.deltaTime);
		ThisPlane.position = Vector3.MoveTowards(ThisPlane.position, WaypointsPos[i], (Time.deltaTime * CurrrentSpeed));
	}
	
	public virtual IEnumerator SpeedUp() {
		// Example with MinSpeed 1 and MaxSpeed 10: the speed goes 2, 3, … 9 with a 0.3 s pause
		// after each. The step to 10 then clamps and breaks, about 2.4 s in all.
		while (CurrrentSpeed != MaxSpeed)
		{
			++CurrrentSpeed;
			if (!(CurrrentSpeed < MaxSpeed))
			{
				CurrrentSpeed = MaxSpeed;
				break;
			}
			yield return new WaitForSeconds(0.3f);
		}
		CurrrentSpeed = MaxSpeed;
	}
	
	public virtual IEnumerator SpeedDown() {
		// Mirrors SpeedUp: steps down by one and clamps at MinSpeed. The comparison also catches a
		// gap that is not a whole number, so the loop cannot step past the minimum.
		while (CurrrentSpeed != MinSpeed)
		{
			CurrrentSpeed--;
			if (!(CurrrentSpeed > MinSpeed))
			{
				CurrrentSpeed = MinSpeed;
				break;
			}
			yield return new WaitForSeconds(0.3f);
		}
		CurrrentSpeed = MinSpeed;
	}
	
}

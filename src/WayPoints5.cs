/*
 * Moves several cars around one shared loop of waypoints, with each car tracking its own target
 * index in carsnextpos. The collision and trigger relays call stopcar and movecar, which change
 * the single carspeed, so stopping for one car halts all of them.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class WayPoints5 : MonoBehaviour {
	public Transform[] waypoints;
	private Vector3[] waypointspos;
	private int totalwaypoints;
	public Transform[] carsT;
	private int totalcars;
	/// <summary>
	/// Needs at least as many entries as carsT, each a valid waypoint index. Its starting values
	/// set where each car heads first.
	/// </summary>
	public int[] carsnextpos;
	public float carspeed = 5;
	/// <summary>
	/// Speed captured in Awake and restored by movecar after two seconds.
	/// </summary>
	private float normalcarspeed;
	private int j;
	private Vector3 relativepos;
	private Quaternion relativerot;
	
	public virtual void Awake() {
		normalcarspeed = carspeed;
		totalcars = carsT.Length;
		waypointspos = new Vector3[waypoints.Length];
		for (int i = 0; i < waypoints.Length; i++)
			waypointspos[i] = waypoints[i].position;
		totalwaypoints = waypointspos.Length;
	}
	
	public virtual void FixedUpdate() {
		for (int j = 0; j < totalcars; j++)
		{
			relativepos = waypointspos[carsnextpos[j]] - carsT[j].position;
			relativerot = Quaternion.LookRotation(relativepos);
			// At speed zero the car keeps its heading instead of turning in place toward its
			// target.
			if (carspeed != 0)
				carsT[j].rotation = Quaternion.Slerp(carsT[j].rotation, relativerot, (Time.deltaTime * 2));
			carsT[j].position = Vector3.MoveTowards(carsT[j].position, waypointspos[carsnextpos[j]], (Time.deltaTime * carspeed));
			// A car within 1 unit, a squared distance of 1, moves on to the next waypoint, and
			// wraps to 0 after the last one.
			if (!(relativepos.sqrMagnitude > 1))
				carsnextpos[j] = carsnextpos[j] + 1;
			if (carsnextpos[j] >= totalwaypoints)
				carsnextpos[j] = 0;
		}
	}
	
	public virtual void stopcar() {
		carspeed = 0;
	}
	
	public virtual IEnumerator movecar() {
		yield return new WaitForSeconds(2f);
		carspeed = normalcarspeed;
	}
	
}

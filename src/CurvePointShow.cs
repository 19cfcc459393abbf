/*
 * Draws a small green cube at this point in the Scene view. When next is set, it also draws a line
 * to that point, so a chain of these shows a path.
 */
using UnityEngine;

[System.Serializable]
public class CurvePointShow : MonoBehaviour {
	public Transform next;
	
	public virtual void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawCube(transform.position, new Vector3(0.2f, 0.2f, 0.2f));
		if (next) {
			Gizmos.color = Color.green;
			Gizmos.DrawLine(transform.position, next.position);
		}
	}
	
}

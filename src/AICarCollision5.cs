/*
 * Passes this object's collisions on to a WayPoints5: any contact sets its shared speed to zero,
 * and leaving contact starts the delayed restore.
 */
using UnityEngine;

[System.Serializable]
public class AICarCollision5 : MonoBehaviour {
	public WayPoints5 mainscript;
	
	public virtual void OnCollisionEnter(Collision collision) {
		if (collision.collider)
			mainscript.stopcar();
	}
	
	public virtual void OnCollisionExit(Collision collision) {
		if (collision.collider)
			StartCoroutine(mainscript.movecar());
	}
	
}

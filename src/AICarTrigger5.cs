/*
 * Keeps the WayPoints5 cars stopped while any non-pavement collider stays in this trigger, and
 * starts the two-second restore when it leaves.
 */
using UnityEngine;

[System.Serializable]
public class AICarTrigger5 : MonoBehaviour {
	public WayPoints5 mainscript;
	
	public virtual void OnTriggerStay(Collider collision) {
		// OnTriggerStay repeats every physics step, so the speed stays zero for as long as the
		// object remains, even after an earlier movecar finishes.
		if (collision.gameObject.tag != "pavement")
			mainscript.stopcar();
	}
	
	public virtual void OnTriggerExit(Collider collision) {
		if (collision.gameObject.tag != "pavement")
			StartCoroutine(mainscript.movecar());
	}
	
}

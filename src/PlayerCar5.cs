using UnityEngine;
using System.Collections;

/// <summary>
/// Player's car. The menus stop it while they are open and start it again when they close.
/// </summary>
[System.Serializable]
public class PlayerCar5 : MonoBehaviour
{
	public Rigidbody CarRigidbody;				//Rigidbody of the car
	
	//Stop the veichle, so he won't drive away
	public void StopTheVeichle()
	{
		CarRigidbody.velocity = Vector3.zero;
		CarRigidbody.isKinematic = true;		//Hold the car
	}
	
	//Release the veichle after a frame
	public IEnumerator StartTheVeichle()
	{
		yield return null;
		CarRigidbody.isKinematic = false;
	}
}

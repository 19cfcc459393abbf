using UnityEngine;

/// <summary>
/// Main camera. The menus set menuopen while they are showing.
/// </summary>
[System.Serializable]
public class MainCamera5 : MonoBehaviour
{
	public static bool menuopen = false;		//Is a menu open?
}

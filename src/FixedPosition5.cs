using UnityEngine;

/// <summary>
/// Places this object once, in Awake, at a screen corner, edge or centre with a margin given as a
/// percent of screen height.
/// </summary>
[System.Serializable]
public class FixedPosition5 : MonoBehaviour {

	//IN EDITOR
	public Camera ControlsCam;					//Controls Cam
	public SelectedPosition SelectPosition;		//Selected Position
	
	[Header("Give Distance On Each Axis In Percent Of Screen")]
	public float XAxisDist = 2;					//X AXIS
	public float YAxisDist = 2;					//Y AXIS
	
	/// <summary>
	/// Awake uses locals of the same names, so these fields stay unset.
	/// </summary>
	private Transform ThisTransform;			//Transform of this object
	private Renderer ThisRenderer;				//Renderer of this object
	private Collider ThisCollider;				//Collider of this object
	
	private Vector3 posStart;					//Screen Position of this object's collider or renderrer min bounds
	private Vector3 posEnd;						//Screen Position of this object's collider or renderrer max bounds
	
	public bool UsingRenderer = true;			//Object's position will be calculated either by using collider or renderrer
	
	/// <summary>
	/// This is never set, so the Ipad distances are unused and stay 0.
	/// </summary>
	private bool ThisIsIpad;					//Is this ipad? will be false by default
	
	private string[] ObjectToScale;				//Which object to scale? Fill if this object has clocks
	private float[] ObjectToScaleXDist;			//Scale of this object
	private float[] ObjectToScaleYDist;			//Scale of this object
	
	private float IpadXAxisDist;					//Ipad x axis dist
	private float IpadYAxisDist;					//Ipad y axis dist
	
	//AWAKE
	public void Awake()
	{
		//Object Components
		Transform ThisTransform = gameObject.transform;
		Renderer ThisRenderer = gameObject.GetComponent<Renderer>();
		Collider ThisCollider = gameObject.GetComponent<Collider>();
		
		//Object Width
		if(UsingRenderer == true)		
		{
			posStart = ControlsCam.WorldToScreenPoint(ThisRenderer.bounds.min);
			posEnd = ControlsCam.WorldToScreenPoint(ThisRenderer.bounds.max);
		}
		else if(UsingRenderer == false)	
		{
			posStart = ControlsCam.WorldToScreenPoint(ThisCollider.bounds.min);
			posEnd = ControlsCam.WorldToScreenPoint(ThisCollider.bounds.max);
		}
		
		// This is the on-screen size in pixels of the renderer or collider bounds. Half of it is
		// added below so the edge, not the centre, sits at the margin.
		int Width = (int)Mathf.Abs(posEnd.x - posStart.x);
		int Height = (int)Mathf.Abs(posEnd.y - posStart.y);
		
		
		//Screen Components
		float ScreenWidth = Screen.width;
		float ScreenHeight = Screen.height;
		
		//X and Y Position
		int XStart = 0;
		// Both margins are scaled by screen height, so the X and Y gaps match in pixels. For
		// example, 2% of a 1080 px height is 21 px, and with a 100 px wide object XStart becomes
		// 71.
		if(ThisIsIpad == false) XStart = (int)((XAxisDist/100) * ScreenHeight);
		else if (ThisIsIpad == true) XStart = (int)((IpadXAxisDist/100) * ScreenHeight);
		XStart = (Width / 2) + (XStart);
		int YStart = 0;
        if (ThisIsIpad == false) YStart = (int)((YAxisDist / 100) * ScreenHeight);
        else if (ThisIsIpad == true) YStart = (int)((IpadYAxisDist / 100) * ScreenHeight);
        YStart = (Height / 2) + (YStart);
				
		//vectors
		Vector3 ObjectVector = ControlsCam.WorldToScreenPoint(ThisTransform.position);
		int XCenter;
		int YCenter;
		switch (SelectPosition)
		{
		case SelectedPosition.TopLeft :
			XCenter 	= XStart;
			YCenter 	= (int)(ScreenHeight-YStart);
			break;
		case SelectedPosition.TopRight :
			XCenter 	= (int)(ScreenWidth-XStart);
			YCenter 	= (int)(ScreenHeight-YStart);
			break;
		case SelectedPosition.BottomLeft :
			XCenter		= XStart;
			YCenter 	= YStart;
			break;
		case SelectedPosition.BottomRight :
			XCenter		= (int)(ScreenWidth- XStart);
			YCenter 	= YStart;
			break;
		case SelectedPosition.InTheMiddle :
			XCenter		= (int)(ScreenWidth/2);
			YCenter 	= (int)(ScreenHeight/2);
			break;
		case SelectedPosition.BottomMiddle :
			XCenter		= (int)(ScreenWidth/2);
			YCenter 	= YStart;
			break;
		case SelectedPosition.TopMiddle:
			XCenter		= (int)(ScreenWidth/2);
			YCenter 	= (int)(ScreenHeight-YStart);
			break;
		case SelectedPosition.LeftMiddle:
			XCenter		= XStart;
			YCenter 	= (int)(ScreenHeight/2);
			break;
		case SelectedPosition.RightMiddle:
			XCenter		= (int)(ScreenWidth-XStart);
			YCenter 	= (int)(ScreenHeight/2);
		break;
		default:
		// An unknown enum value puts the object's centre at the screen's bottom-left corner.
		XCenter = 0;
		YCenter = 0;
		break;
		}
		
		ObjectVector.x = XCenter;
		ObjectVector.y = YCenter;
		
		ThisTransform.position = ControlsCam.ScreenToWorldPoint(ObjectVector);
	}
}

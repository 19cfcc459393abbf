/// <summary>
/// Where FixedPosition5 places its object on the screen.
/// </summary>
public enum SelectedPosition
{
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight,
	InTheMiddle,
	BottomMiddle,
	TopMiddle,
	LeftMiddle,
	RightMiddle
}

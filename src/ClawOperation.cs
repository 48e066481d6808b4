//This class contains variables related to claw operation
public enum ClawOperation{
	MoveRight,
	MoveIn,
	MoveLeft,
	MoveOut,
	/// <summary>
	/// None has value 4 and is not first, so an unset field reads as MoveRight.
	/// </summary>
	None,
	MoveClawDown,
	MoveUp,
	MoveOutAuto,
	MoveLeftAuto


}

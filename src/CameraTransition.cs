//This enum defines transition type of camera
public enum CameraTransition
{
	/// <summary>
	/// Starting is zero, so a field of this type that is never set reads as Starting.
	/// </summary>
	Starting,
	Resetting,
}

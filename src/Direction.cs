/// <summary>
/// Names six directions in opposing pairs, plus None for no direction.
/// </summary>
public enum Direction{
	Left,
	Right,
	In,
	Out,
	Up,
	Down,
	None
}

/// <summary>
/// Names the two states a panel can be in: open or closed.
/// </summary>
public enum PanelState{
	Open,
	Closed,
}

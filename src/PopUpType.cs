/// <summary>
/// Distinguishes critical popups from normal ones, as a serializable Unity value.
/// </summary>
[System.Serializable]
public enum PopUpType{
	CriticalPopUp,
	NormalPopUp
}

//Gives the option for user selection at game end situations
//USed at Lost or Winning at loading next screen

public enum EndGameUserSelection{
	/// <summary>
	/// GoToHome is zero, so an unset selection defaults to going home.
	/// </summary>
	GoToHome,
	PlayAgain
}

//This enum defines game state
public enum GameState{

	//This defines we have instantiated the object and when the game starts.
	Instantiate,

	//This define the game is in sliding state
	Sliding,

	//This default the game is in falling state
	Falling,

	//This defines the game is paused
	Paused,

	//This defines the game is stopped
	Stop,

	//This defines the game over state
	GameOver
}

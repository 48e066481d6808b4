using UnityEngine;



//This enum class contains list of audio channels which is available
// Suppose we want to play backgound play, we will call this class and parameterize the backgroud from this enum
public enum Audio
{
	//This enum defines the backgroud play name
	BackgroundMain,

	//This enum defines the button pressed sound
	Loading,

	//This enum defines the game won sound
	Win,

	//This enum defines the game lost sound
	Lose,

	//This enum contains sound effect related to KeyMasterGame
	KeyMaster,

	//This enum defines the claw grab sound
	ClawGrab,

	//This enum defines the enum which is not available
	//We mostly use this enum when initializing variable of this type in order that it doesn't hold invalid value
	None=-1,
}

//This enum determines the game type
public enum Game
{
	/// <summary>
	/// Only None is -1, so Stacker is zero and is the default for an unset field, not None.
	/// </summary>
	None=-1,

	//this enum defines the stacker game
	Stacker,

	//this enum defines the keyMaster game
	KeyMaster,

	//this enum defines the big bass game
	BigBassWheel,

	//this enum defines the ball drop game
	BallDrop,

	//this enum defines the claw game
	Claw,

	//this enum defines the claw 2d game
	Claw2d,

	//this enum defines the ticket claw game
	TicketClaw


}

//Defines what are the player details which can be pickup from the PlayerPrefs
//Mostely used to determines the attributes of the PlayerPrefs 
public enum PlayerDataType
{
	/// <summary>
	/// These members name PlayerPrefs entries, so renaming or reordering them can stop values saved
	/// earlier from being found.
	/// </summary>
	UniqueID,
	Name,
	Sex,
	Country,
	Picture,
	FacebookID,
	FirstName,
	LastName,
	EmailID,
	AreaCode,
	ContactNumber,
	CoinCount,
	TicketCount,
	MusicState,
	SFXState,
	BirthMonth,
	BirthDate,
	RegistrationStatus,
	ProfileCreated,
	PendingPrizeOrderStatus,
	PendingTicketOrderStatus,
	PendingTicketsAmount,
	PendingTicketsOrderGameName,
	PendingOrderID,
	PendingOrderType,
	PendingOrderGameName,
	State,
	FacebookConnected,
	AddressLine1,
	AddressLine2,
	City,
	Zipcode,
	Claw2dGamePlayCount,
	BombStatus,
	EarthquakeStatus,
	MilkStatus
}

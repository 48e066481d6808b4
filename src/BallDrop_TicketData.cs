public enum BallDrop_TicketData{
	/// <summary>
	/// None is -1, so the real entries start at zero with Ticket_1.
	/// </summary>
	None=-1,
	Ticket_1=0,
	Tickets_2,
	Tickets_3,
	Tickets_4,
	Tickets_5,
	Tickets_7,
	Tickets_8,
	Tickets_10,
	Tickets_15,
	Tickets_25,
	Tickets_50,
	//only for logic code and not for any assets.
	MinorJackpot,
	MysteryValue,
	DropBonusBalls,
	AddBonusBalls,
	GarlaRioJackpot
}

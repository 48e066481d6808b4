using System;
using UnityEngine;

//This is initialization of acheiving Different ticket score based on angle


//Mentions enums of ticket type 1X4

//this enum contains the ticket data 
//etails corresponding ticket which we require
[System.Serializable]
public enum SpinWinTicketType{
    /// <summary>
    /// Values count from zero in this order, and Unity saves serialized enums such as
    /// ResetCountData.spinWinTicketType as these numbers, so inserting or reordering members remaps
    /// saved entries.
    /// </summary>
    Tickets_10,
    Tickets_40,
    Tickets_50,
    Tickets_70,
    Tickets_80,
    Tickets_100,
    Tickets_500,
    Tickets_1000,
    Tickets_1500,
    Tickets_1000_4_upper,
    Tickets_1000_4_lower,
    Tickets_1500_4_upper,
    Tickets_1500_4_lower
}

//this data structure holds information in order to determine the reset count fo spin wheel count
[System.Serializable]
public struct ResetCountData{
    //this contains information about the ticket type
    [SerializeField]
    public SpinWinTicketType spinWinTicketType;

    //this contains reset count of the ticket
    [SerializeField]
    public int resetCount;
}

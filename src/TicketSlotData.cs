using UnityEngine;

//this script improvises the indexing of the ticket range as per angle obtained
[System.Serializable]
public struct TicketSlotData{

    //this defines the minimum limit of the range
    [SerializeField]
    public float minimumAngle;

    //this defines the maximum limit of the range
    [SerializeField]
    public float maximumAngle;

    //this contains list of ticket
    [SerializeField]
    public int numberOfTickets;
}

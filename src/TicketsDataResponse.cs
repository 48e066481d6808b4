/*
 * Holds the parsed ticket-data reply; each Tickets entry becomes one spawned roll's ticket count.
 */
using System.Collections.Generic;

public class TicketsDataResponse
{
    public List<int> Tickets;
}

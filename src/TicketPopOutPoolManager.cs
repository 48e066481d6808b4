/*
 * Pool subclass that stores itself in a static field once its pool is filled.
 */
using UnityEngine;

public class TicketPopOutPoolManager : ObjectPoolManager
{
	public static TicketPopOutPoolManager m_ticketPopOutPoolManager;
	protected override void Awake()
	{
	base.Awake();
	m_ticketPopOutPoolManager = this;
	}
}

/*
 * Pool subclass that stores itself in a static field after filling its pool.
 */
using UnityEngine;

public class LifterPoolManager : ObjectPoolManager 
{

	public static LifterPoolManager m_lifterPoolManagerInstance;

	protected override void Awake()
	{
		base.Awake();
		m_lifterPoolManagerInstance = this;
	}
}

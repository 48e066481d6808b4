/*
 * Pool subclass that stores itself in a static field after the base pool fills.
 */
using UnityEngine;


public class BallPoolManager : ObjectPoolManager
{
    public static BallPoolManager m_ballPoolManagerInstance;

	protected override void Awake()
	{
		base.Awake();
        m_ballPoolManagerInstance = this;
	}

}

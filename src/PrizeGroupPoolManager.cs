/*
 * Pool subclass that stores itself in a static field after its base pool fills; Start does
 * nothing.
 */
using UnityEngine;

public class PrizeGroupPoolManager : ObjectPoolManager
{
	public static PrizeGroupPoolManager m_prizeGroupPoolManager;
	void Start () {
		
	}

	protected override void Awake()
	{
	  base.Awake();
	  m_prizeGroupPoolManager = this;
	}
}

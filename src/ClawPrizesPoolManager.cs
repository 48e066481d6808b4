using UnityEngine;

public class ClawPrizesPoolManager : ObjectPoolManager
{
    public static ClawPrizesPoolManager m_clawPrizesPoolManager;

    protected override void Awake()
    {
        base.Awake();
        // Set after base.Awake so the pool is filled before other scripts read it.
        m_clawPrizesPoolManager = this;
    }
}

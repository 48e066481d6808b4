/*
 * Reports a win to the scene's Claw2dScript, passing the object itself, whenever a collider tagged
 * Claw2d_gift enters this object's 2D trigger.
 */
using UnityEngine;

public class Claw2dWinTrigger : MonoBehaviour 
{
	private Claw2dScript m_claw2DScript;
	void Start () 
	{
		m_claw2DScript = FindObjectOfType<Claw2dScript>();
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.CompareTag("Claw2d_gift"))
		{
			m_claw2DScript.WonPrize(collision.gameObject);
		}
	}
}

/*
 * Reports a prize win to the scene's GameScreenScript when something tagged with m_tag collides
 * with this object.
 */
using UnityEngine;

public class CollisionManager : MonoBehaviour 
{
	[SerializeField] public string						    	m_tag;
	public	GameScreenScript								m_claw3DScript;
	void Awake () 
	{
		m_claw3DScript = FindObjectOfType<GameScreenScript>();
	}

	private void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.CompareTag(m_tag))
		{
			// Only the tag ClawGiftBox leads to a win; any other matching tag is ignored.
			switch(m_tag)
			{
			case "ClawGiftBox":
				m_claw3DScript.WonPrize(collision.gameObject);
				break;
			default:
				break;
			}
		}
	}
}

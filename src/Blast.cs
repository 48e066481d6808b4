/*
 * Pushes 2D bodies tagged Claw2d_gift away with an explosion impulse, then hides the dynamite mesh
 * and spark and destroys the object; Start hands BlastEffect with 5 seconds to WaitAndCall, which
 * gets DisableObject with 1 second.
 */
using UnityEngine;

public class Blast : MonoBehaviour 
{
	[SerializeField]
	private float m_radius;
	[SerializeField]
	private float m_power;
	[SerializeField]
	private float m_upForce;
	[SerializeField]
	private Animator m_boomAnimator;
	[SerializeField]
	private GameObject m_spark;
	private MeshRenderer m_dynamiteMeshRenderer;

	// Use this for initialization
	void Start () 
	{
		m_dynamiteMeshRenderer = GetComponent<MeshRenderer>();
		this.WaitAndCall(5f, BlastEffect);
	}

	private void BlastEffect()
	{
		var objectColliders = Physics2D.OverlapCircleAll(transform.position, m_radius);

		foreach(Collider2D each in objectColliders)
		{
			var rigidBody = each.GetComponent<Rigidbody2D>();
			// Colliders without a Rigidbody2D or without the tag are skipped, so with no match the
			// Boom trigger is never set.
			if(rigidBody && rigidBody.CompareTag("Claw2d_gift") )
			{
				m_boomAnimator.SetTrigger("Boom");
				rigidBody.AddExplosionForce(m_power, transform.position,m_radius, ForceMode2D.Impulse);
			}
		}
		m_dynamiteMeshRenderer.enabled = false;
		m_spark.SetActive(false);
		this.WaitAndCall(1f, DisableObject);
	}

	void DisableObject()
	{
		Destroy(gameObject);
	}
}

/*
 * Shakes this object in random jitters kept inside four platform bounds while a coroutine hits
 * nearby gifts with explosion impulses, cycling through the end points. ShakeOn captures the
 * return point and schedules the shake and its end; ShakeOff clears the shared m_shakeOn flag,
 * which stops both the jitter and the coroutine, and eases the object back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShakeEffect : MonoBehaviour 
{
	[SerializeField] private bool 									m_shakeOn;
	[SerializeField] private float									m_shakePower;
	[SerializeField] private float									m_shakeTime;
	[SerializeField] private float									m_explosionForce;
	[SerializeField] private List<GameObject>						m_endPointsGift;
	[SerializeField] private Transform								m_platformUpperBound;
    [SerializeField] private Transform								m_platformLowerBound; 
    [SerializeField] private Transform								m_platformLeftBound; 
    [SerializeField] private Transform								m_platformRightBound; 
	
	private Vector3													m_originPosition;
	private List<Vector3>											m_directions;
	private Rigidbody2D												m_rigidBody;
	
	void Start () 
	{
		m_directions = new List<Vector3>();
		m_directions.Add(Vector3.left);
		m_directions.Add(Vector3.right);
		m_directions.Add(Vector3.up);
		m_directions.Add(Vector3.down);

		m_originPosition = transform.position;
		m_rigidBody = GetComponent<Rigidbody2D>();
	}

	private void LateUpdate()
	{
		if(m_shakeOn)
		{
			// Each frame adds a random offset up to m_shakePower from the current position, not
			// the origin, so the object wanders; the clamp keeps x between the left and right
			// bounds and y between the lower and upper ones.
			Vector2 deltaPos = Random.insideUnitCircle * m_shakePower;
			transform.position = new Vector3(Mathf.Clamp(transform.position.x + deltaPos.x, m_platformLeftBound.position.x, m_platformRightBound.position.x), 
			Mathf.Clamp(transform.position.y + deltaPos.y, m_platformLowerBound.position.y, m_platformUpperBound.position.y),
			transform.position.z);
		}
	}

	private IEnumerator Shake()
	{
		m_shakeOn = true;
		int currentTarget = 0;
		while(m_shakeOn)
		{
			// Needs at least one end point. Every 0.25 s one end point is used: gift bodies within
			// radius 20 get an impulse, then the index wraps, e.g. with three points 0, 1, 2, 0.
			Collider2D[] collidedColliders = Physics2D.OverlapCircleAll(m_endPointsGift[currentTarget].transform.position, 20f);
			foreach(Collider2D collidedCollider in collidedColliders)
			{
				Rigidbody2D rigidBody = collidedCollider.GetComponent<Rigidbody2D>();
				if (rigidBody && rigidBody.CompareTag("Claw2d_gift"))
				{
					rigidBody.AddExplosionForce(m_explosionForce, m_endPointsGift[currentTarget].transform.position, 15f, ForceMode2D.Impulse);
				}
			}
			currentTarget += 1;
			if(currentTarget == m_endPointsGift.Count)
			{
				currentTarget = 0;
			}
			yield return new WaitForSeconds(0.25f);
		}
	}

	public void ShakeOn()
	{
		m_originPosition = transform.position;
		// The shake begins one second after the call, and ShakeOff is timed from that start.
		MonobehaviourExtended.WaitAndCall(this, 1f, () => { StartCoroutine(Shake()); });
		MonobehaviourExtended.WaitAndCall(this, 1f + m_shakeTime, ShakeOff);
		
	}

	public void ShakeOff()
	{
		m_shakeOn = false;
		StartCoroutine(ResetPosition());
	}

	/// <summary>
	/// Eases from wherever the shake left the object back to the position saved in ShakeOn; timer
	/// grows by deltaTime/0.5, so the trip takes about half a second, roughly 30 frames at 60 fps.
	/// </summary>
	private IEnumerator ResetPosition()
	{
		Vector3 initialPos = transform.position;
		float timer = 0;
		while(timer <= 1)
		{
			transform.position = Vector3.Lerp(initialPos, m_originPosition, timer);
			timer += Time.deltaTime/0.5f;
			yield return new WaitForEndOfFrame();
		}
		// The last lerp can stop just short of the target, so the position is set exactly at the
		// end.
		transform.position = m_originPosition;
	}

}

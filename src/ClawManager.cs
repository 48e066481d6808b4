/*
 * Forwards AnimationEnded calls to the listeners assigned to AnimationEnd in the editor.
 */
using UnityEngine;
using UnityEngine.Events;

public class ClawManager : MonoBehaviour
{
	[SerializeField]
	private UnityEvent AnimationEnd;

	private Rigidbody2D m_rigidBody;

	void Awake()
	{
		m_rigidBody = GetComponent<Rigidbody2D>();
	}

	public void AnimationEnded()
	{
		AnimationEnd.Invoke();
	}
}

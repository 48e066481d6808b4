using UnityEngine;

//A limit of the claw machine: while the claw touches it, the claw may not move in its direction
public class ClawLimitTrigger : MonoBehaviour
{
	[SerializeField] private string					m_tag;
	[SerializeField] private ClawOperation			m_operation;

	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag(m_tag))
		{
			FindObjectOfType<ClawLogic>().RestrictMovement(m_operation);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if(other.CompareTag(m_tag))
		{
			FindObjectOfType<ClawLogic>().UnrestrictMovement(m_operation);
		}
	}
}

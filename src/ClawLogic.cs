/*
 * Drives a physics claw whose state is m_currentClawOperation, with the Rigidbody constraint flags
 * and the restricted-operation list as shared state. Update pushes the claw each frame in the
 * current manual direction unless that direction is restricted, and holds it still in None.
 * StartGame opens the controls; ChangeClawOperation with MoveClawDown locks the controls, frees
 * only the vertical axis and lets gravity drop the claw until it stops, then triggers the grab
 * animation. ResetClawPosition runs the return trip (up, then forward, then along +x), each leg
 * ending once its move is restricted, then releases and ends the game four seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClawLogic : MonoBehaviour 
{
	[SerializeField] private float							m_minimumTime;
	[SerializeField] private float							m_maximumTime;
	[SerializeField] private GameScreenScript				m_gameScreenScript;
	[SerializeField] private Rigidbody 						m_claw;
	[SerializeField] private float 							m_speed;
	[SerializeField] private Animator						m_clawAnimator;
	[SerializeField] private List<Image>					m_joystickImages;
	[SerializeField] private Image							m_joyStickRealImage;
	[SerializeField] private JoystickResult					m_joystickResult;
	[SerializeField] private Button							m_grabButton;
	[SerializeField] private Image 							m_inputBlocker;
	[SerializeField] private List<Collider>					m_clawColliders;
	
	private Vector3 										m_initialClawPosition;
	private ClawOperation									m_currentClawOperation;
	[SerializeField]private List<ClawOperation>				m_currentRestrictedClawOperation;
	public	bool[]											directionsToFreeze;
	private void Awake()
	{
		m_currentRestrictedClawOperation = new List<ClawOperation>();
		m_initialClawPosition = m_claw.gameObject.transform.position;
		Initialization();
		directionsToFreeze = new bool[4];
	}

	/// <summary>
	/// Puts the machine in its locked, idle state: operation None (so Update holds the claw still),
	/// the input blocker half visible and catching raycasts, grab and joystick disabled, and claw
	/// colliders re-enabled in case ResetClawPosition switched them off.
	/// </summary>
	private void Initialization()
	{
		m_currentClawOperation = ClawOperation.None;
		m_inputBlocker.CrossFadeAlpha(.5f, .1f, false);
		m_inputBlocker.raycastTarget = true;
		m_grabButton.interactable = false;
		SwitchJoystick(false);
		ChangeClawCollidersState(true);
	}

	private void OnEnable()
	{
		GameData.ResetCurrentGame.AddListener(ResetGame);
	}

	private void OnDisable()
	{
		GameData.ResetCurrentGame.RemoveListener(ResetGame);
	}

	public void StartGame()
	{
		// Only vertical position is frozen, so joystick forces move the claw in X and Z at a fixed
		// height.
		AddConstraint(RigidbodyConstraints.FreezePositionY);
		m_inputBlocker.CrossFadeAlpha(0, 1, false);
		m_inputBlocker.raycastTarget = false;
		m_grabButton.interactable = true;
		SwitchJoystick(true);
	}

	private void SwitchJoystick(bool state)
	{
		m_joystickResult.SetJoystickInteractivity(state);

		foreach(Image eachImage in m_joystickImages)
		{
			eachImage.raycastTarget = state;
		}

		if(state == true)
		{
			m_joyStickRealImage.CrossFadeAlpha(1, .5f, false);
		}
		else
		{
			m_joyStickRealImage.CrossFadeAlpha(0.5f, .5f, false);
		}
	}

	public void ChangeClawOperation(int clawOperation)
	{
		// The int is cast straight to ClawOperation; only MoveClawDown has extra steps here, and
		// any other value just becomes the operation that Update acts on.
		m_currentClawOperation = (ClawOperation)clawOperation;
		switch(m_currentClawOperation)
		{
		case ClawOperation.MoveClawDown:
			m_grabButton.interactable = false;
			SwitchJoystick(false);
			// X and Z are frozen and Y freed so the drop is straight down under gravity; Update
			// has no case for MoveClawDown, so it adds no force during the drop.
			AddConstraint(RigidbodyConstraints.FreezePositionX);
			AddConstraint(RigidbodyConstraints.FreezePositionZ);
			RemoveConstraint(RigidbodyConstraints.FreezePositionY);
			MoveClawDown();
			break;
		default:
			break;
		}
	}

	private void MoveClawDown()
	{
		// Velocity is zeroed first so leftover sideways motion does not carry into the drop.
		StopMovingClaw();
		StartCoroutine(DownMovementCoroutine());
	}

	private IEnumerator DownMovementCoroutine()
	{
		m_claw.useGravity = true;
		// The wait lets gravity build speed: right after StopMovingClaw the velocity is zero, so
		// checking at once would end the loop immediately and grab at the top.
		yield return new WaitForSeconds(2.0f);

		// The grab waits until the claw's speed is exactly zero.
		while(m_claw.velocity.magnitude > 0)
		{
			yield return new WaitForEndOfFrame();
		}

		PlayClawGrabAnimation();
	}

	private void MoveClawOut()
	{
		m_claw.AddForce(Vector3.forward * m_speed, ForceMode.Force);
	}

	private void MoveClawLeft()
	{
		m_claw.AddForce(Vector3.right * m_speed, ForceMode.Force);
	}

	private void MoveClawRight()
	{
		m_claw.AddForce(Vector3.left * m_speed, ForceMode.Force);
	}

	private void MoveClawInside()
	{
		m_claw.AddForce(Vector3.back * m_speed, ForceMode.Force);
	}

	public void ResetClawPosition()
	{
		StartCoroutine(ResetClawPositionCoroutine());
		// When the first entry of GameData.CurrentGameOpportunity is "0", the claw colliders are
		// switched off after a random delay between m_minimumTime and m_maximumTime while the
		// return trip runs; Initialization turns them back on.
		if(GameData.CurrentGameOpportunity[0].Equals("0"))
			MonobehaviourExtended.WaitAndCall(this, Random.Range(m_minimumTime, m_maximumTime), () => { ChangeClawCollidersState(false); });
	}

	private void ChangeClawCollidersState(bool state)
	{
		foreach(Collider eachCollider in m_clawColliders)
		{
			eachCollider.enabled = state;
		}	
	}

	/// <summary>
	/// Starts one frame later, frees Y and pushes up every frame until MoveUp appears in the
	/// restricted list, which hands over to MoveOutAuto.
	/// </summary>
	private IEnumerator ResetClawPositionCoroutine()
	{
		yield return new WaitForEndOfFrame();
		RemoveConstraint(RigidbodyConstraints.FreezePositionY);
		m_currentClawOperation = ClawOperation.MoveUp;
		while(m_currentClawOperation == ClawOperation.MoveUp)
		{
			if(m_currentRestrictedClawOperation.Exists(operation => operation == ClawOperation.MoveUp))
			{
				StopMovingClaw();
				m_currentClawOperation = ClawOperation.MoveOutAuto;
				break;
			}
			else
			{
				m_claw.AddForce(Vector3.up * m_speed, ForceMode.Force);
			}
			
			yield return new WaitForEndOfFrame();
		}

		// After the upward leg: stop, lock the height, and free X and Z so the horizontal legs can
		// move.
		StopMovingClaw();
		AddConstraint(RigidbodyConstraints.FreezePositionY);

		RemoveConstraint(RigidbodyConstraints.FreezePositionX);
		RemoveConstraint(RigidbodyConstraints.FreezePositionZ);
		// If the upward leg ended because the operation was changed from outside, this waits frame
		// by frame until it becomes MoveOutAuto; after a restriction break it passes at once.
		while(true)
		{
			if(m_currentClawOperation == ClawOperation.MoveOutAuto)
			{
				break;
			}
			
			yield return new WaitForEndOfFrame();
		}
		// Pushes forward until MoveOut is restricted, then hands over to MoveLeftAuto.
		while(m_currentClawOperation == ClawOperation.MoveOutAuto)
		{
			if(m_currentRestrictedClawOperation.Exists(operation => operation == ClawOperation.MoveOut))
			{
				StopMovingClaw();
				m_currentClawOperation = ClawOperation.MoveLeftAuto;
				break;
			}
			else
			{
				m_claw.AddForce(Vector3.forward * m_speed, ForceMode.Force);
			}
			yield return new WaitForEndOfFrame();
		}
		StopMovingClaw();
		AddConstraint(RigidbodyConstraints.FreezePositionY);

		// Waits the same way for MoveLeftAuto before the last leg.
		while(true)
		{
			if(m_currentClawOperation == ClawOperation.MoveLeftAuto)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		while(m_currentClawOperation == ClawOperation.MoveLeftAuto)
		{
			// The last leg pushes along +x until MoveLeft is restricted; it stops the claw but
			// leaves the operation as MoveLeftAuto.
			if(m_currentRestrictedClawOperation.Exists(operation => operation == ClawOperation.MoveLeft))
			{
				StopMovingClaw();
				break;
			}
			else
			{
				m_claw.AddForce(Vector3.right * m_speed, ForceMode.Force);
			}
			yield return new WaitForEndOfFrame();
		}
		StopMovingClaw();

		yield return new WaitForEndOfFrame();
		PlayClawOpenAnimation();
		// EndGame runs four seconds after the Release trigger is set.
		MonobehaviourExtended.WaitAndCall(this, 4, EndGame);
	}

	public void StopMovingClaw()
	{
		// Chained assignment: both angular and linear velocity become zero.
		m_claw.angularVelocity = m_claw.velocity = Vector3.zero;
	}

	/// <summary>
	/// Constraints are bit flags: OR sets one flag and keeps the others, e.g. FreezePositionY plus
	/// FreezePositionX gives both; RemoveConstraint ANDs with the complement to clear only that
	/// flag.
	/// </summary>
	public void AddConstraint(RigidbodyConstraints constraint)
	{
		m_claw.constraints |= constraint;
	}

	public void RemoveConstraint(RigidbodyConstraints constraint)
	{
		m_claw.constraints &= ~constraint;
	}

	public void ChangeClawOperation(ClawOperation operation)
	{
		// Sets the state only, without the constraint or UI changes of the int overload; the
		// return coroutine's waits poll this value.
		m_currentClawOperation = operation;
	}

	public ClawOperation GetCurrentClawOperation()
	{
		return m_currentClawOperation;
	}

	private void EndGame()
	{
		m_gameScreenScript.EndGame();
	}

	public void PlayClawGrabAnimation()
	{
		// Gravity is switched off and velocity zeroed so the claw stays where it landed while the
		// Grab animation plays.
		m_claw.useGravity = false;
		StopMovingClaw();
		m_clawAnimator.SetTrigger("Grab");
	}

	private void PlayClawOpenAnimation()
	{
		m_clawAnimator.SetTrigger("Release");
	}

	public void ResetGame()
	{	
		// Reached through GameData.ResetCurrentGame, subscribed in OnEnable and removed in
		// OnDisable.
		Initialization();
		m_joystickResult.Initializer();
	}

	public void RestrictMovement(ClawOperation operation)
	{
		// Duplicates are allowed; List.Remove in UnrestrictMovement drops one copy per call, so a
		// move stays restricted until every Restrict has a matching Unrestrict.
		m_currentRestrictedClawOperation.Add(operation);
	}

	public void UnrestrictMovement(ClawOperation operation)
	{
		if(m_currentRestrictedClawOperation.Exists(selectedOperation => selectedOperation == operation))
		{
			m_currentRestrictedClawOperation.Remove(operation);
		}
	}

	private void Update()
	{
		// Runs once per frame, so the ForceMode.Force push repeats every frame while the operation
		// lasts; operations without a case, such as MoveClawDown and the auto moves, get no force
		// here.
		switch(m_currentClawOperation)
		{
		case ClawOperation.MoveLeft:
			bool restrictedL  = m_currentRestrictedClawOperation.Exists(restrictedOperation => restrictedOperation == ClawOperation.MoveLeft);
			if(restrictedL == false)
			{
				MoveClawLeft();
			}
			break;
		
		case ClawOperation.MoveRight:
			bool restrictedR  = m_currentRestrictedClawOperation.Exists(restrictedOperation => restrictedOperation == ClawOperation.MoveRight);
			if(restrictedR == false)
			{
				MoveClawRight();
			}
			break;
		
		case ClawOperation.MoveIn:
			bool restrictedI  = m_currentRestrictedClawOperation.Exists(restrictedOperation => restrictedOperation == ClawOperation.MoveIn);
			if(restrictedI == false)
			{
				MoveClawInside();
			}
			break;
		
		case ClawOperation.MoveOut:
			bool restrictedO  = m_currentRestrictedClawOperation.Exists(restrictedOperation => restrictedOperation == ClawOperation.MoveOut);
			if(restrictedO == false)
			{
				MoveClawOut();
			}
			break;

		case ClawOperation.None:
			// In None the claw is held in place by zeroing its velocity whenever it is non-zero.
			if(m_claw.velocity.magnitude != 0)
			{
				StopMovingClaw();
			}
			break;
		}
	}
}

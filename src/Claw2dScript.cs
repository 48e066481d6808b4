/*
 * Runs a 2D claw-machine round. StartGame advances the stored play count, reads from GameData
 * whether this round may win, fills free places with pooled prize boxes and enables the joystick.
 * UI calls to ChangeClawOperation push the claw with physics impulses until WaitingForGrab locks
 * the controls and spins a power wheel whose stop angle comes from the super or normal ranges;
 * when the wheel stops, the grab plays. ResetClawPosition drives the claw home and then ends the
 * round, while FixedUpdate holds it still in None or WaitingForGrab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Claw2dScript : PrizeGameScreenScript {

	#region PUBLIC_AND_SERIALIZED_FIELDS
	[SerializeField] private Rigidbody2D m_claw;
	[SerializeField] private GameObject m_giftsParent;

	[SerializeField] private float m_speed;
	[SerializeField] private float m_rotationSpeed;

	[SerializeField] private Animator m_clawAnimator;

	[SerializeField] private Transform m_backgroundTransform;
	[SerializeField] private Transform m_wheelTransform;
	[SerializeField] private Transform m_bombTransform;

	[SerializeField] private Animator m_spinningWheelAnimator;

	/// <summary>
	/// Angle ranges in degrees for the wheel's final z rotation; SpinWheel picks one entry from the
	/// super list when m_opportunity is set and from the normal list otherwise.
	/// </summary>
	[SerializeField] private List<Claw2DSpinWheelOptions> m_superPowerAngles;
	[SerializeField] private List<Claw2DSpinWheelOptions> m_normalPowerAngles;

	[SerializeField] private GameObject m_bomb;

	[SerializeField] private Animator m_jumpingCow;

	[SerializeField] private List<Transform> m_initialGiftBoxPlaces;

	[SerializeField] private Image m_UIBlocker;
	[SerializeField] private List<Image> m_joystickImages;
	[SerializeField] private Image m_joyStickRealImage;
	[SerializeField] private JoystickResult m_joystickResult;

	/// <summary>
	/// Expected in the order bomb, earthquake, milk, since
	/// SetAllPowerUpsVisibilityAccordingToUsedUpStatus reads the stored statuses into indexes 0, 1
	/// and 2.
	/// </summary>
	[SerializeField] private List<PowerUpsData> m_powerUps;

	[SerializeField] private Button m_grabButton;

	[SerializeField] private Animator m_messageBar;
	[SerializeField] private Text m_messageBarText;

	/// <summary>
	/// Enabled while holding a gift; PlayClawGrabAnimation may switch them off during a grab, and
	/// Initializer turns them back on.
	/// </summary>
	[SerializeField] private List<Collider2D> m_tongsCollider;

	[SerializeField] private PowerUps m_redArea;

	[SerializeField] private GameObject m_rightWall;

	/// <summary>
	/// Cap on how many prize boxes InsertGiftImagesInGiftBoxes places; m_initialGiftBoxPlaces needs
	/// at least this many entries, because each placed box takes one place away.
	/// </summary>
	[SerializeField] private int m_maximumPrize;
	#endregion PUBLIC_AND_SERIALIZED_FIELDS

	#region PRIVATE_FIELDS
	private Claw2DSpinWheelOptions m_currentClaw2DSpinWheelOption;
	/// <summary>
	/// True when the round is allowed to win: it selects the super-power wheel ranges and keeps the
	/// tongs' colliders on after the grab.
	/// </summary>
	private bool m_opportunity;

	/// <summary>
	/// Recorded in Start; ResetClawPositionCoroutine drives the claw back until it reaches this y,
	/// then this x.
	/// </summary>
	private Vector3 m_initialClawPosition;

	/// <summary>
	/// ChangeClawOperation casts UI ints to this enum, so member order is the value callers send:
	/// MoveRight is 0 and WaitingForGrab is 8.
	/// </summary>
	public enum Claw2DOperation {
		MoveRight,
		MoveLeft,
		Grabbing,
		MoveUp,
		MoveDown,
		None,
		MoveUpAuto,
		MoveLeftAuto,
		WaitingForGrab
	};
	private Claw2DOperation m_currentClawOperation;

	private float m_wheelFinalAngle;
	private int m_numberOfTurns;

	private Vector3 m_currentRotation;
	private List<GameObject> m_giftBoxGameObjects;
	/// <summary>
	/// Working copy of the gift places; a place is removed once filled so no two boxes share one.
	/// </summary>
	private List<Transform> m_giftBoxPlacesDuplicate;

	private bool m_verticalMovementFreezed;
	private string m_messageBarTextValue;

	/// <summary>
	/// Set by the milk power-up; SpinWheel then leaves the wheel where it is instead of drawing a
	/// new angle.
	/// </summary>
	private bool m_isSuperPowerMilk;
	#endregion PRIVATE_FIELDS

	// PUBLIC_METHODS

	[System.Serializable]
	public class Claw2DSpinWheelOptions {
		/// <summary>
		/// Bounds in degrees for the wheel's resting angle, before the full turns are added.
		/// </summary>
		public float min, max;
	}

	[System.Serializable]
	public class PowerUpsData {
		public Button button;
		private bool usedUp;

		/// <summary>
		/// True makes the button clickable; the setter keeps the button's interactable state in
		/// step with the flag.
		/// </summary>
		public bool UsedUp {
			get { return usedUp; }
			set { usedUp = value; button.interactable = value; }
		}
	}



	#region EVENT_HANDLING_METHODS
	protected override void Start () {
		base.Start ();
		// Moves the background to the x of the camera view's left edge while keeping its own y and
		// z.
		Vector3 backgroundPosition = m_backgroundTransform.position;
		m_backgroundTransform.position = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0.5f, -0.5f));
		backgroundPosition.x = m_backgroundTransform.position.x;
		m_backgroundTransform.position = backgroundPosition;

		m_initialClawPosition = m_claw.transform.position;
	}

	protected override void Awake () {
		// Runs before base.Awake so the prize panel settings are already in GameData when
		// base.Awake runs.
		SetRequiredGameData ();
		base.Awake ();
		Initializer ();

		m_giftBoxGameObjects = new List<GameObject> ();
		m_giftBoxPlacesDuplicate = new List<Transform> ();
	}

	/// <summary>
	/// Puts claw and UI into the waiting state used on load and by ResetGame: operation None, five
	/// extra wheel turns, a dimmed overlay that blocks input, joystick and grab button off, tongs
	/// and red area armed.
	/// </summary>
	private void Initializer () {
		m_currentClawOperation = Claw2DOperation.None;
		m_currentRotation = new Vector3 ();
		m_numberOfTurns = 5;

		m_UIBlocker.CrossFadeAlpha (0.6f, 0.5f, false);
		m_UIBlocker.raycastTarget = true;

		FreezeHorizontalMovement (false);

		m_grabButton.interactable = false;

		m_rightWall.SetActive (true);

		m_isSuperPowerMilk = false;

		SwitchJoystick (false);

		foreach (Collider2D collider in m_tongsCollider) {
			collider.enabled = true;
		}

		m_redArea.SetDetectTrigger (true);
	}

	protected override void OnEnable () {
		base.OnEnable ();
		GameData.StartButtonPressed.AddListener (StartGame);
		GameData.ResetCurrentGame.AddListener (ResetGame);
	}

	protected override void OnDisable () {
		base.OnDisable ();
		GameData.StartButtonPressed.RemoveListener (StartGame);
		GameData.ResetCurrentGame.RemoveListener (ResetGame);
	}
	#endregion EVENT_HANDLING_METHODS

	#region CUSTOM_METHODS
	private void StartGame () {
		// The stored count cycles from 1 to 5: a stored 4 becomes 5, while a stored 5 becomes 1
		// and first restores all three power-ups, so they return every fifth game.
		int currentPlayCount = System.Convert.ToInt32 (m_gameManager.GetIndividualPlayerData (PlayerDataType.Claw2dGamePlayCount));

		if (currentPlayCount == 5) {
			SetAllPowerUpsUseability (true);
			currentPlayCount = 1;
		}
		else {
			currentPlayCount++;
		}
		m_gameManager.SetIndividualPlayerData (PlayerDataType.Claw2dGamePlayCount, currentPlayCount.ToString ());

		// m_opportunity is true only when the first entry of CurrentGameOpportunity equals "1".
		m_opportunity = GameData.CurrentGameOpportunity [0].Equals ("1") ? true : false;

		m_UIBlocker.CrossFadeAlpha (0, 0.5f, false);
		m_UIBlocker.raycastTarget = false;

		// Gifts are placed only when no tagged gift exists under the parent, so boxes left from
		// earlier rounds stay in place.
		if (GetChildObject (m_giftsParent.transform, "Claw2d_gift") == null) {
			InsertGiftImagesInGiftBoxes ();
		}

		SwitchJoystick (true);
		SetAllPowerUpsVisibilityAccordingToUsedUpStatus ();
	}

	private void SetRequiredGameData () {
		GameData.prizesPanelType = PanelType.Right;
		GameData.initialPrizesPanelState = PanelState.Open;
	}

	private void InsertGiftImagesInGiftBoxes () {
		m_giftBoxPlacesDuplicate.AddRange(m_initialGiftBoxPlaces);

		int totalPrizes = 0;
		// Passes needed to reach the cap: with m_maximumPrize 10 and 4 prize groups, ceil(10 / 4)
		// = 3 passes give up to 12 slots, and the check below returns after the tenth box,
		// skipping the last two groups of the third pass.
		int rotations = Mathf.CeilToInt ((float)m_maximumPrize / (float)GameData.CurrentPrizesData.Prizes.Count);

		for (int i = 0; i < rotations; i++) {
			foreach (PrizeGroups prizeGroup in GameData.CurrentPrizesData.Prizes) {
				if (totalPrizes >= m_maximumPrize) {
					m_giftBoxPlacesDuplicate.Clear ();
					return;
				}
				
				// Random free place; removing it after use keeps later boxes from landing on it.
				int index = Random.Range (0, m_giftBoxPlacesDuplicate.Count);

				GameObject newObject = ClawPrizesPoolManager.m_clawPrizesPoolManager.GetObjectFromPool ();
				newObject.transform.SetParent (m_giftBoxPlacesDuplicate [index]);
				newObject.transform.localPosition = Vector3.zero;
				newObject.transform.eulerAngles = Vector3.zero;
				newObject.SetActive (true);

				m_giftBoxGameObjects.Add (newObject);

				m_giftBoxPlacesDuplicate.Remove (m_giftBoxPlacesDuplicate [index]);

				MeshRenderer giftImageObject = GetChildObject (newObject.transform, "ClawGiftImage").GetComponent<MeshRenderer> ();
				Sprite currentSprite = prizeGroup.prizeGroupSprite;
				Texture textureToAssign = new Texture ();
				textureToAssign = currentSprite.texture;
				giftImageObject.material.mainTexture = textureToAssign;
				// Tells the prize image which prize group it shows; WonPrize later reads this
				// component to set the selected prize group.
				giftImageObject.GetComponent<PrizeGroupData> ().ImageLoaded (prizeGroup);

				totalPrizes++;
			}
		}
	}

	public GameObject GetChildObject (Transform parentTransform, string _tag) {
		// Passing true includes inactive children; the search also covers the parent itself and
		// returns the first match in hierarchy order, or null after logging when none matches.
		Transform[] childObjects = parentTransform.GetComponentsInChildren<Transform> (true);

		foreach (Transform child in childObjects) {
			if (child.tag == _tag)
				return child.gameObject;
		}
		Debug.Log ("No GameObject found with the same tag as " + _tag);
		return null;
	}

	/// <summary>
	/// When off, the image fades to half alpha rather than disappearing, and the joystick images
	/// stop receiving raycasts.
	/// </summary>
	private void SwitchJoystick (bool state) {
		m_joystickResult.SetJoystickInteractivity (state);

		if (state) {
			m_joyStickRealImage.CrossFadeAlpha (1, 0.5f, false);
		} else {
			m_joyStickRealImage.CrossFadeAlpha (0.5f, 0.5f, false);
		}
			
		foreach (Image image in m_joystickImages) {
			image.raycastTarget = state;
		}
	}

	public void ResetClawPosition () {
		StartCoroutine (ResetClawPositionCoroutine ());
	}

	/// <summary>
	/// Waits half a second, pushes the claw up with five times the normal force each frame until it
	/// is back at its start height, then pushes it left with y frozen until it reaches its start x.
	/// The Auto operations keep FixedUpdate from halting the claw during these loops, since it
	/// stops it only in None or WaitingForGrab. Finally it fires the release animation and passes
	/// EndGame to WaitAndCall with 3.
	/// </summary>
	IEnumerator ResetClawPositionCoroutine () {
		yield return new WaitForSeconds (0.5f);

		m_currentClawOperation = Claw2DOperation.MoveUpAuto;
		StopMovingClaw ();
		while (m_claw.transform.position.y < m_initialClawPosition.y) {
			m_claw.AddForce (Vector3.up * m_speed * 5, ForceMode2D.Force);
			yield return new WaitForEndOfFrame ();
		}
		StopMovingClaw();

		FreezeHorizontalMovement (false);

		m_currentClawOperation = Claw2DOperation.MoveLeftAuto;
		// Freezing y keeps the claw at its start height while it slides left.
		FreezeVerticalMovement (true);
		while (m_claw.transform.position.x > m_initialClawPosition.x) {
			m_claw.AddForce (Vector3.left * m_speed * 5, ForceMode2D.Force);
			yield return new WaitForEndOfFrame ();
		}
		StopMovingClaw();

		FreezeVerticalMovement (false);

		m_currentClawOperation = Claw2DOperation.None;

		m_clawAnimator.SetTrigger ("ClawUFO_release");

		MonobehaviourExtended.WaitAndCall (this, 3, EndGame);
	}

	/// <summary>
	/// Each new operation starts from rest, because StopMovingClaw clears velocity first; moves are
	/// single impulses, so one call gives one push. Grabbing, MoveUpAuto and MoveLeftAuto reach the
	/// default case and only change the stored state.
	/// </summary>
	public void ChangeClawOperation (int clawOperation) {
		StopMovingClaw();
		m_currentClawOperation = (Claw2DOperation)clawOperation;
		switch (m_currentClawOperation) {
		case Claw2DOperation.MoveRight:
			MoveClawRight ();
			break;
		case Claw2DOperation.MoveLeft:
			MoveClawLeft ();
			break;
		case Claw2DOperation.WaitingForGrab:
			SwitchJoystick (false);
			SetAllPowerUpsVisibility (false);
			m_grabButton.gameObject.SetActive (false);
			// After the milk power-up the wheel stays hidden and the message bar already reads
			// Super Power, set by Milk.
			if (!m_isSuperPowerMilk) {
				m_spinningWheelAnimator.SetTrigger ("Fade_in");
				GetMessageWindowOut ("Choosing Grab-power");
			}
			SpinWheel ();
			break;
		case Claw2DOperation.MoveUp:
			MoveClawUp ();
			break;
		case Claw2DOperation.MoveDown:
			MoveClawDown ();
			break;
		case Claw2DOperation.None:
			StopMovingClaw ();
			break;
		default:
			break;
		}
	}

	private void GetMessageWindowOut (string message) {
		m_messageBarTextValue = message;
		m_messageBarText.text = message;
		m_messageBar.SetTrigger ("MessageBarIn");
	}

	private void PlayClawGrabAnimation () {
		m_currentClawOperation = Claw2DOperation.Grabbing;

		m_clawAnimator.SetTrigger ("ClawUFO_grab");

		// On a round without the win chance, the tongs lose their colliders after a random 1.8 to
		// 6 seconds, so they no longer touch any gift they hold.
		if (!m_opportunity) {
			float releaseDelay = Random.Range (1.8f, 6f);
			MonobehaviourExtended.WaitAndCall (this, releaseDelay, () => {
				foreach (Collider2D collider in m_tongsCollider) {
					collider.enabled = false;
				}
			});
		}
	}

	private void MoveClawLeft () {
		m_claw.AddForce (Vector3.left * m_speed, ForceMode2D.Impulse);
	}

	private void MoveClawRight () {
		m_claw.AddForce (Vector3.right * m_speed, ForceMode2D.Impulse);
	}

	private void MoveClawDown () {
		m_grabButton.interactable = true;
		// Low gravity lets the claw sink slowly; StopMovingClaw sets gravity back to zero.
		m_claw.gravityScale = 0.3f;
	}

	private void MoveClawUp () {
		m_grabButton.interactable = true;
		m_claw.AddForce (Vector3.up * m_speed, ForceMode2D.Impulse);
	}

	/// <summary>
	/// Zeroes gravity, linear and angular velocity and puts the body to sleep, so the claw stays
	/// put until the next force.
	/// </summary>
	public void StopMovingClaw () {
		m_claw.gravityScale = 0;
		m_claw.velocity = Vector3.zero;
		m_claw.angularVelocity = 0;
		m_claw.Sleep ();
	}

	public void SpinWheel () {
		SetAllPowerUpsVisibility (false);
		// Red area detection stays off while the wheel spins and the grab runs; Initializer turns
		// it back on.
		m_redArea.SetDetectTrigger (false);

		Vector3 initialWheelAngle = m_wheelTransform.localRotation.eulerAngles;
		Vector3 finalWheelAngle;
		if (!m_isSuperPowerMilk) {
			if (m_opportunity) {
				m_currentClaw2DSpinWheelOption = m_superPowerAngles [Random.Range (0, m_superPowerAngles.Count)];
				m_messageBarTextValue = "Super Power";
			} else {
				m_currentClaw2DSpinWheelOption = m_normalPowerAngles [Random.Range (0, m_normalPowerAngles.Count)];
				m_messageBarTextValue = "Normal Power";
			}
			float minAngle = m_currentClaw2DSpinWheelOption.min;
			float maxAngle = m_currentClaw2DSpinWheelOption.max;
			m_wheelFinalAngle = Random.Range (minAngle, maxAngle);
			// Rotation about z is the drawn angle plus m_numberOfTurns full turns, e.g. a 45
			// degree draw with 5 turns gives 45 + 1800 = 1845 degrees.
			finalWheelAngle = Vector3.forward * (m_wheelFinalAngle + m_numberOfTurns * 360);
		} else {
			// With milk the target equals the start, so RotateWheel sees zero distance; deltaTime
			// divided by zero time makes the timer infinite and the loop ends after its first
			// frame.
			finalWheelAngle = initialWheelAngle;
		}

		StartCoroutine (RotateWheel (initialWheelAngle, finalWheelAngle));
	}

	IEnumerator RotateWheel (Vector3 initialRotation, Vector3 finalRotation) {
		float timer = 0;
		float upperRotation = m_rotationSpeed;

		// Only z is kept so the distance equals the angle still to turn.
		initialRotation.y = initialRotation.x = 0;
		finalRotation.y = finalRotation.x = 0;
		float distance = Vector3.Distance (initialRotation, finalRotation);

		while (timer <= 1) {
			m_currentRotation = Vector3.Lerp (initialRotation, finalRotation, timer);

			// The timer grows by deltaTime * upperRotation / distance, so the wheel turns
			// upperRotation degrees per second, starting at m_rotationSpeed and slowing linearly
			// to 3 as the timer nears 1.
			upperRotation = Mathf.Lerp (m_rotationSpeed, 3, timer);
			m_wheelTransform.localRotation = Quaternion.Euler (m_currentRotation);

			timer += Time.deltaTime / (distance / upperRotation);

			yield return new WaitForEndOfFrame ();
		}

		// Snaps to the exact target, since the last Lerp step can stop short of timer 1.
		m_wheelTransform.localRotation = Quaternion.Euler (finalRotation);

		// Shows the power chosen in SpinWheel, or the Super Power text left by Milk.
		m_messageBarText.text = m_messageBarTextValue;

		PlayClawGrabAnimation ();
	}

	/// <summary>
	/// Marks the bomb used on its button and in stored data, then spawns a bomb under
	/// m_bombTransform at its origin, with its rotation and unit scale.
	/// </summary>
	public void DropBomb (Button bombButton) {
		PowerUsedUp (bombButton);
		m_gameManager.SetIndividualPlayerData (PlayerDataType.BombStatus, false.ToString ());
			
		GameObject newBomb = Instantiate (m_bomb, m_claw.gameObject.transform.position, m_claw.gameObject.transform.rotation);
		newBomb.transform.SetParent (m_bombTransform);
		newBomb.transform.localPosition = Vector3.zero;
		newBomb.transform.rotation = m_bombTransform.rotation;
		newBomb.transform.localScale = Vector3.one;
	}

	public void EarthQuake (Button earthquakeButton) {
		PowerUsedUp (earthquakeButton);
		m_gameManager.SetIndividualPlayerData (PlayerDataType.EarthquakeStatus, false.ToString ());
		PlayCowJumpAnimation ();
	}

	public void Milk (Button milkButton) {
		// Forces the win chance for this round and makes SpinWheel skip the wheel draw.
		m_opportunity = m_isSuperPowerMilk = true;
		PowerUsedUp (milkButton);
		m_gameManager.SetIndividualPlayerData (PlayerDataType.MilkStatus, false.ToString ());

		GetMessageWindowOut ("Super Power");
	}

	private void PlayCowJumpAnimation () {
		m_jumpingCow.SetTrigger ("CowJump");
	}

	/// <summary>
	/// Disables only the first entry whose button matches; an unknown button changes nothing.
	/// </summary>
	private void PowerUsedUp (Button powerUpButton) {
		foreach (PowerUpsData data in m_powerUps) {
			if (data.button == powerUpButton) {
				data.UsedUp = false;
				break;
			}
		}
	}

	private void SetAllPowerUpsUseability (bool state) {
		// Statuses are stored as bool strings, True or False, so
		// SetAllPowerUpsVisibilityAccordingToUsedUpStatus can parse them back with
		// Convert.ToBoolean.
		m_gameManager.SetIndividualPlayerData (PlayerDataType.BombStatus, state.ToString ());
		m_gameManager.SetIndividualPlayerData (PlayerDataType.EarthquakeStatus, state.ToString ());
		m_gameManager.SetIndividualPlayerData (PlayerDataType.MilkStatus, state.ToString ());
		foreach (PowerUpsData data in m_powerUps) {
			data.UsedUp = state;
		}
	}

	/// <summary>
	/// Changes only the buttons, not UsedUp, so SetAllPowerUpsVisibilityAccordingToUsedUpStatus can
	/// restore them from stored data.
	/// </summary>
	public void SetAllPowerUpsVisibility (bool state) {
		foreach (PowerUpsData data in m_powerUps) {
			data.button.interactable = state;
		}
	}

	public void SetAllPowerUpsVisibilityAccordingToUsedUpStatus () {
		// Index 0 is the bomb, 1 the earthquake and 2 the milk; the list needs at least three
		// entries.
		m_powerUps [0].UsedUp = System.Convert.ToBoolean (m_gameManager.GetIndividualPlayerData (PlayerDataType.BombStatus));
		m_powerUps [1].UsedUp = System.Convert.ToBoolean (m_gameManager.GetIndividualPlayerData (PlayerDataType.EarthquakeStatus));
		m_powerUps [2].UsedUp = System.Convert.ToBoolean (m_gameManager.GetIndividualPlayerData (PlayerDataType.MilkStatus));
	}

	public override void WonPrize (GameObject prizeGameObject) {
		SwitchJoystick (false);
		// The won box leaves the tracked list and is hidden; its PrizeGroupData tells GameData
		// which prize group was won.
		m_giftBoxGameObjects.Remove (prizeGameObject);
		base.WonPrize (prizeGameObject);
		GameData.CurrentSelectedPrizeGroup = prizeGameObject.GetComponentInChildren<PrizeGroupData> ();
		prizeGameObject.SetActive (false);
	}

	/// <summary>
	/// Called through GameData.ResetCurrentGame; after reporting the game end it reruns
	/// Initializer, resets the joystick and brings back the grab button hidden and the wheel shown
	/// during WaitingForGrab.
	/// </summary>
	public void ResetGame () {
		m_gameManager.SendAnalyticsData (AnalyticsEventType.Claw2dGameEnded);

		m_UIBlocker.CrossFadeAlpha (1, 0.5f, false);
		m_UIBlocker.raycastTarget = true;
		Initializer ();
		m_joystickResult.Initializer ();
		m_grabButton.gameObject.SetActive (true);
		m_spinningWheelAnimator.SetTrigger ("Fade_out");
	}

	public override void EndGame () {
		base.EndGame ();

		// m_wonPrize is read after base.EndGame has run.
		if (m_wonPrize) {
			WonGame ();
		} else {
			LostGame ();
		}

		m_messageBar.SetTrigger ("MessageBarOut");
	}

	public void LostGame () {
		GameData.LostMessage = "Oops! You lost. Better luck next time!";
		m_gameManager.PauseBackgroundAudio ();
		m_gameManager.ChangeSFXAudio (Audio.Lose, false, true);
		m_gameManager.OpenPopUpScreen (SceneType.LostScreen, 0f);
	}

	public override void WonGame () {
		GameData.VictoryScreenType = VictoryScreenType.SingularOptionClaimAnyPrize;
		m_gameManager.PauseBackgroundAudio ();
		m_gameManager.ChangeSFXAudio (Audio.Win, false, true);
		m_gameManager.OpenPopUpScreen (SceneType.Victory, 0f);
	}

	private void FreezeHorizontalMovement (bool state) {
		if (state) {
			// Bit flags: OR adds the x freeze and AND with the complement removes it, leaving
			// other constraints as they are.
			m_claw.constraints = m_claw.constraints | RigidbodyConstraints2D.FreezePositionX;
		} else {
			m_claw.constraints = m_claw.constraints & ~RigidbodyConstraints2D.FreezePositionX;
		}
	}

	private void FreezeVerticalMovement (bool state) {
		m_verticalMovementFreezed = state;

		if (state) {
			m_claw.constraints = m_claw.constraints | RigidbodyConstraints2D.FreezePositionY;
		} else {
			m_claw.constraints = m_claw.constraints & ~RigidbodyConstraints2D.FreezePositionY;
		}
	}

	void FixedUpdate () {
		// While idle or while the wheel spins, any drift is cancelled each physics step; during
		// Auto operations the claw is left to the reset coroutine.
		if (m_currentClawOperation == Claw2DOperation.None || m_currentClawOperation == Claw2DOperation.WaitingForGrab) {
			if (m_claw.velocity.magnitude != 0) {
				StopMovingClaw ();
			}
		}
	}
	#endregion CUSTOM_METHODS
}

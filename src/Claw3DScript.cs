/*
 * Runs a 3D claw-machine round around a ClawLogic component. StartGame resets the joystick image,
 * fills the gift places with one pooled, physics-driven box per prize group when no boxes remain,
 * clears m_wonPrize and starts ClawLogic. WonPrize removes a caught box, records its prize group
 * and hides it, and EndGame opens the victory or lost pop-up according to m_wonPrize.
 */
using System.Collections.Generic;
using UnityEngine;

public class Claw3DScript : PrizeGameScreenScript {

	#region PUBLIC_AND_SERIALIZED_FIELDS
	[SerializeField] private ClawLogic m_clawLogic;

	[SerializeField] private List<Transform> m_initialGiftBoxPlaces;

	[SerializeField] private int m_totalTries;

	[SerializeField] private DigitalRubyShared.FingersJoystickScript m_fingersJoystickScript;
	#endregion PUBLIC_AND_SERIALIZED_FIELDS

	#region PRIVATE_FIELDS
	private List<GameObject> m_giftBoxGameObjects;
	private List<Transform> m_giftBoxPlacesDuplicate;
	private bool m_machineResetting;
	#endregion PRIVATE_FIELDS

	#region EVENT_HANDLING_METHODS
	protected override void Awake () {
		SetRequiredGameData ();
		base.Awake ();

		m_giftBoxGameObjects = new List<GameObject> ();
		m_giftBoxPlacesDuplicate = new List<Transform> ();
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
	private void SetRequiredGameData () {
		GameData.prizesPanelType = PanelType.Right;
		GameData.initialPrizesPanelState = PanelState.Open;
	}

	private void StartGame () {
		m_fingersJoystickScript.ResetImage ();

		// Boxes are refilled only once every tracked box has been won, so unwon boxes stay in the
		// machine between rounds.
		if (m_giftBoxGameObjects.Count == 0) {
			InsertGiftImagesInGiftBoxes ();
		}

		// Cleared each round so EndGame reflects only this round.
		m_wonPrize = false;
		m_clawLogic.StartGame ();
	}

	private void InsertGiftImagesInGiftBoxes () {
		m_giftBoxPlacesDuplicate.AddRange(m_initialGiftBoxPlaces);
		// One box per prize group; m_initialGiftBoxPlaces needs at least as many entries as there
		// are prize groups, since each box removes its place.
		foreach (PrizeGroups prizeGroup in GameData.CurrentPrizesData.Prizes) {
			int index = Random.Range (0, m_giftBoxPlacesDuplicate.Count);

			GameObject newObject = ClawPrizesPoolManager.m_clawPrizesPoolManager.GetObjectFromPool ();
			newObject.transform.SetParent (m_giftBoxPlacesDuplicate [index]);
			newObject.transform.localPosition = Vector3.zero;
			newObject.transform.eulerAngles = Vector3.zero;
			newObject.transform.localScale = new Vector3 (0.9f, 1, 0.9f);
			newObject.SetActive (true);
			// Non-kinematic so the box settles under physics in its place.
			newObject.GetComponent<Rigidbody> ().isKinematic = false;

			m_giftBoxGameObjects.Add (newObject);

			m_giftBoxPlacesDuplicate.Remove (m_giftBoxPlacesDuplicate [index]);

			MeshRenderer giftImageObject = GetChildObject (newObject.transform, "ClawGiftImage").GetComponent<MeshRenderer> ();
			Sprite currentSprite = prizeGroup.prizeGroupSprite;
			Texture textureToAssign = new Texture ();
			textureToAssign = currentSprite.texture;
			giftImageObject.material.mainTexture = textureToAssign;
			giftImageObject.GetComponent<PrizeGroupData> ().ImageLoaded (prizeGroup);
		}

		m_giftBoxPlacesDuplicate.Clear();
	}

	public GameObject GetChildObject (Transform parentTransform, string _tag) {
		// Unlike the 2D version, only objects with a MeshRenderer are searched; inactive ones are
		// included, and no match logs an error and returns null.
		MeshRenderer[] childObjects = parentTransform.GetComponentsInChildren<MeshRenderer> (true);

		foreach (MeshRenderer child in childObjects) {
			if (child.tag == _tag)
				return child.gameObject;
		}
		Debug.LogError ("No GameObject found with the same tag as " + _tag);
		return null;
	}

	public override void WonPrize (GameObject prizeGameObject) {
		base.WonPrize (prizeGameObject);
		m_giftBoxGameObjects.Remove (prizeGameObject);
		GameData.CurrentSelectedPrizeGroup = prizeGameObject.GetComponentInChildren<PrizeGroupData> ();
		// Made kinematic again before the pooled object is hidden.
		prizeGameObject.GetComponent<Rigidbody> ().isKinematic = true;
		prizeGameObject.SetActive (false);
	}

	public override void EndGame () {
		base.EndGame ();

		if (!m_wonPrize) {
			LostGame ();
		} else {
			WonGame ();
		}
	}

	private void LostGame () {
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

	/// <summary>
	/// Only reports the game end; gifts and claw are left as they are.
	/// </summary>
	public void ResetGame () {
		m_gameManager.SendAnalyticsData (AnalyticsEventType.PrizeClawGameEnded);
	}

	public void PlayClawSound () {
		m_gameManager.ChangeSFXAudio (Audio.ClawGrab, false, false);
	}
	#endregion CUSTOM_METHODS
}

/*
 * Pop-up that offers three coin packs. A pack button reports an analytics event based on where the
 * store was opened from, then asks for confirmation, and only the confirmation callback shows
 * loading and starts the purchase through the game manager.
 */
using UnityEngine;

public class CoinPurchaseScript : PopUpScript {

	#region PUBLIC_AND_SERIALIZED_FIELDS
	#endregion PUBLIC_AND_SERIALIZED_FIELDS

	#region PRIVATE_FIELDS
	#endregion PRIVATE_FIELDS

	#region EVENT_HANDLING_METHODS
	protected override void Awake () {
		base.Awake ();
	}
	#endregion EVENT_HANDLING_METHODS

	#region CUSTOM_METHODS
	public void UnloadScene () {
		PopUpClosed ();
		m_gameManager.ClosePopUpScreen (SceneType.CoinPurchaseScreen, 0.3f);
	}

	/// <summary>
	/// IDs 1, 2 and 3 map to 4, 25 and 60 coins at 0.99, 4.99 and 9.99, giving text such as "Are
	/// you sure you want to buy 4 coins for $ 0.99"; any other ID shows nothing.
	/// </summary>
	public void PurchaseButtonPressed (int purchaseID) {
		string purchaseMessageFirstHalf = "Are you sure you want to buy ";
		string purchaseMessageSecondHalf = " coins for $ ";
		// Analytics is sent on the tap, before the confirmation and whatever its outcome.
		SendAnalyticsData (purchaseID);
		switch (purchaseID) {
		case 1:
			m_gameManager.CreateGeneralPopUp (purchaseMessageFirstHalf + 4 + purchaseMessageSecondHalf + 0.99f, GeneralPopUpOptions.yes, GeneralPopUpOptions.cancel, () => PurchaseCoins(1));
			break;
		case 2:
			m_gameManager.CreateGeneralPopUp (purchaseMessageFirstHalf + 25 + purchaseMessageSecondHalf + 4.99f, GeneralPopUpOptions.yes, GeneralPopUpOptions.cancel, () => PurchaseCoins(2));
			break;
		case 3:
			m_gameManager.CreateGeneralPopUp (purchaseMessageFirstHalf + 60 + purchaseMessageSecondHalf + 9.99f, GeneralPopUpOptions.yes, GeneralPopUpOptions.cancel, () => PurchaseCoins(3));
			break;
		default:
			break;
		}
	}

	private void SendAnalyticsData (int purchaseID) {
		switch (purchaseID) {
		case 1:
			// Opening from the home screen and from any other screen report different events.
			if (GameData.PreviousSceneToCoinPurchase == SceneType.HomeScreen) {
				m_gameManager.SendAnalyticsData (AnalyticsEventType.CoinPack4TappedHome);
			} else {
				m_gameManager.SendAnalyticsData (AnalyticsEventType.CoinPack4TappedInGame);
			}
			break;
		case 2:
			if (GameData.PreviousSceneToCoinPurchase == SceneType.HomeScreen) {
				m_gameManager.SendAnalyticsData (AnalyticsEventType.CoinPack25TappedHome);
			} else {
				m_gameManager.SendAnalyticsData (AnalyticsEventType.CoinPack25TappedInGame);
			}
			break;
		case 3:
			if (GameData.PreviousSceneToCoinPurchase == SceneType.HomeScreen) {
				m_gameManager.SendAnalyticsData (AnalyticsEventType.CoinPack60TappedHome);
			} else {
				m_gameManager.SendAnalyticsData (AnalyticsEventType.CoinPack60TappedInGame);
			}
			break;
		default:
			break;
		}
	}

	private void PurchaseCoins (int purchaseID) {
		m_gameManager.ShowLoading ("Purchasing Coins");
		m_gameManager.PurchaseCoins (purchaseID);
	}
	#endregion CUSTOM_METHODS
}

/*
 * Holds app-wide state as static fields, so every script reads and writes the same values without
 * needing an instance. Parameterless UnityEvents work as global signals: one script invokes them
 * and others subscribe with AddListener. The remaining fields carry popup, panel, prize, ticket
 * and user data for other scripts to read later.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class GameData
{
    /// <summary>
    /// Created in field initializers, so listeners can be added before any other code touches
    /// these.
    /// </summary>
    public static UnityEvent StartButtonPressed = new UnityEvent();
    public static UnityEvent PlayForMajorPrizeClicked = new UnityEvent();
    public static UnityEvent ResetCurrentGame = new UnityEvent();

    /// <summary>
    /// A struct, so it holds empty values until an order row assigns it.
    /// </summary>
    public static ItemBasicData itemBasicData;

    public static UnityEvent PopUpClosed = new UnityEvent();

    /// <summary>
    /// Without an initializer this holds the enum's zero value, unlike the Closeable default below.
    /// </summary>
    public static PopupExistenceType profileCreationPopUpType;
    public static PopupExistenceType RegistrationPopUpType = PopupExistenceType.Closeable;

    public static string loadingText;


    /// <summary>
    /// These have no initializer, so they stay null until assigned, and AddListener or Invoke on
    /// them throws before then.
    /// </summary>
    public static UnityEvent ConfirmYes;
    public static UnityEvent ConfirmNo;
    public static UnityEvent ConfirmCancel;
    public static UnityEvent ConfirmOk;
    public static UnityEvent ConfirmTryAgain;
    public static UnityEvent ConfirmHome;

    public static GeneralPopUpData generalPopUpData;

    public static UnityEvent LoginToFacebook = new UnityEvent();
    public static bool FBSync = false;

    public static PanelType prizesPanelType;
    public static PanelState initialPrizesPanelState;

    public static PanelType tipsPanelType;
    public static PanelState initialTipsPanelState;

    public static VictoryScreenType VictoryScreenType;

    public static UserProfileDetails UserProfileRepeatedEntry = null;
    public static EmailUserProfileDetails EmailUserProfileRepeatedEntry = null;

    public static PrizesDetails CurrentPrizesData = null;
    public static PrizeData CurrentSelectedPrize = null;
    public static PrizeGroupData CurrentSelectedPrizeGroup = null;
    /// <summary>
    /// Starts at zero; long allows ticket totals past the int range.
    /// </summary>
    public static long CurrentlyWonTickets = 0;
    public static string[] CurrentGameOpportunity = null;

    public static string LostMessage = null;


    //Facebook Data
    public static Dictionary<string, string> FacebookData = null;

    //Birthday
    public static long BirthdayGift_TicketsAmount = 0;

    //coins
    public static SceneType PreviousSceneToCoinPurchase;

    //Email to send results
    public static string EnteredEmail;
}

using UnityEngine;

//This enum gives the type of scenes for the application

//This enum is used for predisting the intializaion of screens
[System.Serializable]
public enum SceneType
{
    //This enum identifies the splash scene
    SplashScreen,

    //This enum identifies that user will prompted at this scene
    InitialLoginRegistration,

    //This enum identifies the player create screen
    PlayerProfileCreation,

    //This enum defines the coins screeen
    CoinPurchaseScreen,

    //This screen provides the about details and privacy policy features
    AboutGame,

    //This screen defines the Home screenshot
    HomeScreen,

    //This screen defines my order section
    MyOrdersScreen,

    //This screen id define to load the settings panel details
    Settings,

    //This screen defines the shop screen
    Shop,

    //This screen id used when we try to any responsivness during registration
    UserRegistration,

    //This screen defined the loading screen
    Loading,

    //Give the details for the shop
    AboutItem,
    /// <summary>
    /// From here on, inserting a member shifts the value of every later one, and scenes that saved
    /// those numbers would then change meaning.
    /// </summary>
    GeneralPopup,
    Stacker,
    Claw ,
    TicketClaw,
    BeforeGame,
    GamePrizes,
    Victory,
    WonPrize,
    RepeatedProfile,
    WonTicket,
    BigBassWheel,
    KeyMaster,
    BallDrop,
    Claw2d,
    LostScreen,
    HelpScreens,
    InvalidAccount,
    ContactUs,
    WonBirthdaySurprise,
    EmailRepeatedProfile,
	/// <summary>
	/// None is -1 and is listed last, so an unset field reads as SplashScreen, not None.
	/// </summary>
	None=-1
}

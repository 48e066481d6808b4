// Stand-in for the game's build settings: every scene in SceneType order, with the scripts Unity would find in it.
using System;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        /// <summary>Registers the scenes; a scene's build index is its SceneType value.</summary>
        public static void Register()
        {
            Add(SceneType.SplashScreen,
                new[] { typeof(GameManager), typeof(ViewManager), typeof(ProfileManager), typeof(FacebookManager), typeof(IAPManager),
                        typeof(WebServicesManager), typeof(AudioManager), typeof(AnalyticsManager) },
                new[] { typeof(SplashScreenScript) });
            Add(SceneType.InitialLoginRegistration, new[] { typeof(InitialLoginAndRegistration) });
            Add(SceneType.PlayerProfileCreation, new[] { typeof(PlayerProfileCreationScript) });
            Add(SceneType.CoinPurchaseScreen, new[] { typeof(CoinPurchaseScript) });
            Add(SceneType.AboutGame, new[] { typeof(AboutGameScript) });
            Add(SceneType.HomeScreen, new[] { typeof(HomeScreenScript) });
            Add(SceneType.MyOrdersScreen, new[] { typeof(MyOrdersScreenScript) }, new[] { typeof(MyOrdersManager) });
            Add(SceneType.Settings, new[] { typeof(SettingsScript) });
            Add(SceneType.Shop, new[] { typeof(ShopScreenScript) }, new[] { typeof(CategoriesManager) });
            Add(SceneType.UserRegistration, new[] { typeof(UserRegistrationScript) });
            Add(SceneType.Loading, new[] { typeof(LoadingScript) });
            Add(SceneType.AboutItem, new[] { typeof(AboutItemScript) });
            Add(SceneType.GeneralPopup, new[] { typeof(GeneralPopupScript) });
            Add(SceneType.Stacker, new[] { typeof(StackerScript) }, new[] { typeof(StackerPrizesManager) }, new[] { typeof(PrizeGroupPoolManager) });
            Add(SceneType.Claw, new[] { typeof(Claw3DScript) }, new[] { typeof(ClawPrizesManager) }, new[] { typeof(PrizeGroupPoolManager) },
                new[] { typeof(ClawPrizesPoolManager) }, new[] { typeof(CollisionManager) }, new[] { typeof(ClawLimitTrigger) });
            Add(SceneType.TicketClaw, new[] { typeof(TicketClawScript) }, new[] { typeof(ClawPrizesPoolManager) }, new[] { typeof(CollisionManager) },
                new[] { typeof(ClawLimitTrigger) });
            Add(SceneType.BeforeGame, new[] { typeof(BeforeGameScript) });
            Add(SceneType.GamePrizes, new[] { typeof(PrizePanelScreenScript) });
            Add(SceneType.Victory, new[] { typeof(VictoryScript) });
            Add(SceneType.WonPrize, new[] { typeof(WonPrizeScript) });
            Add(SceneType.RepeatedProfile, new[] { typeof(RepeatedProfileScript) });
            Add(SceneType.WonTicket, new[] { typeof(WonTicketScript) });
            Add(SceneType.BigBassWheel, new[] { typeof(BigBassWheelScript) });
            Add(SceneType.KeyMaster, new[] { typeof(KeyMasterScript) }, new[] { typeof(KeyMasterGamePlay) }, new[] { typeof(KeyCollisionManager) },
                new[] { typeof(KeyMasterPrizesManager) }, new[] { typeof(PrizeGroupPoolManager) });
            Add(SceneType.BallDrop, new[] { typeof(BallDropScreenScript) }, new[] { typeof(BallPoolManager) }, new[] { typeof(TicketPopOutPoolManager) },
                new[] { typeof(HoleData) });
            Add(SceneType.Claw2d, new[] { typeof(Claw2dScript) }, new[] { typeof(ClawPrizesManager) }, new[] { typeof(PrizeGroupPoolManager) },
                new[] { typeof(ClawPrizesPoolManager) }, new[] { typeof(Claw2dWinTrigger) });
            Add(SceneType.LostScreen, new[] { typeof(LosePopUpScript) });
            Add(SceneType.HelpScreens, new[] { typeof(HelpPanelScreenScript) }, new[] { typeof(UnityEngine.UI.Extensions.HorizontalScrollSnap) },
                new[] { typeof(UnityEngine.UI.Extensions.PaginationManager) });
            Add(SceneType.InvalidAccount, new[] { typeof(InvalidAccountScript) });
            Add(SceneType.ContactUs, new[] { typeof(ContactUsScript) });
            Add(SceneType.WonBirthdaySurprise, new[] { typeof(WonBirthdaySurpriseScript) });
            Add(SceneType.EmailRepeatedProfile, new[] { typeof(EmailRepeatedProfileScript) });
        }

        static void Add(SceneType scene, params Type[][] objects)
        {
            EngineHost.RegisterScene(scene.ToString(), objects);
        }
    }
}

/*
 * Plays whole rounds through a Player, pressing the buttons a user would press and checking the
 * loaded scenes, the backend profile "2001" and PlayerPrefs. Reflection helpers read and write
 * private fields, because the blank scenes lack inspector values and the tests need to watch round
 * state. For the wheel, OpenAndPlay hooks a scene-loaded handler that fills in the slots, and
 * OnlyLeft fixes the saved pools so each spin's outcome is settled before it starts. For Stacker,
 * StopRowsUpTo waits until each sliding row lines up with the row below before stopping it. Some
 * tests point BACKEND_URL at an address they expect to fail, to reach the offline paths.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>A round from Home to its result: the shared path, BigBassWheel, Stacker and the end-of-round popups.</summary>
    public class RoundTests
    {
        /// <summary>
        /// Ticket amount for each wheel slot; the index also becomes the slot's SpinWinTicketType,
        /// so slot i pays the amount at position i and there are 13 slots and 13 reset entries.
        /// </summary>
        static readonly int[] s_slotTickets = { 10, 40, 50, 70, 80, 100, 500, 1000, 1500, 1000, 1000, 1500, 1500 };

        /// <summary>
        /// Reads a private instance field declared on the target's own runtime type; GetField
        /// returns null for a wrong name or for a field declared only on a base class, and the call
        /// then throws NullReferenceException instead of returning null.
        /// </summary>
        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Writes a private instance field in the same way and fails the same way on a wrong name;
        /// SetValue also throws ArgumentException if the value can't be assigned to the field's
        /// type.
        /// </summary>
        static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>The wheel's inspector numbers, which a blank scene lacks (slots, pool sizes, speeds); every pool refills to 2.</summary>
        static void GiveTheWheelItsNumbers(Scene scene, LoadSceneMode mode)
        {
            // Once hooked, this runs on every scene load, so it returns at once unless a
            // BigBassWheelScript is present.
            var wheel = Player.Find<BigBassWheelScript>();
            if (!wheel) return;
            // Pool entry i pairs the enum value i with a reset count of 2.
            SetField(wheel, "m_resetCountData", s_slotTickets.Select((t, i) => new ResetCountData { spinWinTicketType = (SpinWinTicketType)i, resetCount = 2 }).ToArray());
            // Slots start 27 degrees apart and are 20 wide, which leaves 7-degree gaps: slot 2
            // covers 54 to 74 degrees and pays 50 tickets, and slot 12, the last, covers 324 to
            // 344.
            SetField(wheel, "m_ticketsSlotData", s_slotTickets.Select((t, i) => new TicketSlotData { minimumAngle = i * 27f, maximumAngle = i * 27f + 20f, numberOfTickets = t }).ToArray());
            SetField(wheel, "m_minSpeed", 360f);
            SetField(wheel, "m_maxSpeed", 720f);
            SetField(wheel, "m_minTurns", 2);
            SetField(wheel, "m_maxTurns", 4);
        }

        /// <summary>The wheel's remaining pools as the device keeps them: one left of that kind, none of the others.</summary>
        static void OnlyLeft(SpinWinTicketType kind)
        {
            // Writes a key for every enum value, so no pool keeps a count from an earlier spin;
            // the chosen kind gets 1 and all others 0, so the next spin can only draw that kind.
            foreach (SpinWinTicketType t in Enum.GetValues(typeof(SpinWinTicketType))) PlayerPrefs.SetInt("BigBassWheel_" + t, t == kind ? 1 : 0);
        }

        /// <summary>Home Open&lt;Game&gt;, then Play once its button is live.</summary>
        static void OpenAndPlay(Player player, string game, string screen)
        {
            // Hooked before Open, so the handler is in place when the wheel's scene loads.
            if (game == "BigBassWheel") SceneManager.sceneLoaded += GiveTheWheelItsNumbers;
            player.Press("HomeScreenScript", "Open" + game);
            player.RunUntil(() => player.Loaded("BeforeGame"));
            // A fixed three seconds lets BeforeGame settle, because Play only works once its
            // button is live.
            player.Run(3f);
            // Play is where a coin is taken: the wheel test sees 3 coins become 2 right after it,
            // while going Home from BeforeGame keeps all 3.
            player.Press(screen, "PlayButtonPressed");
            player.Run(2f);
        }

        static void Spin(Player player, string until)
        {
            player.Press("BigBassWheelScript", "SpinWheelPressed");
            // The limit is raised to 60f because the wheel can turn for a while before the
            // expected screen opens.
            player.RunUntil(() => player.Top == until, 60f);
        }

        static void StopRowsUpTo(Player player, int lastRow)
        {
            var logic = Player.Find<StackerGameLogic>();
            // Each row 0..lastRow is stopped only when m_currentRow is that row and its block
            // start equals the start of the block below, so every stop lands exactly on the row
            // beneath and none loses; a lastRow of 10 stops 11 rows.
            for (int row = 0; row <= lastRow; row++)
            {
                player.RunUntil(() => (int)Field(logic, "m_currentRow") == row && Field(logic, "m_blockStart").Equals(Field(logic, "m_belowStart")));
                player.Press("StackerGameLogic", "StopRow");
            }
        }

        [Fact]
        public void ABigBassWheelRoundTakesACoinAndEndsInWonTicketThatRaisesTheBalance()
        {
            using (var player = new Player())
            {
                player.SavedProfile(coins: 3, tickets: 5);
                player.Start();
                OpenAndPlay(player, "BigBassWheel", "BigBassWheelScript");
                // Play has taken one coin, 3 to 2, both on the backend and on the wheel's counter.
                Assert.Equal(2, player.Store.Profiles["2001"].Coins);
                Assert.Equal("2", Player.TextOf(Player.Find<BigBassWheelScript>(), "coinCount"));
                Assert.NotNull(GameData.CurrentGameOpportunity);

                // With only Tickets_1000 left, the first spin gives the extra-turn message instead
                // of the won-ticket screen, and the 1000 counts toward the round.
                OnlyLeft(SpinWinTicketType.Tickets_1000);
                Spin(player, "GeneralPopup");
                Assert.Contains("You just earned an extra turn", EngineHost.Show());
                player.Press("GeneralPopupScript", "OkButtonPressed");
                player.Run(1f);
                // The second spin draws 50, so the round is worth 1000 + 50 = 1050 and the profile
                // goes from 5 to 1055.
                OnlyLeft(SpinWinTicketType.Tickets_50);
                Spin(player, "WonTicket");
                player.Run(2f);
                Assert.Equal("1050 Tickets", Player.TextOf(Player.Find<WonTicketScript>(), "m_ticketValue"));
                Assert.Equal(1055, player.Store.Profiles["2001"].Tickets);

                // Option "0" on the won-ticket screen leaves for Home, where the shown balance
                // matches the backend.
                player.Press("WonTicketScript", "ButtonClicked", "0");
                player.RunUntil(() => EngineHost.LoadedScenes().SequenceEqual(new[] { "HomeScreen" }));
                player.Run(1f);
                Assert.Equal("1055", Player.TextOf(Player.Find<HomeScreenScript>(), "ticketCount"));
            }
        }

        [Fact]
        public void TheWheelDrawsFromTheRemainingPoolsAndRefillsThemAllWhenTheLastIsDrawn()
        {
            using (var player = new Player())
            {
                player.SavedProfile(coins: 3);
                player.Start();
                OpenAndPlay(player, "BigBassWheel", "BigBassWheelScript");
                OnlyLeft(SpinWinTicketType.Tickets_500);
                // Gives the 500 pool two draws, so the first spin leaves one behind.
                PlayerPrefs.SetInt("BigBassWheel_Tickets_500", 2);
                Spin(player, "WonTicket");
                // The draw took one from the 500 pool (2 to 1) and left the emptied pools at 0.
                Assert.Equal(1, PlayerPrefs.GetInt("BigBassWheel_Tickets_500"));
                Assert.Equal(0, PlayerPrefs.GetInt("BigBassWheel_Tickets_10"));

                // Option "1" closes the won-ticket screen but stays in the game, with the round's
                // score text back at 0.
                player.Press("WonTicketScript", "ButtonClicked", "1");
                player.RunUntil(() => !player.Loaded("WonTicket"));
                Assert.Equal("0", Player.TextOf(Player.Find<BigBassWheelScript>(), "m_ticketScoreText"));
                player.Press("BigBassWheelScript", "PlayButtonPressed");
                player.Run(2f);
                // The 500 pool now holds the last draw of all pools, so this spin empties them and
                // every pool is reset to 2.
                Spin(player, "WonTicket");
                Assert.All(Enum.GetNames(typeof(SpinWinTicketType)), t => Assert.Equal(2, PlayerPrefs.GetInt("BigBassWheel_" + t)));
                player.Run(2f);
                // Two 500-ticket wins make 1000, and two Plays took the coins from 3 down to 1.
                Assert.Equal(1000, player.Store.Profiles["2001"].Tickets);
                Assert.Equal(1, player.Store.Profiles["2001"].Coins);
            }
        }

        [Fact]
        public void AStackerRoundStoppedOnTheMinorPrizeRowOpensVictory()
        {
            using (var player = new Player())
            {
                player.SavedProfile(coins: 3);
                player.Start();
                OpenAndPlay(player, "Stacker", "StackerScript");
                StopRowsUpTo(player, 10);
                player.RunUntil(() => player.Loaded("Victory"));
                // Victory loads over the game and its side scenes instead of replacing them, and
                // one coin went on Play.
                Assert.Equal(new[] { "Stacker", "HelpScreens", "GamePrizes", "BeforeGame", "Victory" }, EngineHost.LoadedScenes());
                Assert.Equal(VictoryScreenType.StackerWinMinorPrize, GameData.VictoryScreenType);
                Assert.Equal(2, player.Store.Profiles["2001"].Coins);
            }
        }

        [Fact]
        public void AStackerRowThatMissesTheRowBelowLosesAndPlayAgainStartsANewRound()
        {
            using (var player = new Player())
            {
                player.SavedProfile(coins: 3);
                player.Start();
                OpenAndPlay(player, "Stacker", "StackerScript");
                var logic = Player.Find<StackerGameLogic>();
                // Waits until the first row's block is at 0, so stopping it fixes row 0 at that
                // position.
                player.RunUntil(() => (int)Field(logic, "m_blockStart") == 0);
                player.Press("StackerGameLogic", "StopRow");
                // The next row starts sliding from 4, away from row 0's block at 0, so stopping it
                // at once misses the row below and loses.
                Assert.Equal(4, Field(logic, "m_blockStart"));
                player.Press("StackerGameLogic", "StopRow");
                player.RunUntil(() => player.Top == "LostScreen");
                Assert.Contains("Oops! You lost. Better luck next time!", EngineHost.Show());

                // Option "1" on the lost popup stays in the game; the next Play takes another
                // coin, 2 to 1.
                player.Press("LosePopUpScript", "ButtonClicked", "1");
                player.RunUntil(() => !player.Loaded("LostScreen"));
                player.Press("StackerScript", "PlayButtonPressed");
                player.Run(2f);
                Assert.Equal(1, player.Store.Profiles["2001"].Coins);
                // Stopping rows 0 and 1 cleanly leaves row 2 current, which shows the new round
                // started again from the bottom row.
                StopRowsUpTo(player, 1);
                Assert.Equal(2, (int)Field(Player.Find<StackerGameLogic>(), "m_currentRow"));
            }
        }

        [Fact]
        public void AStackerRowLeftSlidingTooLongTimesOutAndHomeLeavesTheGame()
        {
            using (var player = new Player())
            {
                player.SavedProfile(coins: 3);
                player.Start();
                OpenAndPlay(player, "Stacker", "StackerScript");
                // No row is stopped; the 15f limit gives the row's timer time to run out.
                player.RunUntil(() => player.Top == "LostScreen", 15f);
                Assert.Contains("Oops! Time Out. Try faster next time!", EngineHost.Show());

                // Option "0" returns to Home and unloads every game scene.
                player.Press("LosePopUpScript", "ButtonClicked", "0");
                player.RunUntil(() => EngineHost.LoadedScenes().SequenceEqual(new[] { "HomeScreen" }));

                // The next game's round starts
                OpenAndPlay(player, "Stacker", "StackerScript");
                // The second game's Play takes the coins from 2 to 1.
                Assert.Equal(1, player.Store.Profiles["2001"].Coins);
                StopRowsUpTo(player, 0);
                Assert.Equal(1, (int)Field(Player.Find<StackerGameLogic>(), "m_currentRow"));
            }
        }

        [Fact]
        public void WithNoCoinsPlayOpensTheCoinShop()
        {
            using (var player = new Player())
            {
                player.SavedProfile(coins: 0);
                player.Start();
                OpenAndPlay(player, "Stacker", "StackerScript");
                // Play with 0 coins opens the coin shop on top, takes no coin and does not leave
                // the Loading scene behind.
                Assert.Equal("CoinPurchaseScreen", player.Top);
                Assert.DoesNotContain("Loading", EngineHost.LoadedScenes());
                Assert.Equal(0, player.Store.Profiles["2001"].Coins);

                // Opened while Loading closed under it, the coin shop still shows what is bought
                UnityEngine.Purchasing.Store.ApprovePurchases = true;
                // Pack "3" adds 60 coins, so 0 becomes 60.
                player.Press("CoinPurchaseScript", "PurchaseButtonPressed", "3");
                player.RunUntil(() => player.Top == "GeneralPopup");
                player.Press("GeneralPopupScript", "YesButtonPressed");
                player.RunUntil(() => player.Store.Profiles["2001"].Coins == 60 && !player.Loaded("Loading"));
                Assert.Equal("60", Player.TextOf(Player.Find<CoinPurchaseScript>(), "coinCount"));
            }
        }

        [Fact]
        public void BeforeGameHomeAsksFirstThenGoesHome()
        {
            using (var player = new Player())
            {
                player.SavedProfile(coins: 3);
                player.Start();
                player.Press("HomeScreenScript", "OpenStacker");
                player.RunUntil(() => player.Loaded("BeforeGame"));
                player.Press("BeforeGameScript", "HomeButtonPressed");
                player.RunUntil(() => player.Top == "GeneralPopup");
                Assert.Contains("Are you sure you want to quit the game?", EngineHost.Show());
                player.Press("GeneralPopupScript", "YesButtonPressed");
                player.RunUntil(() => EngineHost.LoadedScenes().SequenceEqual(new[] { "HomeScreen" }));
                // No coin is taken before Play, so quitting from BeforeGame keeps all 3.
                Assert.Equal(3, player.Store.Profiles["2001"].Coins);
            }
        }

        [Fact]
        public void WonTicketsThatCannotBeSentStayPendingAfterHomeAndNoGameStarts()
        {
            using (var player = new Player())
            {
                player.SavedProfile(coins: 3);
                player.Start();
                OpenAndPlay(player, "BigBassWheel", "BigBassWheelScript");
                // Keeps the real BACKEND_URL so it can be put back once the failure has been seen.
                string backend = Environment.GetEnvironmentVariable("BACKEND_URL");
                // With the backend pointed at an address expected to fail, sending the 100-ticket
                // win fails after the won-ticket screen.
                Environment.SetEnvironmentVariable("BACKEND_URL", "http://127.0.0.1:9");
                OnlyLeft(SpinWinTicketType.Tickets_100);
                Spin(player, "WonTicket");
                player.RunUntil(() => player.Top == "GeneralPopup");
                Assert.Contains("Connectivity issues in placing your order", EngineHost.Show());

                // Put back before Home, so the steps that follow run against the normal backend.
                Environment.SetEnvironmentVariable("BACKEND_URL", backend);
                player.Press("GeneralPopupScript", "HomeButtonClicked");
                player.RunUntil(() => EngineHost.LoadedScenes().SequenceEqual(new[] { "HomeScreen" }));
                Assert.True(((GameObject)Field(Player.Find<HomeScreenScript>(), "m_pendingObject")).activeSelf);
                // The unsent amount is kept as a string in PlayerPrefs; the backend balance stays
                // 0, and a new game is refused while the amount is pending.
                Assert.Equal("100", PlayerPrefs.GetString("PENDING_TICKET_AMOUNT"));
                player.Press("HomeScreenScript", "OpenBigBassWheel");
                player.RunUntil(() => player.Top == "GeneralPopup");
                Assert.Contains("You cannot start a new game if you have pending orders.", EngineHost.Show());
                Assert.Equal(0, player.Store.Profiles["2001"].Tickets);
            }
        }

        [Fact]
        public void WithoutInternetNoGameOpens()
        {
            using (var player = new Player())
            {
                player.SavedProfile();
                player.Start();
                // Set after Start, so Home has already loaded and only opening a game meets the
                // failing backend.
                Environment.SetEnvironmentVariable("BACKEND_URL", "http://127.0.0.1:9");
                player.Press("HomeScreenScript", "OpenStacker");
                player.RunUntil(() => player.Top == "GeneralPopup");
                Assert.Contains("Internet not available. Try again later.", EngineHost.Show());
                player.Run(1f);
                // Another second later only Home and the popup are loaded, so no game scene began
                // loading.
                Assert.Equal(new[] { "HomeScreen", "GeneralPopup" }, EngineHost.LoadedScenes());
            }
        }
    }
}

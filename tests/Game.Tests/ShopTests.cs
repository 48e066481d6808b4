/*
 * Tests coin purchases through the store, the ticket shop, My Orders, the birthday gift and the
 * resending of pending orders, checking the backend profile "2001", PlayerPrefs and the texts on
 * screen. OpenShop starts a player with a chosen ticket balance and registration flag and waits
 * for the catalogue's seven tiles; Buy confirms a purchase through the general popup. BornToday
 * makes today the profile's birthday, and StartWithPending writes pending-order data into
 * GameManager before Home loads. The Field and Active helpers read private fields of scripts
 * through reflection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Coins from the store, the ticket shop, my orders, the birthday gift and pending orders.</summary>
    public class ShopTests
    {
        [Fact]
        public void TheStoreDeclinesACoinPackAndTheCoinsStay()
        {
            using (var player = new Player())
            {
                player.SavedProfile(coins: 7);
                player.Start();
                player.Press("HomeScreenScript", "OpenCoinPurchase");
                player.RunUntil(() => player.Top == "CoinPurchaseScreen");
                // Pack "1" asks to buy 4 coins; ApprovePurchases is not set in this test, and the
                // purchase ends in the failure popup.
                player.Press("CoinPurchaseScript", "PurchaseButtonPressed", "1");
                player.RunUntil(() => player.Top == "GeneralPopup");
                Assert.Contains("Are you sure you want to buy 4 coins for $ 0.99", EngineHost.Show());

                player.Press("GeneralPopupScript", "YesButtonPressed");
                // A player taps only buttons: the purchase's own handler is no button's, and the store's callback takes no text
                Assert.False(EngineHost.Press("GameManager", "IAPPurchaseSucessful", "60"));
                // ProcessPurchase can be reached, but "x" is rejected as its argument and is only
                // logged.
                player.Press("IAPManager", "ProcessPurchase", "x");
                Assert.Contains("Error: wrong argument for IAPManager.ProcessPurchase: x", player.Log);
                player.RunUntil(() => EngineHost.Show().Contains("Purchase failed. Please try again later."));
                // Waits for Loading to close, so that the failure popup is the top scene.
                player.RunUntil(() => !player.Loaded("Loading"));
                Assert.Equal("GeneralPopup", player.Top);
                // The 7 coins stay both on the backend and in USER_COIN_COUNT.
                Assert.Equal(7, player.Store.Profiles["2001"].Coins);
                Assert.Equal(7, PlayerPrefs.GetInt("USER_COIN_COUNT"));
            }
        }

        [Fact]
        public void AnApprovedPackAddsItsCoinsAndHomeShowsThem()
        {
            using (var player = new Player())
            {
                player.SavedProfile(coins: 7);
                player.Start();
                UnityEngine.Purchasing.Store.ApprovePurchases = true;
                player.Press("HomeScreenScript", "OpenCoinPurchase");
                player.RunUntil(() => player.Top == "CoinPurchaseScreen");
                // Pack "3" adds 60 coins: 7 + 60 = 67, shown on Home once Loading closes.
                player.Press("CoinPurchaseScript", "PurchaseButtonPressed", "3");
                player.RunUntil(() => player.Top == "GeneralPopup");
                player.Press("GeneralPopupScript", "YesButtonPressed");
                var home = Player.Find<HomeScreenScript>();
                player.RunUntil(() => Player.TextOf(home, "coinCount") == "67" && !player.Loaded("Loading"));
                Assert.Equal(67, player.Store.Profiles["2001"].Coins);
                Assert.Equal(67, PlayerPrefs.GetInt("USER_COIN_COUNT"));
            }
        }

        [Fact]
        public void TheShopSellsTheTappedItemForTickets()
        {
            using (var player = new Player())
            {
                Backend.Profile profile = OpenShop(player, 200);
                string shown = EngineHost.Show();
                Assert.Contains("Toys", shown);
                Assert.Contains("Gadgets", shown);
                // The item tiles are built from the catalogue; their images and tabs need the scene's layout.
                Assert.Equal(new[] { "101", "102", "103", "104", "201", "202", "203" }, UnityEngine.Object.FindObjectsOfType<CategoryItemData>().Select(i => i.ID));

                var shop = Player.Find<ShopScreenScript>();
                // A tap on the first tile.
                player.Press("CategoryItemData", "OnButtonClick");
                Assert.Equal(new[] { "Plush Bear", "A soft brown bear, 30 cm tall.", "150" },
                    new[] { Player.TextOf(shop, "m_itemName"), Player.TextOf(shop, "m_itemDescription"), Player.TextOf(shop, "m_itemPrice") });

                // Buying item 101 for 150 of 200 tickets leaves 50, saved as a string in
                // USER_TICKET_COUNT, unlike the int coin count.
                Buy(player);
                player.RunUntil(() => Player.TextOf(shop, "ticketCount") == "50" && !player.Loaded("Loading"));
                Assert.Equal(50, profile.Tickets);
                Assert.Equal("50", PlayerPrefs.GetString("USER_TICKET_COUNT"));
                // Exactly one order is recorded, as a purchase made outside any game.
                Backend.Order order = Assert.Single(profile.Orders);
                Assert.Equal(new[] { "101", "Purchased", "None" }, new[] { order.ItemID, order.Type, order.GameName });
            }
        }

        [Fact]
        public void TheShopRefusesAnItemDearerThanTheTickets()
        {
            using (var player = new Player())
            {
                Backend.Profile profile = OpenShop(player, 100);
                player.Press("CategoryItemData", "OnButtonClick");
                // With 100 tickets the 150-ticket item is refused, no order is made and the
                // balance stays 100.
                Buy(player);
                player.RunUntil(() => EngineHost.Show().Contains("Insufficient ticket balance! You need to play more Ticket games."));
                player.RunUntil(() => !player.Loaded("Loading"));
                Assert.Equal("GeneralPopup", player.Top);
                Assert.Equal(100, profile.Tickets);
                Assert.Empty(profile.Orders);
            }
        }

        [Fact]
        public void AnUnregisteredBuyerMustRegisterFirst()
        {
            using (var player = new Player())
            {
                Backend.Profile profile = OpenShop(player, 200, registered: false);
                player.Press("CategoryItemData", "OnButtonClick");
                // Buy is pressed without a confirmation: an unregistered buyer goes to
                // UserRegistration instead of the "Are you sure?" popup.
                player.Press("ShopScreenScript", "BuyButtonClicked");
                player.RunUntil(() => player.Top == "UserRegistration");
                // A second later registration is still on top, and it is not closeable.
                player.Run(1f);
                Assert.Equal("UserRegistration", player.Top);
                Assert.Equal(PopupExistenceType.NotCloseable, Player.Find<UserRegistrationScript>().GetPopUpType());
                Assert.Empty(profile.Orders);
            }
        }

        [Fact]
        public void MyOrdersHoldsARowPerOrder()
        {
            using (var player = new Player())
            {
                Backend.Profile profile = player.SavedProfile();
                // The orders are added to the backend profile before Start, so the screen fetches
                // both.
                profile.Orders.Add(new Backend.Order { ItemID = "102", Type = "Purchased", GameName = "None", Date = "2026-01-02", Status = "Shipped" });
                profile.Orders.Add(new Backend.Order { ItemID = "201", Type = "WonAsPrize", GameName = "Stacker", Date = "2026-01-03", Status = "NotShipped" });
                player.Start();
                player.Press("HomeScreenScript", "OpenMyOrders");
                // Waits for both rows and for Loading to close, because the rows are built after
                // the screen loads.
                player.RunUntil(() => player.Loaded("MyOrdersScreen") && UnityEngine.Object.FindObjectsOfType<OrderDataManager>().Length == 2 && !player.Loaded("Loading"));

                // The rows keep each order; showing it, buying again and opening the item need the row's tagged children.
                Assert.Equal(new[] { "102 Yo-yo 40 2026-01-02 Shipped Purchased None", "201 Earbuds 900 2026-01-03 NotShipped WonAsPrize Stacker" },
                    UnityEngine.Object.FindObjectsOfType<OrderDataManager>().Select(o => string.Join(" ", o.ID, o.NameText, o.PriceText, o.OrderDate, o.Status, o.Type, o.GameName)));
                // With orders present, the no-orders text stays hidden.
                Assert.False(Active(Field<MyOrdersScreenScript>(Player.Find<MyOrdersManager>(), "m_myOrdersScreenScript"), "m_noOrdersYetText"));
            }
        }

        [Fact]
        public void MyOrdersWithoutOrdersSaysSo()
        {
            using (var player = new Player())
            {
                player.SavedProfile();
                player.Start();
                player.Press("HomeScreenScript", "OpenMyOrders");
                player.RunUntil(() => player.Loaded("MyOrdersScreen"));
                var orders = Field<MyOrdersScreenScript>(Player.Find<MyOrdersManager>(), "m_myOrdersScreenScript");
                // With no orders, the text shows and no row is built.
                player.RunUntil(() => Active(orders, "m_noOrdersYetText") && !player.Loaded("Loading"));
                Assert.Empty(UnityEngine.Object.FindObjectsOfType<OrderDataManager>());
            }
        }

        [Fact]
        public void TheBirthdayGiftIsClaimedFromTheSurprisePopup()
        {
            using (var player = new Player())
            {
                // The birthday is today, the balance is 20 tickets and no gift has been claimed
                // this year.
                Backend.Profile profile = BornToday(player);
                player.Start();
                player.RunUntil(() => player.Top == "WonBirthdaySurprise");
                Assert.Equal("100", Player.TextOf(Player.Find<WonBirthdaySurpriseScript>(), "m_ticketsText"));
                var home = Player.Find<HomeScreenScript>();
                // The birthday badge shows only after the claim.
                Assert.False(Active(home, "m_birthdayInfo"));

                player.Press("WonBirthdaySurpriseScript", "ClaimButtonPressed");
                player.RunUntil(() => !player.Loaded("WonBirthdaySurprise") && !player.Loaded("Loading"));
                // The 100-ticket gift takes 20 to 120 on the backend, in PlayerPrefs and on Home.
                Assert.Equal(120, profile.Tickets);
                Assert.Equal("120", PlayerPrefs.GetString("USER_TICKET_COUNT"));
                player.RunUntil(() => Player.TextOf(home, "ticketCount") == "120");
                Assert.True(Active(home, "m_birthdayInfo"));
            }
        }

        [Fact]
        public void AClaimedBirthdayShowsOnlyTheBadge()
        {
            using (var player = new Player())
            {
                Backend.Profile profile = BornToday(player);
                // The gift year is the current year, so no surprise popup opens and the tickets
                // stay at 20.
                profile.BirthdayGiftYear = DateTime.Now.Year;
                player.Start();
                var home = Player.Find<HomeScreenScript>();
                player.RunUntil(() => Active(home, "m_birthdayInfo"));
                player.Run(1f);
                Assert.Equal(new[] { "HomeScreen" }, EngineHost.LoadedScenes());
                Assert.Equal(20, profile.Tickets);
            }
        }

        [Fact]
        public void APendingPrizeOrderStopsTheGamesUntilItIsSentAgain()
        {
            using (var player = new Player())
            {
                Backend.Profile profile = player.SavedProfile(tickets: 20);
                // Home starts with a pending prize order for item 201 won in Stacker.
                var home = StartWithPending(player, PlayerDataType.PendingPrizeOrderStatus, PlayerDataType.PendingOrderID, "201",
                    PlayerDataType.PendingOrderType, "WonAsPrize", PlayerDataType.PendingOrderGameName, "Stacker");
                Assert.True(Active(home, "m_pendingObject"));
                player.Press("HomeScreenScript", "OpenStacker");
                player.RunUntil(() => player.Top == "GeneralPopup");
                Assert.Contains("You cannot start a new game if you have pending orders.", EngineHost.Show());
                player.Press("GeneralPopupScript", "OkButtonPressed");
                player.RunUntil(() => player.Top == "HomeScreen");

                // Resending places the order with its saved item, type and game, leaves the
                // tickets at 20 and clears both the pending flag and the badge.
                player.Press("HomeScreenScript", "PendingOrderButtonPressed");
                player.RunUntil(() => !Active(home, "m_pendingObject") && !player.Loaded("Loading"));
                Backend.Order order = Assert.Single(profile.Orders);
                Assert.Equal(new[] { "201", "WonAsPrize", "Stacker" }, new[] { order.ItemID, order.Type, order.GameName });
                Assert.Equal(20, profile.Tickets);
                Assert.False(PlayerPrefsX.GetBool("PENDING_ORDER_STATUS"));
            }
        }

        [Fact]
        public void PendingTicketsAreAddedWhenSentAgain()
        {
            using (var player = new Player())
            {
                Backend.Profile profile = player.SavedProfile(tickets: 20);
                var home = StartWithPending(player, PlayerDataType.PendingTicketOrderStatus, PlayerDataType.PendingTicketsAmount, "35",
                    PlayerDataType.PendingTicketsOrderGameName, "BigBassWheel");
                Assert.True(Active(home, "m_pendingObject"));
                player.Press("HomeScreenScript", "PendingOrderButtonPressed");
                // Resending adds the pending 35 tickets to 20, which gives 55.
                player.RunUntil(() => Player.TextOf(home, "ticketCount") == "55" && !player.Loaded("Loading"));
                Assert.Equal(55, profile.Tickets);
                Assert.False(Active(home, "m_pendingObject"));
                Assert.False(PlayerPrefsX.GetBool("PENDING_TICKET_ORDER_STATUS"));
            }
        }

        /// <summary>Starts with that many tickets and opens the shop; the categories are fetched.</summary>
        static Backend.Profile OpenShop(Player player, long tickets, bool registered = true)
        {
            Backend.Profile profile = player.SavedProfile(tickets: tickets);
            // Written before Start, so the app starts with this registration state.
            PlayerPrefsX.SetBool("USER_IS_REGISTERED", registered);
            player.Start();
            player.Press("HomeScreenScript", "OpenTicketsTrading");
            // The seven tiles are the catalogue's items 101-104 and 201-203; waiting for them
            // means the categories were fetched.
            player.RunUntil(() => player.Loaded("Shop") && UnityEngine.Object.FindObjectsOfType<CategoryItemData>().Length == 7);
            return profile;
        }

        /// <summary>Buy, then "yes" on the "Are you sure?".</summary>
        static void Buy(Player player)
        {
            player.Press("ShopScreenScript", "BuyButtonClicked");
            player.RunUntil(() => player.Top == "GeneralPopup");
            Assert.Contains("Are you sure?", EngineHost.Show());
            player.Press("GeneralPopupScript", "YesButtonPressed");
        }

        static Backend.Profile BornToday(Player player)
        {
            Backend.Profile profile = player.SavedProfile(tickets: 20);
            // The month is its full English name through the invariant culture, and the day has no
            // leading zero: day 5 gives "5", not "05".
            profile.BirthMonth = DateTime.Now.ToString("MMMM", CultureInfo.InvariantCulture);
            profile.BirthDate = DateTime.Now.Day.ToString();
            return profile;
        }

        /// <summary>Starts with what a failed round's "Home" leaves pending (a status, then type/value pairs), and runs until Home.</summary>
        static HomeScreenScript StartWithPending(Player player, PlayerDataType status, params object[] values)
        {
            // Loads the first scene directly instead of calling Start, so the pending data is
            // written into GameManager before Home has loaded.
            EngineHost.LoadFirstScene();
            var game = Player.Find<GameManager>();
            game.SetIndividualPlayerData(status, "true");
            // values must alternate a PlayerDataType and a string; an odd count or another type
            // throws.
            for (int i = 0; i < values.Length; i += 2) game.SetIndividualPlayerData((PlayerDataType)values[i], (string)values[i + 1]);
            player.RunUntil(() => player.Loaded("HomeScreen"));
            // One more second lets Home act on the pending data, such as showing m_pendingObject.
            player.Run(1f);
            return Player.Find<HomeScreenScript>();
        }

        static T Field<T>(MonoBehaviour script, string name)
        {
            // A wrong name makes GetField return null and the call throw, and a wrong T throws
            // InvalidCastException.
            return (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
        }

        /// <summary>
        /// activeSelf is the object's own active flag, whatever its parents' state.
        /// </summary>
        static bool Active(MonoBehaviour script, string name) { return Field<GameObject>(script, name).activeSelf; }
    }
}

/*
 * Drives game startup through a Player harness, pumping frames until a scene or on-screen text
 * appears, then checks which scenes EngineHost reports loaded and what PlayerPrefs holds.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstLaunchOpensTheLoginPopupOverHome()
        {
            using (var player = new Player())
            {
                player.Start();
                player.RunUntil(() => player.Loaded("InitialLoginRegistration"));
                // The array order is asserted, so home must be listed before the popup.
                Assert.Equal(new[] { "HomeScreen", "InitialLoginRegistration" }, EngineHost.LoadedScenes());
            }
        }

        [Fact]
        public void WithASavedProfileHomeShowsTheBalancesInstead()
        {
            using (var player = new Player())
            {
                // Called before Start so the profile already exists when startup runs.
                player.SavedProfile(coins: 7, tickets: 30);
                player.Start();
                var home = Player.Find<HomeScreenScript>();
                player.RunUntil(() => Player.TextOf(home, "coinCount") == "7" && Player.TextOf(home, "ticketCount") == "30");
                Assert.DoesNotContain("InitialLoginRegistration", EngineHost.LoadedScenes());
                // The coin count must also persist in PlayerPrefs.
                Assert.Equal("7", PlayerPrefs.GetInt("USER_COIN_COUNT").ToString());
            }
        }
    }
}

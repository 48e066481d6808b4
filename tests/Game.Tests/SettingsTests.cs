/*
 * Drives Settings, the back key and the information popups from Home, and checks which scenes are
 * stacked, the AudioManager's two audio sources, the switch states saved in PlayerPrefs and the
 * analytics events written to the player's log. HomeWithSettings returns a started player with
 * Settings open, and each test disposes it through using. Back sends the engine's back key and
 * runs until a named scene is on top; Open presses a Settings method and asserts the popup stacked
 * over Settings over Home. Events recovers the ordered event names from the log lines.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The back key, Settings with its music and effects switches and its popups, the information popups, analytics.</summary>
    public class SettingsTests
    {
        /// <summary>
        /// Reads a private instance field of the script's own type and casts it; a wrong name makes
        /// GetField return null and the call throw, and a wrong T throws InvalidCastException.
        /// </summary>
        static T Field<T>(object script, string name)
        {
            return (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
        }

        /// <summary>
        /// The background music source, read again from the current AudioManager on every use.
        /// </summary>
        static AudioSource Music { get { return Field<AudioSource>(Player.Find<AudioManager>(), "m_backgroundAudioSource"); } }

        static AudioSource Effects { get { return Field<AudioSource>(Player.Find<AudioManager>(), "m_sfxAudioSource"); } }

        static string[] Events(Player player)
        {
            // Keeps only the analytics log lines, in log order, and cuts their 22-character
            // prefix, "Log: " (5) + "Analytics " (10) + "event: " (7), which leaves the bare event
            // name.
            return player.Log.Where(l => l.StartsWith("Log: Analytics event: ")).Select(l => l.Substring(22)).ToArray();
        }

        static Player HomeWithSettings()
        {
            var player = new Player();
            player.SavedProfile();
            player.Start();
            player.Press("HomeScreenScript", "OpenSettings");
            // Callers start with Home and Settings loaded and SettingsOpened already logged.
            player.RunUntil(() => player.Top == "Settings");
            return player;
        }

        static void Open(Player player, string method, string popup)
        {
            player.Press("SettingsScript", method);
            player.RunUntil(() => player.Top == popup);
            // The popup must be stacked over Settings, not replace it.
            Assert.Equal(new[] { "HomeScreen", "Settings", popup }, EngineHost.LoadedScenes());
        }

        static void Back(Player player, string top)
        {
            // One back key press; the caller names the scene expected on top afterwards, and the
            // run waits for it.
            EngineHost.Back();
            player.RunUntil(() => player.Top == top);
        }

        [Fact]
        public void BackClosesTheTopPopupThenOnHomeAsksToQuitAndYesQuits()
        {
            using (var player = HomeWithSettings())
            {
                // The first Back closes the Settings popup and leaves Home alone.
                Back(player, "HomeScreen");
                Assert.Equal(new[] { "HomeScreen" }, EngineHost.LoadedScenes());

                // On Home, Back opens a quit prompt instead of quitting.
                Back(player, "GeneralPopup");
                Assert.Contains("Are you sure you want to quit?", EngineHost.Show());
                // Only Yes on the prompt requests the quit.
                Assert.False(EngineHost.QuitRequested);
                player.Press("GeneralPopupScript", "YesButtonPressed");
                Assert.True(EngineHost.QuitRequested);
            }
        }

        [Fact]
        public void BackInAGameAsksToQuitTheGameAndYesGoesHome()
        {
            using (var player = new Player())
            {
                player.SavedProfile();
                player.Start();
                player.Press("HomeScreenScript", "OpenStacker");
                player.RunUntil(() => player.Loaded("Stacker"));
                player.Run(3f);
                // Up to ten Back presses, one second apart, close whatever opened over the game
                // until Stacker is on top; the bound ends the loop if Stacker never comes on top.
                for (int i = 0; i < 10 && player.Top != "Stacker"; i++)
                {
                    EngineHost.Back();
                    player.Run(1f);
                }

                Back(player, "GeneralPopup");
                // Back closes the prompt (closeable in a blank scene), and asks again
                Back(player, "Stacker");
                Back(player, "GeneralPopup");
                Assert.Contains("Are you sure you want to quit the game? All the progress will be lost!", EngineHost.Show());
                player.Press("GeneralPopupScript", "YesButtonPressed");
                player.RunUntil(() => player.Loaded("HomeScreen"));
                Assert.Equal(new[] { "HomeScreen" }, EngineHost.LoadedScenes());
            }
        }

        [Fact]
        public void MusicAndEffectsSwitchesAreSavedAndSwitchTheAudio()
        {
            using (var player = HomeWithSettings())
            {
                Assert.True(Music.isPlaying);
                Assert.Equal("m_backgroundMainClip", Music.clip.name);

                // Switching both off saves 0 for each, stops the music and mutes both sources.
                player.Press("SettingsScript", "ToggleMusic", "false");
                player.Press("SettingsScript", "ToggleSFX", "false");
                Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_STATE"));
                Assert.Equal(0, PlayerPrefs.GetInt("SFX_STATE"));
                Assert.False(Music.isPlaying);
                Assert.True(Music.mute);
                Assert.True(Effects.mute);

                player.Press("SettingsScript", "ToggleMusic", "true");
                player.Press("SettingsScript", "ToggleSFX", "true");
                Assert.Equal(1, PlayerPrefs.GetInt("MUSIC_STATE"));
                Assert.Equal(1, PlayerPrefs.GetInt("SFX_STATE"));
                Assert.True(Music.isPlaying);
                Assert.False(Music.mute);
                Assert.False(Effects.mute);
                // Each switch logs its own event in press order, after the SettingsOpened logged
                // when Settings opened.
                Assert.Equal(new[] { "SettingsOpened", "MusicSwitchedOff", "SFXSwitchedOff", "MusicSwitchedOn", "SFXSwitchedOn" }, Events(player));
            }
        }

        [Fact]
        public void SavedSwitchesStartTheAudioAndTheTogglesOff()
        {
            using (var player = new Player())
            {
                // Written before Start, so the audio starts with both switches already off.
                PlayerPrefs.SetInt("MUSIC_STATE", 0);
                PlayerPrefs.SetInt("SFX_STATE", 0);
                player.SavedProfile();
                player.Start();
                Assert.False(Music.isPlaying);
                Assert.True(Effects.mute);

                player.Press("HomeScreenScript", "OpenSettings");
                player.RunUntil(() => player.Top == "Settings");
                var settings = Player.Find<SettingsScript>();
                // The Settings toggles are set from the same saved values.
                Assert.False(Field<Toggle>(settings, "m_musicButton").isOn);
                Assert.False(Field<Toggle>(settings, "m_sfxButton").isOn);
            }
        }

        [Fact]
        public void SettingsOpensProfileAndRegistrationOverItselfAndCloses()
        {
            using (var player = HomeWithSettings())
            {
                // Profile creation closes with Back and registration with its own UnloadScene;
                // both return to Settings.
                Open(player, "OpenEditProfile", "PlayerProfileCreation");
                Back(player, "Settings");
                Open(player, "OpenUserRegistration", "UserRegistration");
                player.Press("UserRegistrationScript", "UnloadScene");
                player.RunUntil(() => player.Top == "Settings");

                player.Press("SettingsScript", "UnloadScene");
                player.RunUntil(() => player.Top == "HomeScreen");
                Assert.Equal(new[] { "HomeScreen" }, EngineHost.LoadedScenes());
                // Closing Settings logs SettingsClosed as the last event.
                Assert.Equal("SettingsClosed", Events(player).Last());
            }
        }

        [Fact]
        public void AboutAndContactUsOpenAndCloseAndSendTheirEvents()
        {
            using (var player = HomeWithSettings())
            {
                Open(player, "OpenAboutGame", "AboutGame");
                player.Press("AboutGameScript", "SendTermsAndServiceAnalytics");
                player.Press("AboutGameScript", "SendPrivacyPolicyAnalytics");
                player.Press("AboutGameScript", "UnloadScene");
                player.RunUntil(() => player.Top == "Settings");

                Open(player, "OpenContactUs", "ContactUs");
                player.Press("ContactUsScript", "SendContactEmailAnalytics");
                player.Press("ContactUsScript", "UnloadScene");
                player.RunUntil(() => player.Top == "Settings");
                // Each popup logs its opening and closing around its link events, all in order.
                Assert.Equal(new[] { "SettingsOpened", "AboutScreenOpened", "TermsAndConditionsOpened", "PrivacyPolicyOpened", "AboutScreenClosed",
                    "ContactUsOpened", "ContactEmailSent", "ContactUsClosed" }, Events(player));
            }
        }

        [Fact]
        public void AnAccountTheBackendDoesNotKnowShowsInvalidAccountWhichCloses()
        {
            using (var player = new Player())
            {
                player.SavedProfile();
                // Clearing the backend's profiles after one was saved leaves the device with an
                // account the backend does not know, so Start shows InvalidAccount.
                player.Store.Profiles.Clear();
                player.Start();
                player.RunUntil(() => player.Top == "InvalidAccount");
                player.Press("InvalidAccountScript", "UnloadScene");
                player.RunUntil(() => player.Top == "HomeScreen");
                Assert.Equal(new[] { "HomeScreen" }, EngineHost.LoadedScenes());
            }
        }
    }
}

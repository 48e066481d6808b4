using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The account jobs: email and Facebook sign-in, the profile, shipping registration and reset.</summary>
    public class AccountTests
    {
        const string Picture = "http://127.0.0.1/admin/public/uploads/profiles/cleo.jpg";
        const string GonePicture = "http://127.0.0.1/admin/public/profiles/gone.jpg";

        [Fact]
        public void ANewEmailSignsInWithItsCodeAndCreatesTheProfile()
        {
            using (var player = new Player())
            {
                player.Start();
                SignInWithEmail(player, "ann@example.com");
                player.RunUntil(() => player.Top == "PlayerProfileCreation");
                // Opened not closeable for a player with no profile: back asks to quit instead of closing it
                EngineHost.Back();
                player.RunUntil(() => player.Top == "GeneralPopup");
                Assert.Contains("Are you sure you want to quit?", EngineHost.Show());
                player.Press("GeneralPopupScript", "NoButtonPressed");
                player.RunUntil(() => player.Top == "PlayerProfileCreation");
                var profile = Player.Find<PlayerProfileCreationScript>();
                Assert.Equal("Create Profile", Field<Button>(profile, "m_createProfileButton").GetComponentInChildren<Text>().text);

                player.Type("PlayerProfileCreationScript", "m_playerNameInputField", "Ann");
                player.Set("PlayerProfileCreationScript", "m_femaleToggle", "true");
                player.Set("PlayerProfileCreationScript", "m_countryDropdown", "37");
                Confirm(player, "PlayerProfileCreationScript", "OpenConfirmationPopUp");
                player.RunUntil(() => !player.Loaded("PlayerProfileCreation"));

                // Sent with the device's empty push token, the request reaches the backend.
                Backend.Profile saved = player.Store.Profiles[PlayerPrefs.GetString("UNIQUE_ID")];
                Assert.Equal(new[] { "Ann", "F", "Canada", "ann@example.com", "" }, new[] { saved.Name, saved.Sex, saved.Country, saved.Email, saved.DeviceToken });
                Assert.Equal(new object[] { "Ann", 1, "Canada", "ann@example.com", true, (int)saved.Coins },
                    new object[] { PlayerPrefs.GetString("USER_NAME"), PlayerPrefs.GetInt("USER_GENDER"), PlayerPrefs.GetString("USER_COUNTRY"),
                        PlayerPrefs.GetString("EMAIL_ID"), PlayerPrefsX.GetBool("USER_IS_PROFILE_CREATED"), PlayerPrefs.GetInt("USER_COIN_COUNT") });
                Assert.Equal(new[] { "HomeScreen" }, EngineHost.LoadedScenes());
            }
        }

        [Fact]
        public void AWrongCodeIsRefused()
        {
            using (var player = new Player())
            {
                player.Start();
                SignInWithEmail(player, "ann@example.com", "000000");
                player.RunUntil(() => player.Top == "GeneralPopup");
                Assert.Contains("OTP didn't match! Please try again.", EngineHost.Show());
                Assert.Contains("InitialLoginRegistration", EngineHost.LoadedScenes());
                Assert.Equal("", PlayerPrefs.GetString("EMAIL_ID"));
            }
        }

        [Fact]
        public void AKnownEmailRestoresItsAccount()
        {
            using (var player = new Player())
            {
                player.Store.Profiles["1500"] = new Backend.Profile { UniqueID = "1500", Name = "Bob", Email = "bob@example.com", Coins = 9, Tickets = 40, FirstName = "Robert", City = "Oslo",
                    FacebookImageID = GonePicture };
                player.Start();
                Field<Sprite>(Player.Find<WebServicesManager>(), "m_questionMarkImage").name = "QuestionMark";
                SignInWithEmail(player, "bob@example.com");
                player.RunUntil(() => player.Top == "EmailRepeatedProfile");
                var repeated = Player.Find<EmailRepeatedProfileScript>();
                Assert.Equal(new[] { "Bob", "9", "40" }, new[] { Player.TextOf(repeated, "m_name"), Player.TextOf(repeated, "m_numberOfCoins"), Player.TextOf(repeated, "m_numberOfTickets") });

                player.Press("EmailRepeatedProfileScript", "SyncEmailAccount");
                var home = Player.Find<HomeScreenScript>();
                player.RunUntil(() => !player.Loaded("EmailRepeatedProfile") && Player.TextOf(home, "ticketCount") == "40");
                Assert.Equal(new[] { "1500", "Bob", "Robert", "Oslo", "9", "40" }, new[] { PlayerPrefs.GetString("UNIQUE_ID"), PlayerPrefs.GetString("USER_NAME"),
                    PlayerPrefs.GetString("FIRST_NAME"), PlayerPrefs.GetString("CITY"), PlayerPrefs.GetInt("USER_COIN_COUNT").ToString(), PlayerPrefs.GetString("USER_TICKET_COUNT") });
                Assert.True(PlayerPrefsX.GetBool("USER_IS_PROFILE_CREATED") && PlayerPrefsX.GetBool("USER_IS_REGISTERED"));
                // Its picture is no longer on the server
                player.Run(1f);
                Assert.DoesNotContain(player.Log, line => line.StartsWith("Exception"));
            }
        }

        [Fact]
        public void ANewFacebookAccountIsCreatedWithItsNameAndPicture()
        {
            using (var player = new Player())
            {
                Environment.SetEnvironmentVariable("FACEBOOK_ACCOUNT", "fb77;Cleo;female;" + Picture);
                player.Start();
                player.RunUntil(() => player.Loaded("InitialLoginRegistration"));
                player.Press("InitialLoginAndRegistration", "ConnectWithFacebook");
                player.RunUntil(() => player.Top == "PlayerProfileCreation" && !player.Loaded("InitialLoginRegistration") && !player.Loaded("Loading"));

                string id = PlayerPrefs.GetString("UNIQUE_ID");
                Assert.Equal(new[] { "fb77", "Cleo", Picture }, new[] { player.Store.Profiles[id].FacebookID, player.Store.Profiles[id].Name, player.Store.Profiles[id].FacebookImageID });
                Assert.Equal(new[] { "Cleo", "fb77", Picture, "5" }, new[] { PlayerPrefs.GetString("USER_NAME"), PlayerPrefs.GetString("FACEBOOK_ID"),
                    PlayerPrefs.GetString("USER_PICTURE"), PlayerPrefs.GetInt("USER_COIN_COUNT").ToString() });
                Assert.True(File.Exists(Path.Combine(player.DataPath, id + ".jpg")));
                Assert.Equal(1, PlayerPrefs.GetInt("USER_FACEBOOK_CONNECTED"));
            }
        }

        [Theory]
        [InlineData(Picture)]
        [InlineData(GonePicture)]
        public void AFacebookAccountInUseReplacesTheDevicesProfile(string picture)
        {
            using (var player = new Player())
            {
                player.Store.Profiles["1500"] = new Backend.Profile { UniqueID = "1500", Name = "Bob", FacebookID = "fb77", FacebookImageID = picture, Coins = 9, Tickets = 40, Country = "Norway" };
                Environment.SetEnvironmentVariable("FACEBOOK_ACCOUNT", "fb77;Bob;male;" + Picture);
                player.Start();
                // The scene's art: a picture the server no longer has comes back as this sprite.
                Field<Sprite>(Player.Find<WebServicesManager>(), "m_questionMarkImage").name = "QuestionMark";
                player.RunUntil(() => player.Loaded("InitialLoginRegistration"));
                player.Press("InitialLoginAndRegistration", "ConnectWithFacebook");
                player.RunUntil(() => player.Top == "RepeatedProfile");
                Assert.Equal("9", Player.TextOf(Player.Find<RepeatedProfileScript>(), "m_numberOfCoins"));

                player.Press("RepeatedProfileScript", "ReplaceData");
                player.RunUntil(() => !player.Loaded("RepeatedProfile") && player.Loaded("PlayerProfileCreation"));
                Assert.Equal(new[] { "1500", "Bob", "fb77", "Norway", "9", "40" }, new[] { PlayerPrefs.GetString("UNIQUE_ID"), PlayerPrefs.GetString("USER_NAME"),
                    PlayerPrefs.GetString("FACEBOOK_ID"), PlayerPrefs.GetString("USER_COUNTRY"), PlayerPrefs.GetInt("USER_COIN_COUNT").ToString(), PlayerPrefs.GetString("USER_TICKET_COUNT") });
                Assert.Single(player.Store.Profiles);
                player.Run(1f);
                Assert.DoesNotContain(player.Log, line => line.StartsWith("Exception"));
            }
        }

        [Fact]
        public void WithNoFacebookAccountTheServicesAreNotAvailable()
        {
            using (var player = new Player())
            {
                player.Start();
                player.RunUntil(() => player.Loaded("InitialLoginRegistration"));
                player.Press("InitialLoginAndRegistration", "ConnectWithFacebook");
                player.RunUntil(() => player.Top == "GeneralPopup");
                Assert.Contains("Services Not available", EngineHost.Show());
                Assert.Empty(player.Store.Profiles);
            }
        }

        [Fact]
        public void EditingShowsTheSavedProfileAndSavesTheChange()
        {
            using (var player = new Player())
            {
                player.SavedProfile("Ann");
                PlayerPrefs.SetInt("USER_GENDER", 1);
                PlayerPrefs.SetString("USER_COUNTRY", "Canada");
                player.Start();
                player.Press("HomeScreenScript", "OpenEditProfilePopup");
                player.RunUntil(() => player.Top == "PlayerProfileCreation");
                var profile = Player.Find<PlayerProfileCreationScript>();
                Assert.Equal("Ann", Field<InputField>(profile, "m_playerNameInputField").text);
                Assert.True(Field<Toggle>(profile, "m_femaleToggle").isOn);
                Assert.Equal(37, Field<Dropdown>(profile, "m_countryDropdown").value);
                Assert.Contains("Save Profile", EngineHost.Show());

                player.Type("PlayerProfileCreationScript", "m_playerNameInputField", "Annie");
                player.Type("PlayerProfileCreationScript", "m_playerEmailID", "annie@example.com");
                Confirm(player, "PlayerProfileCreationScript", "OpenConfirmationPopUp");
                player.RunUntil(() => !player.Loaded("PlayerProfileCreation"));
                Assert.Equal(new[] { "Annie", "annie@example.com" }, new[] { player.Store.Profiles["2001"].Name, player.Store.Profiles["2001"].Email });
                Assert.Equal("Annie", PlayerPrefs.GetString("USER_NAME"));
            }
        }

        [Fact]
        public void AnEmailOfAnotherAccountIsRefused()
        {
            using (var player = new Player())
            {
                player.SavedProfile("Ann");
                player.Store.Profiles["1500"] = new Backend.Profile { UniqueID = "1500", Name = "Bob", Email = "bob@example.com" };
                player.Start();
                player.Press("HomeScreenScript", "OpenEditProfilePopup");
                player.RunUntil(() => player.Top == "PlayerProfileCreation");
                player.Type("PlayerProfileCreationScript", "m_playerEmailID", "bob@example.com");
                // What "yes" on the confirmation calls (above); a message asked for while another is still closing is dropped.
                player.Press("PlayerProfileCreationScript", "CreateOrSaveProfileButtonClicked");
                player.RunUntil(() => player.Top == "GeneralPopup" && !player.Loaded("Loading"));
                Assert.Contains("Email Exists", EngineHost.Show());
                Assert.Equal(new[] { "HomeScreen", "PlayerProfileCreation", "GeneralPopup" }, EngineHost.LoadedScenes());
                Assert.Equal("", player.Store.Profiles["2001"].Email);
                Assert.Equal("", PlayerPrefs.GetString("EMAIL_ID"));
            }
        }

        [Theory]
        [InlineData(false, "January", "1")]
        [InlineData(true, "May", "12")]
        public void ShippingDetailsAreRegistered(bool choosesStateAndBirthday, string month, string date)
        {
            using (var player = new Player())
            {
                player.SavedProfile("Ann");
                PlayerPrefs.SetString("USER_COUNTRY", "United States");
                if (!choosesStateAndBirthday) PlayerPrefs.SetString("STATE", "Texas"); // a returning player keeps what is shown
                player.Start();
                player.Press("HomeScreenScript", "OpenSettings");
                player.RunUntil(() => player.Top == "Settings");
                player.Press("SettingsScript", "OpenUserRegistration");
                player.RunUntil(() => player.Top == "UserRegistration");
                var registration = Player.Find<UserRegistrationScript>();
                Assert.False(Field<InputField>(registration, "m_statesInputField").gameObject.activeSelf);
                foreach (var typed in new[] { "m_firstNameInputField Ann", "m_lastNameInputField Lee", "m_addressLine1 1 Main St", "m_city Austin",
                    "m_zipcode 73301", "m_contactInputFieldCode 512", "m_contactInputFieldNumber 5550100" })
                {
                    player.Type("UserRegistrationScript", typed.Substring(0, typed.IndexOf(' ')), typed.Substring(typed.IndexOf(' ') + 1));
                }
                if (choosesStateAndBirthday)
                {
                    player.Set("UserRegistrationScript", "m_USStatesDropdown", "43");
                    player.Set("UserRegistrationScript", "m_months", "4");
                    player.Press("UserRegistrationScript", "AssignDates");
                    player.Set("UserRegistrationScript", "m_dates", "11");
                    player.Press("UserRegistrationScript", "SelectDate");
                }
                Confirm(player, "UserRegistrationScript", "RegistrationClicked");
                player.RunUntil(() => !player.Loaded("UserRegistration"));

                Backend.Profile saved = player.Store.Profiles["2001"];
                Assert.Equal(new[] { "Ann", "Lee", "1 Main St", "Austin", "Texas", "73301", "5550100", month, date, "United States" },
                    new[] { saved.FirstName, saved.LastName, saved.ShippingAddress, saved.City, saved.State, saved.ZipCode, saved.ContactNo, saved.BirthMonth, saved.BirthDate, saved.Country });
                Assert.Equal(new[] { "Ann", "Lee", "1 Main St", "Austin", "Texas", "73301", "512", "5550100", month, date },
                    new[] { PlayerPrefs.GetString("FIRST_NAME"), PlayerPrefs.GetString("LAST_NAME"), PlayerPrefs.GetString("ADDRESS1"), PlayerPrefs.GetString("CITY"),
                        PlayerPrefs.GetString("STATE"), PlayerPrefs.GetString("ZIPCODE"), PlayerPrefs.GetString("CONTACT_AREA_CODE"), PlayerPrefs.GetString("CONTACT_NUMBER"),
                        PlayerPrefs.GetString("BIRTH_MONTH"), PlayerPrefs.GetString("BIRTH_DATE") });
                Assert.True(PlayerPrefsX.GetBool("USER_IS_REGISTERED"));
            }
        }

        [Fact]
        public void ResettingTheProfileForgetsItAndAsksToSignInAgain()
        {
            using (var player = new Player())
            {
                player.SavedProfile("Ann", coins: 7);
                PlayerPrefs.SetString("EMAIL_ID", "ann@example.com");
                PlayerPrefsX.SetBool("USER_IS_REGISTERED", true);
                PlayerPrefsX.SetBool("PENDING_TICKET_ORDER_STATUS", true);
                PlayerPrefs.SetString("PENDING_TICKET_AMOUNT", "300");
                player.Start();
                player.Press("HomeScreenScript", "OpenSettings");
                player.RunUntil(() => player.Top == "Settings");
                player.Press("SettingsScript", "ResetProfile");
                player.RunUntil(() => player.Top == "GeneralPopup");
                Assert.Contains("ARE YOU SURE YOU WANT TO RESET YOUR PROFILE?", EngineHost.Show());

                player.Press("GeneralPopupScript", "YesButtonPressed");
                player.RunUntil(() => player.Top == "InitialLoginRegistration" && !player.Loaded("Settings"));
                Assert.Equal(new[] { "0", "", "", "0", "0" }, new[] { PlayerPrefs.GetString("UNIQUE_ID"), PlayerPrefs.GetString("USER_NAME"),
                    PlayerPrefs.GetString("EMAIL_ID"), PlayerPrefs.GetInt("USER_COIN_COUNT").ToString(), PlayerPrefs.GetString("PENDING_TICKET_AMOUNT") });
                Assert.False(PlayerPrefsX.GetBool("USER_IS_PROFILE_CREATED") || PlayerPrefsX.GetBool("USER_IS_REGISTERED") || PlayerPrefsX.GetBool("PENDING_TICKET_ORDER_STATUS"));
            }
        }

        /// <summary>Types the email, asks for a code, and types the code the backend sent (or the one given).</summary>
        static void SignInWithEmail(Player player, string email, string code = null)
        {
            player.RunUntil(() => player.Top == "InitialLoginRegistration");
            player.Type("InitialLoginAndRegistration", "m_inputtedEmail", email);
            player.Press("InitialLoginAndRegistration", "RegisterUsingEmail");
            player.RunUntil(() => Player.TextOf(Player.Find<InitialLoginAndRegistration>(), "m_emailText") == email && !player.Loaded("Loading"));
            player.Type("InitialLoginAndRegistration", "m_enteredOTP", code ?? player.Store.Codes[email].Code);
            player.Press("InitialLoginAndRegistration", "SendOTP");
        }

        /// <summary>Presses the button, then "yes" on the "Are you sure?" that it asks.</summary>
        static void Confirm(Player player, string type, string method)
        {
            player.Press(type, method);
            player.RunUntil(() => player.Top == "GeneralPopup");
            Assert.Contains("Are you sure?", EngineHost.Show());
            player.Press("GeneralPopupScript", "YesButtonPressed");
        }

        /// <summary>The UI component that the script's serialized field holds.</summary>
        static T Field<T>(MonoBehaviour script, string name)
        {
            return (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(script);
        }
    }
}

using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The account jobs: email and Facebook sign-in, the profile, shipping registration and reset.</summary>
    public class AccountTests
    {
        [Fact]
        public void ANewEmailSignsInWithItsCodeAndGoesOnToTheProfile()
        {
            using (var player = new Player())
            {
                player.Start();
                player.RunUntil(() => player.Loaded("InitialLoginRegistration"));
                player.Type("InitialLoginAndRegistration", "m_inputtedEmail", "ann@example.com");
                player.Press("InitialLoginAndRegistration", "RegisterUsingEmail");
                player.RunUntil(() => player.Store.Codes.ContainsKey("ann@example.com"));
                player.Run(1f);
                System.Console.WriteLine(EngineHost.Show());
                player.Type("InitialLoginAndRegistration", "m_enteredOTP", player.Store.Codes["ann@example.com"].Code);
                player.Press("InitialLoginAndRegistration", "SendOTP");
                player.RunUntil(() => player.Loaded("PlayerProfileCreation") && !player.Loaded("InitialLoginRegistration"));
                player.Run(1f);
                var profile = Player.Find<PlayerProfileCreationScript>();
                player.Type("PlayerProfileCreationScript", "m_playerNameInputField", "Ann");
                Field<UnityEngine.UI.Toggle>(profile, "m_femaleToggle").isOn = true;
                Field<UnityEngine.UI.Dropdown>(profile, "m_countryDropdown").value = 14;
                player.Press("PlayerProfileCreationScript", "OpenConfirmationPopUp");
                player.RunUntil(() => player.Top == "GeneralPopup");
                player.Press("GeneralPopupScript", "YesButtonPressed");
                player.Run(5f);
                System.Console.WriteLine(EngineHost.Show());
                foreach (var p in player.Store.Profiles.Values) System.Console.WriteLine(Newtonsoft.Json.JsonConvert.SerializeObject(p));
                System.Console.WriteLine(string.Join("\n", player.Log));
            }
        }

        static T Field<T>(MonoBehaviour script, string name)
        {
            return (T)script.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(script);
        }
    }
}

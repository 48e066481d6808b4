/*
 * Checks the popup stack around login: a value that fails the email check, sent with
 * RegisterUsingEmail, opens GeneralPopup as a third scene over HomeScreen and
 * InitialLoginRegistration. Its OK option unloads only that popup, so the login scene is back on
 * top and the login flow can go on.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The popup stack: what opens over what, and the message popup's options.</summary>
    public class PopupTests
    {
        [Fact]
        public void AMessageOpensOverTheLoginPopupAndItsOptionClosesIt()
        {
            using (var player = new Player())
            {
                player.Start();
                player.RunUntil(() => player.Loaded("InitialLoginRegistration"));
                player.Type("InitialLoginAndRegistration", "m_inputtedEmail", "not-an-email");
                player.Press("InitialLoginAndRegistration", "RegisterUsingEmail");
                player.RunUntil(() => player.Top == "GeneralPopup");
                Assert.Contains("Email ID is invalid", EngineHost.Show());
                Assert.Equal(new[] { "HomeScreen", "InitialLoginRegistration", "GeneralPopup" }, EngineHost.LoadedScenes());

                player.Press("GeneralPopupScript", "OkButtonPressed");
                player.RunUntil(() => !player.Loaded("GeneralPopup"));
                Assert.Equal("InitialLoginRegistration", player.Top);
            }
        }
    }
}

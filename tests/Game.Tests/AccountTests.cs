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
                player.Run(3f);
                System.Console.WriteLine(EngineHost.Show());
                System.Console.WriteLine(string.Join("\n", player.Log));
            }
        }
    }
}

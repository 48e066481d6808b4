using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class RoundTests
    {
        readonly ITestOutputHelper m_out;
        public RoundTests(ITestOutputHelper output) { m_out = output; }

        [Fact]
        public void Explore()
        {
            using (var player = new Player())
            {
                m_out.WriteLine("events: " + (GameData.StartButtonPressed == null) + " " + (GameData.PopUpClosed == null) + " " + (typeof(GameData).TypeInitializer == null));
                player.SavedProfile(coins: 3);
                player.Start();
                player.Press("HomeScreenScript", "OpenBigBassWheel");
                player.Run(5f);
                m_out.WriteLine(string.Join(", ", EngineHost.LoadedScenes()));
                player.Press("BigBassWheelScript", "PlayButtonPressed");
                player.Run(5f);
                m_out.WriteLine(string.Join(", ", EngineHost.LoadedScenes()));
                m_out.WriteLine(string.Join("\n", player.Log));
            }
        }
    }
}

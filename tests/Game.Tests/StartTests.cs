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
                Assert.Equal(new[] { "HomeScreen", "InitialLoginRegistration" }, EngineHost.LoadedScenes());
            }
        }
    }
}

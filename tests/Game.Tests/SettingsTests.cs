using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class SettingsTests
    {
        readonly ITestOutputHelper m_out;
        public SettingsTests(ITestOutputHelper o) { m_out = o; }

        [Fact]
        public void Probe()
        {
            using (var player = new Player())
            {
                Application.logMessageReceived += (m, st, t) => { if (t != LogType.Log) m_out.WriteLine(m + "\n" + st); };
                m_out.WriteLine("PopUpClosed null? " + (GameData.PopUpClosed == null) + " " + (typeof(GameData).TypeInitializer == null) + " " + (GameData.RegistrationPopUpType));
                typeof(GameData).TypeInitializer.Invoke(null, null);
                m_out.WriteLine("after invoke null? " + (GameData.PopUpClosed == null) + " " + GameData.CurrentlyWonTickets);
                player.SavedProfile();
                player.Start();
                player.Press("HomeScreenScript", "OpenSettings");
                player.Run(2f);
                m_out.WriteLine(string.Join(",", EngineHost.LoadedScenes()));
                player.Press("SettingsScript", "ToggleMusic", "false");
                player.Press("SettingsScript", "ToggleSFX", "false");
                player.Run(1f);
                player.Press("SettingsScript", "OpenAboutGame");
                player.Run(2f);
                m_out.WriteLine(string.Join(",", EngineHost.LoadedScenes()));
                EngineHost.Back();
                player.Run(2f);
                m_out.WriteLine(string.Join(",", EngineHost.LoadedScenes()));
                player.Press("SettingsScript", "OpenContactUs");
                player.Run(2f);
                m_out.WriteLine(string.Join(",", EngineHost.LoadedScenes()));
                player.Press("ContactUsScript", "UnloadScene");
                player.Run(2f);
                player.Press("SettingsScript", "UnloadScene");
                player.Run(2f);
                m_out.WriteLine(string.Join(",", EngineHost.LoadedScenes()));
                EngineHost.Back();
                player.Run(2f);
                m_out.WriteLine(string.Join(",", EngineHost.LoadedScenes()));
                m_out.WriteLine(EngineHost.Show());
                player.Press("GeneralPopupScript", "YesButtonPressed");
                player.Run(1f);
                m_out.WriteLine("quit " + EngineHost.QuitRequested);
                foreach (var l in player.Log) m_out.WriteLine(l);
            }
        }
    }
}

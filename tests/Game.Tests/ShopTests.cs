using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class ShopTests
    {
        readonly ITestOutputHelper m_out;
        public ShopTests(ITestOutputHelper o) { m_out = o; }

        [Fact]
        public void Probe10()
        {
            var player = new Player();
            using (player)
            try
            {
                player.SavedProfile(coins: 7);
                player.Start();
                player.Press("HomeScreenScript", "OpenCoinPurchase");
                player.Run(2f);
                m_out.WriteLine(string.Join(",", EngineHost.LoadedScenes()));
                player.Press("CoinPurchaseScript", "PurchaseButtonPressed", "1");
                player.Run(2f);
                m_out.WriteLine(EngineHost.Show());
                player.Press("GeneralPopupScript", "YesButtonPressed");
                player.Run(3f);
                m_out.WriteLine(EngineHost.Show());
                player.Press("GeneralPopupScript", "OkButtonPressed");
                player.Run(3f);
                UnityEngine.Purchasing.Store.ApprovePurchases = true;
                player.Press("CoinPurchaseScript", "PurchaseButtonPressed", "2");
                player.Run(2f);
                player.Press("GeneralPopupScript", "YesButtonPressed");
                player.Run(3f);
                m_out.WriteLine(EngineHost.Show());
                m_out.WriteLine("coins " + player.Store.Profiles["2001"].Coins);
            }
            finally { foreach (var l in player.Log) m_out.WriteLine(l); }
        }
    }
}

using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void WithNoServerTheVisitFailsWithItsToastAndTheSceneReloads()
        {
            using (var game = new Harness(withServer: false))
            {
                game.Player.Open();
                var first = GameMain.GetInstance();
                game.Wait(0.2f);

                Assert.Contains("[toast] 网络链接不好，请重新进入", game.Screen.ToString());
                Assert.NotSame(first, GameMain.GetInstance());
                Assert.Empty(Engine.Exceptions);
            }
        }
    }
}

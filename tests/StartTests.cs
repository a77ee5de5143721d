/*
 * Runs a fresh Game for 110 frames and checks that the houses overview layer is open, with its
 * skybox, camera position and field of view.
 */
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensTheHousesOverviewWithTheCameraOnItsPreset()
        {
            var game = new Game();
            game.Run("frames 110");

            Assert.Equal("0 HousesOverviewLayerView", game["layer"]);
            Assert.Equal("HousesOverviewLayerView_0_memory", game["skybox"]);
            Assert.Equal("10.0 10.0 0.0", game["camera"]);
            Assert.Equal("55.0", game["fov"]);
        }
    }
}

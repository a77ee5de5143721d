/*
 * Checks which layer the house, home and step buttons open, which canvases and icons show, and
 * which skybox each screen shows. It also checks the camera preset and field of view the camera
 * reaches after 110 frames. The layer state reads as index then name, for example "1
 * OneFloorHouseOverviewLayerView".
 */
using System.IO;
using Dalvitix.Runtime.UI;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LayerTests
    {
        [Fact]
        public void AHouseOpensItsLayerWithItsGalleryLastScreenAndPreset()
        {
            var game = new Game();
            game.Run("click OneFloorHouseButton");

            Assert.Equal("1 OneFloorHouseOverviewLayerView", game["layer"]);
            Assert.False(Scene.Find("HousesOverviewCanvas").activeSelf);
            Assert.True(Scene.Find("OneFloorHouseCanvas").activeSelf);
            Assert.Equal("3", game["icons"]);
            // With three icons, the layer opens on its last screen, index 2. Its skybox, named
            // with "_memory", is there at once without a load.
            Assert.Equal("OneFloorHouseOverviewLayerView_2_memory", game["skybox"]);
            game.Run("frames 110");
            Assert.Equal("20.0 80.0 0.0", game["camera"]);
            Assert.Equal("67.0", game["fov"]);
        }

        [Fact]
        public void TheGreyHouseOpensTheRedOneAndHomeGoesBackToTheOverview()
        {
            var game = new Game();
            game.Run("click GreyHouseButton", "click RedHouseFromGreyButton");
            Assert.Equal("3 TwoFloorsHouseOverviewRedLayerView", game["layer"]);

            game.Run("click HomeButton");
            Assert.Equal("0 HousesOverviewLayerView", game["layer"]);
            Assert.Equal("HousesOverviewLayerView_2_memory", game["skybox"]);
        }

        [Fact]
        public void AnUnknownLayerNameLogsThePanelsErrorAndChangesNothing()
        {
            var game = new Game();
            var panel = Scene.Find("HousesOverviewLayer").GetComponent<HousesOverviewPanelView>();

            // Game.Log is used directly because the panel method is called on the component, not
            // through a scene command.
            Assert.Contains("Can't find layer view with name Garage", Game.Log(() => panel.OpenLayerOpenByName("Garage")));
            Assert.Equal("0 HousesOverviewLayerView", game["layer"]);
        }

        [Fact]
        public void LayerButtonsStepTheLayersClosingTheGalleryAndStopAtBothEnds()
        {
            var game = new Game();
            // Index -1 is refused with a log line, and the layer stays at 0.
            Assert.Contains("Cannot open layer with index -1", game.Run("click PreviousLayerButton"));
            Assert.Equal("0 HousesOverviewLayerView", game["layer"]);

            game.Run("click NextLayerButton", "pointer click Curtain");
            Assert.Equal("open", game["gallery"]);
            game.Run("click NextLayerButton", "click NextLayerButton", "click PreviousLayerButton");
            Assert.Equal("2 TwoFloorsHouseOverviewGreyLayerView", game["layer"]);
            // Stepping to another layer closes the gallery that was opened on layer 1. Layer 1 → 3
            // → back to 2 ends on the grey house.
            Assert.Equal("closed", game["gallery"]);

            game.Run("click NextLayerButton");
            // Layers run from 0 to 3: asking for 4 logs the error and keeps layer 3.
            Assert.Contains("Cannot open layer with index 4", game.Run("click NextLayerButton"));
            Assert.Equal("3 TwoFloorsHouseOverviewRedLayerView", game["layer"]);
        }

        [Fact]
        public void AnIconLoadsItsScreensBundleWhileTheLoadingCircleShows()
        {
            var game = new Game();
            game.Run("click OneFloorHouseButton", "icon 0");
            Assert.Equal("on", game["loading"]);
            // The loading circle shows and the old skybox stays until a frame passes.
            Assert.Equal("OneFloorHouseOverviewLayerView_2_memory", game["skybox"]);

            game.Run("frames 1");
            Assert.Equal("off", game["loading"]);
            Assert.Equal("OneFloorHouseOverviewLayerView_0", game["skybox"]);
            game.Run("frames 110");
            // Screen 0 brings its own preset, "10.0 50.0 0.0" with a field of view of 57, unlike
            // the layer's opening 80 and 67.
            Assert.Equal("10.0 50.0 0.0", game["camera"]);
            Assert.Equal("57.0", game["fov"]);

            game.Run("icon 2");
            Assert.Equal("off", game["loading"]);
            // Screen 2 is held in memory, so choosing it needs no load and the circle stays off.
            Assert.Equal("OneFloorHouseOverviewLayerView_2_memory", game["skybox"]);

            game.Run("icon 1", "click HomeButton", "frames 1");
            Assert.Equal("off", game["loading"]);
            // Going home before screen 1's frame has passed leaves the home skybox in place and
            // the circle off.
            Assert.Equal("HousesOverviewLayerView_2_memory", game["skybox"]);
        }

        [Fact]
        public void AMissingBundleKeepsTheCircleTurningAndIsAskedForAgain()
        {
            var assets = Application.streamingAssetsPath;
            var empty = Directory.CreateTempSubdirectory().FullName;
            try
            {
                var game = new Game();
                game.Run("click OneFloorHouseButton");
                Application.streamingAssetsPath = empty;
                game.Run("icon 0", "frames 5");
                Assert.Equal("on", game["loading"]);
                // After 5 frames without a bundle the circle is still on and has turned to 20.0.
                Assert.Equal("20.0", game["circle"]);

                File.WriteAllText(Path.Combine(empty, "OneFloorHouseOverviewLayerView_0"), "OneFloorHouseOverviewLayerView_0");
                game.Run("frames 2");
                Assert.Equal("off", game["loading"]);
                Assert.Equal("OneFloorHouseOverviewLayerView_0", game["skybox"]);
            }
            finally
            {
                Application.streamingAssetsPath = assets;
            }
        }

        [Fact]
        public void ScreenButtonsStepRoundBothEnds()
        {
            var game = new Game();
            game.Run("click OneFloorHouseButton", "click NextScreenButton", "frames 1");
            // Next from the last screen, 2, wraps to 0, whose skybox arrives after one frame.
            Assert.Equal("0", game["screen"]);
            Assert.Equal("OneFloorHouseOverviewLayerView_0", game["skybox"]);

            game.Run("click PreviousScreenButton");
            Assert.Equal("2", game["screen"]);
            // Previous from 0 wraps to 2, the in-memory screen, at once. Previous again gives 1
            // after a frame.
            Assert.Equal("OneFloorHouseOverviewLayerView_2_memory", game["skybox"]);
            game.Run("click PreviousScreenButton", "frames 1");
            Assert.Equal("OneFloorHouseOverviewLayerView_1", game["skybox"]);
        }

        [Fact]
        public void ZoomMovesToTheScreensZoomPresetAndUnzoomBack()
        {
            var game = new Game();
            game.Run("click OneFloorHouseButton", "click ZoomButton", "frames 110");
            Assert.Equal("25.0 85.0 0.0", game["camera"]);
            // The zoom preset narrows the field of view from 67 to 62, and unzoom restores both
            // the angles and 67.
            Assert.Equal("62.0", game["fov"]);

            game.Run("click UnZoomButton", "frames 110");
            Assert.Equal("20.0 80.0 0.0", game["camera"]);
            Assert.Equal("67.0", game["fov"]);
        }
    }
}

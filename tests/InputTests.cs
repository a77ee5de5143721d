/*
 * Drives the start program's scene through Game with text commands and checks what the input code
 * leaves behind. That is the camera's rotation and field of view, the cursor, the menu, curtain
 * and gallery states, and the lines the program logs. Each test starts a fresh Game and reads
 * state by key or finds objects by name.
 */
using System;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class InputTests
    {
        /// <summary>
        /// Rotations are compared by the absolute dot product, so q and -q count as the same
        /// rotation. A dot of 0.9999 is cos of half the angle between them, so this allows about
        /// 2·acos(0.9999) ≈ 0.028 rad, roughly 1.6 degrees.
        /// </summary>
        static void AssertRotation(Quaternion expected, Quaternion actual) =>
            Assert.True(Math.Abs(expected.x * actual.x + expected.y * actual.y + expected.z * actual.z + expected.w * actual.w) > 0.9999f);

        [Fact]
        public void DragTurnsTheCameraFromItsPresetWithTheVerticalTurnClamped()
        {
            var game = new Game();
            var camera = Scene.Find("Camera").transform;
            game.Run("frames 110", "drag 20 0 1", "drag 0 0 200");
            // The expected turn of -60 degrees about Y is multiplied on the right of the preset
            // Euler(10, 10, 0), so it is taken about the camera's own axes after the preset.
            AssertRotation(Quaternion.Euler(10, 10, 0) * Quaternion.Euler(0, -60, 0), camera.rotation);

            game.Run("drag 0 100 1", "drag 0 0 200");
            // A vertical drag of 100 is expected to stop at exactly 90 degrees about X, on top of
            // the earlier -60 about Y. That is the clamp the test's name refers to.
            AssertRotation(Quaternion.Euler(10, 10, 0) * Quaternion.Euler(90, -60, 0), camera.rotation);
        }

        [Fact]
        public void WheelAndPinchZoomWithinTheLimitsAndEaseOnAfter()
        {
            var game = new Game();
            var camera = Scene.Find("Camera").GetComponent<Camera>();
            game.Run("frames 110", "pinch 100");
            Assert.InRange(camera.fieldOfView, 54.49f, 54.5f);

            game.Run("frames 200");
            float before = camera.fieldOfView;
            game.Run("wheel -0.1");
            float zoomed = camera.fieldOfView;
            // A negative wheel value widens the view. Here -0.1 adds just over 2 degrees at once,
            // and the next frame widens it further, which is the easing on after the input.
            Assert.InRange(zoomed - before, 2f, 2.1f);
            game.Run("frames 1");
            Assert.True(camera.fieldOfView > zoomed);

            game.Run("wheel -10", "frames 100");
            // Wheels of ±10 overshoot far, and the ranges expect the field of view to end just
            // inside 80 and 50 after 100 frames.
            Assert.InRange(camera.fieldOfView, 80f, 80.1f);
            game.Run("wheel 10", "frames 100");
            Assert.InRange(camera.fieldOfView, 49.9f, 50f);
        }

        [Fact]
        public void APresetMoveThePointerOnTheViewportAndAZoomStopADragUntilTheyEnd()
        {
            var game = new Game();
            game.Run("drag 1 0 50", "frames 60", "drag 0 0 1");
            // A drag that starts while the camera is still moving to its preset is ignored, so
            // after 60 frames the camera stays at the preset "10.0 10.0 0.0".
            Assert.Equal("10.0 10.0 0.0", game["camera"]);

            game.Run("pointer enter Viewport", "drag 1 0 2");
            Assert.Equal("10.0 10.0 0.0", game["camera"]);
            game.Run("pointer exit Viewport", "drag 1 0 1");
            Assert.NotEqual("10.0 10.0 0.0", game["camera"]);

            // After the zoom, a drag of 5 over 10 frames still leaves the camera on the zoom
            // preset "25.0 85.0 0.0" that LayerTests also expects.
            game.Run("click OneFloorHouseButton", "click ZoomButton", "frames 110", "drag 5 0 10");
            Assert.Equal("25.0 85.0 0.0", game["camera"]);
        }

        [Fact]
        public void TheCurtainOpensAndClosesTheGalleryByClickAndSwipe()
        {
            var game = new Game();
            game.Run("click OneFloorHouseButton", "pointer down TriggerPanel", "pointer click Curtain");
            Assert.Equal("open", game["gallery"]);
            Assert.Equal("on", game["trigger panel"]);
            game.Run("pointer click Curtain");
            Assert.Equal("closed", game["gallery"]);

            // Only a swipe whose horizontal part is larger counts: (2, -10) changes nothing. A
            // negative x opens the gallery and a positive x closes it. Swiping the same way twice
            // keeps its state.
            game.Run("pointer enddrag Curtain 2 -10", "pointer enddrag Curtain 10 2");
            Assert.Equal("closed", game["gallery"]);
            game.Run("pointer enddrag Curtain -10 2");
            Assert.Equal("open", game["gallery"]);
            game.Run("pointer enddrag Curtain -10 2", "pointer enddrag Curtain 10 -2");
            Assert.Equal("closed", game["gallery"]);

            // Pressing the trigger panel while the gallery is open closes the gallery and turns
            // the panel off.
            game.Run("pointer click Curtain", "pointer down TriggerPanel");
            Assert.Equal("off", game["trigger panel"]);
            Assert.Equal("closed", game["gallery"]);
        }

        [Fact]
        public void TheBurgerMenuOpensClosesAndCalms()
        {
            var game = new Game();
            game.Run("click OneFloorHouseButton", "pointer click Curtain");
            // The gallery is opened and the scrollbar moved off 1 first, so opening the menu is
            // seen to reset the scrollbar to 1 and close the gallery.
            Scene.Find("Scrollbar").GetComponent<Scrollbar>().value = 0.3f;
            game.Run("click OpenMenuButton");
            Assert.Equal(("Animation_OpenMenu", "1", "off", "off", "on", "closed"),
                (game["menu"], game["scrollbar"], game["curtain"], game["open menu button"], game["close menu button"], game["gallery"]));

            game.Run("click CloseMenuButton");
            Assert.Equal(("Animation_CloseMenu", "on", "on", "off"),
                (game["menu"], game["curtain"], game["open menu button"], game["close menu button"]));

            game.Run("click OpenMenuButton", "click CalmMenuButton");
            Assert.Equal(("Animation_CalmMenu", "on", "off"), (game["menu"], game["open menu button"], game["close menu button"]));
        }

        [Fact]
        public void HoverSetsTheCursorAndPlaysItsAnimationAndTheZoomButtonLogs()
        {
            var game = new Game();
            game.Run("pointer enter GreyHouseButton");
            Assert.Equal("HandCursor", game["cursor"]);
            Assert.Equal("Animation_Hover", Scene.Find("GreyHouseButton").GetComponent<Animator>().state);
            game.Run("pointer exit GreyHouseButton");
            Assert.Equal("system", game["cursor"]);

            // Carriage returns are stripped so the check holds where the console's newline is
            // "\r\n".
            Assert.Equal("Enter\nClick\nExit\n", game.Run("pointer enter ZoomButton", "pointer click ZoomButton", "pointer exit ZoomButton").Replace("\r", ""));
        }

        [Fact]
        public void TheLogoOpensItsUrl()
        {
            // Only the logged OpenURL line is checked.
            Assert.Contains("OpenURL: https://example.com/", new Game().Run("click Logo"));
        }
    }
}

/*
 * Checks the game's rules with xUnit: the startup window, player movement, camera scrolling and
 * clamping, enemy wandering and sprite animation. Only the startup test builds a Game1 and runs a
 * frame. The others build Object, Camera, Room and Sprite directly and call Update by hand. Every
 * Object shares the static texture list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace game.Tests
{
    public class GameTests
    {
        // Object and Sprite.Update only keep the textures, so the rules run without a device.
        static readonly List<Texture2D> textures = new List<Texture2D>(new Texture2D[8]);

        [Fact]
        public void Start_RunsAFrameIn640x480WindowTitledAlphaRpg()
        {
            // The using block disposes the game and its graphics device when the test ends, even
            // if an assert fails.
            using (Game1 game = new Game1())
            {
                // One frame is run before reading the title and back buffer size.
                game.RunOneFrame();
                Assert.Equal("Alpha RPG", game.Window.Title);
                Assert.Equal(640, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(480, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            }
        }

        [Fact]
        public void Player_MovesBySpeedInEachDirectionWithItsSprite_AndStaysAtSpeedZero()
        {
            Object player = new Object(0, 0, new Vector2(100, 100), textures);
            player.speed = 2;
            // Directions are in degrees with y growing downward, so 90 moves up. Traced at speed 2
            // from (100,100), the four steps go to (102,100), (102,98), (100,98) and back to
            // (100,100), closing a square.
            var steps = new[] { (0f, 0, new Vector2(102, 100)), (90f, 1, new Vector2(102, 98)),
                                (180f, 2, new Vector2(100, 98)), (270f, 3, new Vector2(100, 100)) };
            foreach (var (direction, sprite, expected) in steps)
            {
                player.direction = direction;
                player.Update();
                Assert.Equal(expected, player.position);
                // Assert.Same checks that the sprite matching each direction is the same object,
                // not just an equal one.
                Assert.Same(player.sprites[sprite], player.sprite_index);
            }
            // The direction stays 270, so only the zero speed keeps the player in place.
            player.speed = 0;
            player.Update();
            Assert.Equal(new Vector2(100, 100), player.position);
        }

        [Fact]
        public void Camera_ScrollsOnlyWhenFollowerIsPastCentre_AndStopsAtRoomEdges()
        {
            // With a 640x480 view, the furthest the view can scroll in this room is 1000-640=360
            // and 1000-480=520, the values the edge checks use.
            Room room = new Room { width = 1000, height = 1000 };
            Object player = new Object(0, 0, new Vector2(400, 400), textures) { speed = 2 };
            Camera camera = new Camera(player, room, 640, 480);

            camera.Update(); // direction 0, past the centre (320): scrolls right
            Assert.Equal(new Vector2(2, 0), camera.view);
            player.direction = 270;
            camera.Update(); // past the centre (240): scrolls down
            Assert.Equal(new Vector2(2, 2), camera.view);
            player.direction = 180;
            camera.Update(); // ahead of the centre going left: stays
            Assert.Equal(new Vector2(2, 2), camera.view);

            camera.view = new Vector2(360, 520); // right and bottom edges reached
            player.position = new Vector2(900, 900);
            player.direction = 0;
            camera.Update();
            player.direction = 270;
            camera.Update();
            Assert.Equal(new Vector2(360, 520), camera.view);

            camera.view = Vector2.Zero; // left and top edges reached
            player.position = Vector2.Zero;
            player.direction = 180;
            camera.Update();
            player.direction = 90;
            camera.Update();
            Assert.Equal(Vector2.Zero, camera.view);
        }

        [Fact]
        public void Enemy_PicksDirectionAndWait_MovesOnePixel_AndClearsAlarmAtEdges()
        {
            Vector2[] moves = { new Vector2(1, 0), new Vector2(0, -1), new Vector2(-1, 0), new Vector2(0, 1) };
            Object enemy = new Object(1, 1, new Vector2(500, 500), textures);
            for (int pick = 0; pick < 100; pick++) // the picks are random: enough of them meet every case
            {
                enemy.position = new Vector2(500, 500);
                // A zero alarm makes the enemy pick a new direction and wait on every pass.
                enemy.alarm[0] = 0;
                enemy.Update();
                // Each pick sets a wait of 0, 60 or 120.
                Assert.Contains(enemy.alarm[0], new[] { 0, 60, 120 });
                // The move is looked up by the index of the chosen sprite, so sprites 0 to 3 pair
                // with right, up, left and down.
                Assert.Equal(new Vector2(500, 500) + moves[enemy.sprites.IndexOf(enemy.sprite_index)], enemy.position);
            }

            // Each position faces the edge that the sprite at the same index points toward.
            Vector2[] edges = { new Vector2(980, 500), new Vector2(500, 0), new Vector2(0, 500), new Vector2(500, 980) };
            for (int i = 0; i < 4; i++)
            {
                enemy.sprite_index = enemy.sprites[i];
                enemy.position = edges[i];
                enemy.alarm[0] = 50; // the wait runs, so the direction holds
                enemy.Update();
                Assert.Equal(edges[i], enemy.position);
                // Reaching the edge clears the wait, so the next update picks a new direction.
                Assert.Equal(0, enemy.alarm[0]);
            }
        }

        [Fact]
        public void Sprite_AdvancesByImageSpeed_WrapsAtFrameCount_AndOneRowStays()
        {
            // Three frames with the default image_speed, which takes image_index from 1 to 1.1.
            Sprite strip = new Sprite(null, 3) { image_index = 1 };
            strip.Update();
            // The value is compared to six decimal places because the stored step is not exact.
            Assert.Equal(1.1, strip.image_index, 6);
            strip.image_speed = 1;
            strip.image_index = 2;
            strip.Update(); // reaches 3, the frame count
            Assert.Equal(0, strip.image_index);

            Sprite single = new Sprite(null, 1);
            // With only one frame, the index stays at 0 after the update.
            single.Update();
            Assert.Equal(0, single.image_index);
        }
    }
}

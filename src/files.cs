/*
 * Holds the world model that Game1 drives: rooms keep lists of objects, each object owns four
 * directional Sprite strips cut from a shared texture list, and a camera offset picks the visible
 * part of the room. Each frame Game1 calls Camera.Update, then Object.Update on every object,
 * which moves it and advances its current sprite's animation. Draw then paints each visible
 * object's frame at its position minus the camera view. The player moves by speed and direction
 * values that Game1 writes from the keyboard, while enemies choose random directions on a timer.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace game
{
	/// <summary>
	/// Treats a texture as a grid of equal frames: Draw divides the width by Rows and the height by
	/// Columns, so Rows counts frames across and Columns counts frames down.
	/// </summary>
	public class Sprite
	{
		public Texture2D Texture { get; set; }
		public int Rows { get; set; }
		public int Columns { get; set; }
	    /// <summary>
	    /// Fractional frame position: Update adds image_speed and Draw truncates it, so at speed
	    /// 0.1 each frame stays on screen for about ten updates.
	    /// </summary>
	    public double image_index;
	    public double image_speed = 0.1;
	    /// <summary>
	    /// Fixed at construction; changing Rows or Columns later does not update it.
	    /// </summary>
	    private int totalFrames;

        public Sprite(Texture2D texture, int rows, int columns)
        {
            Texture = texture;
            Rows = rows;
            Columns = columns;
            image_index = 0;
            totalFrames = Rows*Columns;
        }

        /// <summary>
        /// Single-column form used by Object: a 3-row strip gives three frames side by side.
        /// </summary>
        public Sprite(Texture2D texture, int rows)
        {
            Texture = texture;
            Rows = rows;
            Columns = 1;
            image_index = 0;
            totalFrames = Rows * Columns;
        }

        public void Update()
        {
            // Only sprites with more than one frame across animate. With three frames at speed
            // 0.1, image_index passes 3.0 after about thirty calls and wraps to 0.
            if (Rows > 1)
            {
                image_index += image_speed;
                if (image_index >= totalFrames)
                    image_index = 0;
            }
        }
		public void Draw(SpriteBatch spriteBatch, Vector2 location)
		{
		    // Integer division sets the frame size, so leftover pixels at the right or bottom edge
		    // of the texture are never drawn.
		    int width = Texture.Width/Rows;
			int height = Texture.Height/Columns;
            // Frame index 2.7 with one column gives frameX = 2 (third frame along X) and frameY = 0.
            int frameX = ((int) ((float) image_index/Columns));
            int frameY = (int)image_index % Columns;
			var sourceRectangle = new Rectangle(width * frameX, height * frameY, width, height);
			// The destination has the same size as the frame, so frames draw unscaled, and the
			// position is truncated to whole pixels.
			var destinationRectangle = new Rectangle((int)location.X, (int)location.Y, width, height);
			spriteBatch.Draw(Texture, destinationRectangle, sourceRectangle, Color.White);
		}
	}

    class Room
    {
        public Vector2 camera = new Vector2(0,0);
        public float width, height;
        public string name;
        /// <summary>
        /// Game1 gives each object the list count at creation as its id, so the id equals the index
        /// as long as nothing is removed.
        /// </summary>
        public List<Object> objects = new List<Object>();
    }

    class Camera
    {
        public float view_width, view_height;
        /// <summary>
        /// Top-left corner of the visible area in room coordinates; drawing subtracts it from every
        /// world position.
        /// </summary>
        public Vector2 view = new Vector2(0,0);
        private Object follower;
        public Room room;

        public Camera(Object afollower, Room aroom, float aview_width, float aview_height)
        {
            follower = afollower;
            room = aroom;
            view_width = aview_width;
            view_height = aview_height;
        }

        public void Update ()
        {
            // The view scrolls only once the follower is past the screen centre in its direction
            // of travel and the view is short of the room edge. Moving by the follower's own speed
            // keeps it centred. With a 640-wide view in a 1000-wide room, rightward scrolling
            // stops at view.X 360.
            if (follower.direction == 0 && view.X + view_width < room.width && follower.position.X > view.X + (view_width/2))
            {
                view.X += follower.speed;
            }
            if (follower.direction == 180 && view.X > 0 && follower.position.X < view.X + (view_width / 2))
            {
                view.X -= follower.speed;
            }
            if (follower.direction == 90 && view.Y > 0 && follower.position.Y < view.Y + (view_height / 2))
            {
                view.Y -= follower.speed;
            }
            if (follower.direction == 270 && view.Y + view_height < room.height && follower.position.Y > view.Y + (view_height / 2))
            {
                view.Y += follower.speed;
            }
        }
    }

    public class Object
    {
        public int type;
        public int id;
        /// <summary>
        /// One generator shared by every Object, so all enemies draw from a single random sequence.
        /// </summary>
        private static System.Random random = new System.Random();
        public Vector2 position = new Vector2(50, 50);
        public float max_speed = 2;
        public float speed;
        public float direction;
        public List<Sprite> sprites = new List<Sprite>();
        public Sprite sprite_index;
        /// <summary>
        /// Countdown timers counted in updates; Update lowers each positive value by one, so they
        /// rest at 0.
        /// </summary>
        public int[] alarm = new int[10];

        /// <summary>
        /// Texture indices follow Game1's load order: 0–3 are the player's right, up, left and down
        /// strips, and 4–7 are the enemy's. Any other type gets no sprites and a null sprite_index,
        /// which Update and Draw both dereference.
        /// </summary>
        public Object(int aid, int atype, Vector2 aposition, List<Texture2D> textures)
        {
            position = aposition;
            type = atype;
            id = aid;
            switch (type)
            {
                case 0: //player 
                    sprites.Add(new Sprite(textures[0],3)); // right
                    sprites.Add(new Sprite(textures[1],3)); // up
                    sprites.Add(new Sprite(textures[2],3)); // left
                    sprites.Add(new Sprite(textures[3],3)); // down
                    sprite_index = sprites[0];
                    break;
                case 1: // enemy 1
                    sprites.Add(new Sprite(textures[4], 3)); // right
                    sprites.Add(new Sprite(textures[5], 3)); // up
                    sprites.Add(new Sprite(textures[6], 3)); // left
                    sprites.Add(new Sprite(textures[7], 3)); // down
                    // Next(3) returns 0 to 2, so an enemy starts facing right, up or left.
                    sprite_index = sprites[random.Next(3)];
                    break;
            }
        }

        public void Update()
        {
            #region(All_object_AI)

            for (int i = 0; i < alarm.Length; i++) // step through alarms
            {
                if (alarm[i] > 0) alarm[i]--; 
            }
            #endregion

	        switch (type)
	        {
	            case 0: //player
	                // Direction is compared exactly with 0, 90, 180 and 270, the values Game1
	                // sets; any other value leaves the player in place.
	                if (speed > 0) // if player was moved
	                {
	                    if (direction == 0) // it was right
	                    {
	                        sprite_index = sprites[0];
	                        position.X += speed;
	                    }
	                    if (direction == 90) // up
	                    {
	                        sprite_index = sprites[1];
	                        position.Y -= speed;
	                    }
	                    if (direction == 180) // left
	                    {
	                        sprite_index = sprites[2];
	                        position.X -= speed;
	                    }
	                    if (direction == 270) // down
	                    {
	                        sprite_index = sprites[3];
	                        position.Y += speed;
	                    }
	                }
	                break;
	            case 1:
	                // When the timer runs out, a random direction is picked and held for 0, 60 or
	                // 120 updates; a 0 means another pick on the next update.
	                if (alarm[0] == 0)
	                {
	                    switch (random.Next(4))
	                    {
	                        case 0:
	                            alarm[0] = (random.Next(3)*60);
	                            sprite_index = sprites[0];
	                            sprite_index.image_index = 0.1;
	                            break;
	                        case 1:
	                            alarm[0] = (random.Next(3)*60);
	                            sprite_index = sprites[1];
	                            sprite_index.image_index = 0.1;
	                            break;
	                        case 2:
	                            alarm[0] = (random.Next(3)*60);
	                            sprite_index = sprites[2];
	                            sprite_index.image_index = 0.1;
	                            break;
	                        case 3:
	                            alarm[0] = (random.Next(3)*60);
	                            sprite_index = sprites[3];
	                            sprite_index.image_index = 0.1;
	                            break;
	                        case 4:
	                            alarm[0] = (random.Next(3)*60);
	                            sprite_index.image_index = 0;
	                            break;
	                    }
	                }
	                // Enemies move one pixel per update and stay within 0 to 980 on each axis. At
	                // an edge the else branch clears the timer, so an enemy at X 980 facing right
	                // picks a new direction on its next update.
	                if (sprite_index.image_speed > 0)
	                {
	                    if (sprite_index == sprites[0] && position.X < 980)
	                    {
	                        position.X += 1;
	                    } // right
	                    else if (sprite_index == sprites[1] && position.Y > 0)
	                    {
	                        position.Y -= 1;
	                    } // up
	                    else if (sprite_index == sprites[2] && position.X > 0)
	                    {
	                        position.X -= 1;
	                    } // left
	                    else if (sprite_index == sprites[3] && position.Y < 980)
	                    {
	                        position.Y += 1;
	                    } // down
	                    else
	                    {
	                        alarm[0] = 0;
	                    }
	                }
	                break;
	        }
            // Advances the animation of whichever sprite is current after the direction changes
            // above.
            sprite_index.Update();
        }
    }
}

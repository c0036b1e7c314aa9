using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace game
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {		
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        KeyboardState oldState;
        Vector2 mousepos;
        Texture2D mousesprite, background;
        SpriteFont font;
        List<Texture2D> textures = new List<Texture2D>();
        List<Room> rooms = new List<Room>();
        int player_id;
        Object player;
        Camera camera;
        int room;

        // Methods
		
        static int RandomNumber(int max)
        {
            Random generator = new Random();
            return generator.Next(max);
        }

        void AddSprite(string textura)
        {
            textures.Add(Content.Load<Texture2D>(textura));
        }


        /// <summary>
        /// Adds four textures in right, up, left, down order; Object reads them by index, so load
        /// order fixes which texture each object type gets.
        /// </summary>
        void AddSpriteAll(string textura)
        {
			textures.Add(Content.Load<Texture2D>(textura + "_right"));
			textures.Add(Content.Load<Texture2D>(textura + "_up"));
			textures.Add(Content.Load<Texture2D>(textura + "_left"));
			textures.Add(Content.Load<Texture2D>(textura + "_down"));
        }

        /// <summary>
        /// The id equals the list position, so removing objects would make later ids no longer
        /// match indexes.
        /// </summary>
        void InstanceCreate(int type, Vector2 position)
        {
            int id = rooms[room].objects.Count;
            rooms[room].objects.Add(new Object(id, type, position, textures));
        }

        bool showDebug;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // base.Initialize() calls LoadContent, so the textures that the Object constructor
            // takes by index from the shared list are loaded before any object is created.
            base.Initialize();
            Window.Title = "Alpha RPG";
            graphics.PreferredBackBufferWidth = 640;
            graphics.PreferredBackBufferHeight = 480;
            graphics.ApplyChanges();

            rooms.Add(new Room());
            rooms[0].name = "Room1";
            rooms[0].width = 1000;
            rooms[0].height = 1000;
            InstanceCreate(0, new Vector2(50, 50));
            Random generator = new Random();
            // 10000 enemies at random positions in the 1000x1000 room; all update every frame,
            // only visible ones are drawn.
            for (int i = 0; i < 10000; i++)
            {
                InstanceCreate(1, new Vector2(generator.Next(1000), generator.Next(1000)));
            }
            // The player must be the first object created so it sits at index 0.
            player = rooms[room].objects[0];
            camera = new Camera(player, rooms[room], graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight);
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {

            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            mousesprite = Content.Load<Texture2D>("mouse");
            background = Content.Load<Texture2D>("grass");
            // Player textures occupy indexes 0 to 3 and enemy textures 4 to 7; reordering these
            // calls swaps the sprites.
            AddSpriteAll("player/player");
            AddSpriteAll("enemy1/enemy1");
            font = Content.Load<SpriteFont>("fonts/f_def");

        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // The camera moves on last frame's player position, before the objects update.
            camera.Update();
            for (int i = 0; i < rooms[room].objects.Count; i++)
            {
                rooms[room].objects[i].Update();
            }

            KeyboardState state = Keyboard.GetState();
            MouseState mousestate = Mouse.GetState();
            mousepos = new Vector2(mousestate.X, mousestate.Y);

            // The first key in this chain wins, so S takes precedence over W, D and A when several
            // are held.
            if (state.IsKeyDown(Keys.S))
            {
                player.direction = 270;
                player.speed = player.max_speed;
                player.sprite_index.image_speed = 0.1;
            }
            else if (state.IsKeyDown(Keys.W))
            {
                player.direction = 90;
                player.speed = player.max_speed;
                player.sprite_index.image_speed = 0.1;
            }
            else if (state.IsKeyDown(Keys.D))
            {
                player.direction = 0;
                player.speed = player.max_speed;
                player.sprite_index.image_speed = 0.1;
            }
            else if (state.IsKeyDown(Keys.A))
            {
                player.direction = 180;
                player.speed = player.max_speed;
                player.sprite_index.image_speed = 0.1;
            }
            else
            {
                player.speed = 0;
                player.sprite_index.image_speed = 0;
                // Idle shows frame 1 of the current strip.
                player.sprite_index.image_index = 1;
            }
            // Comparing with oldState toggles once per press rather than every frame the key is
            // held.
            if (oldState.IsKeyUp(Keys.F3) && state.IsKeyDown(Keys.F3))
            {
                showDebug = !showDebug;
            }
            oldState = state;
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed) Exit();
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            // Frame rate from the last step's duration, so 1/0.0166 rounds to 60.
            double fps = Math.Round(1 / gameTime.ElapsedGameTime.TotalSeconds);
            spriteBatch.Begin();

            // Integer tile count: a room not evenly divisible leaves the remainder undrawn.
            for (int j = 0; j < rooms[room].width/background.Width; j++)
            {
                for (int k = 0; k < rooms[room].height / background.Height; k++)
                {
                    spriteBatch.Draw(background, new Vector2(j*background.Width, k*background.Height)-camera.view, Color.White);
                }
            }
            // Drawn from last index to first, so the player at index 0 is drawn on top.
            for (int i = rooms[room].objects.Count-1; i >= 0; i--)
            {
                Object obj = rooms[room].objects[i];
			    // Camera Culling:
                if (showDebug
                    && (obj.position.X > camera.view.X
                    && obj.position.Y > camera.view.Y
                    && obj.position.X < camera.view.X + camera.view_width
                    && obj.position.Y < camera.view.Y + camera.view_height))
                {
                    spriteBatch.DrawString(font, i + ", " + obj.id, obj.position+new Vector2(15,0) - camera.view, Color.White);
                    obj.sprite_index.Draw(spriteBatch, obj.position-camera.view);
                }
                if (obj.position.X > camera.view.X
                    && obj.position.Y > camera.view.Y
                    && obj.position.X < camera.view.X + camera.view_width
                    && obj.position.Y < camera.view.Y + camera.view_height )
                {
                    obj.sprite_index.Draw(spriteBatch, obj.position - camera.view);
                }
            }
            spriteBatch.DrawString(font,  "FPS:" + fps + Environment.NewLine + "ID: "+room+", Nazwa: "+rooms[room].name
                +Environment.NewLine + "x: "+player.position.X+", y: "+player.position.Y + Environment.NewLine
                +"Obiektow: "+rooms[room].objects.Count + Environment.NewLine
                +"image_index: "+ player.sprite_index.image_index,new Vector2(5,5), Color.Black);
            // Cursor is drawn last so it stays above everything else.
            spriteBatch.Draw(mousesprite, mousepos, Color.White);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }

}

/*
 * Runs a one-round rock-paper-scissors game on the first gamepad against a randomly chosen
 * computer hand. LoadContent loads every image once. Each frame, Update reads the pad, and on X, Y
 * or B it sets the player's hand, gets a computer hand from showHand and asks judge for the result
 * image. Draw renders whatever textures the fields hold at that moment. The handPlayed flag is the
 * only round state; judge tells hands apart by object identity, so every hand texture must come
 * from the same ContentManager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace xgame04
{
    public class Game1 : Game
    {
        private GraphicsDeviceManager graphics;

        SpriteBatch spriteBatch;
        private Texture2D messageTexture;
        private Texture2D computerTexture;
        private Texture2D playerTexture;
        private Texture2D xbuttonTexture;
        private Texture2D ybuttonTexture;
        private Texture2D bbuttonTexture;
        private Texture2D computerHandTexture;
        private Texture2D playerHandTexture;

        private Texture2D stoneTexture;
        private Texture2D scissorsTexture;
        private Texture2D paperTexture;
        
        /// <summary>
        /// Set from the moment a hand is played until A is pressed. While it is true, X, Y and B
        /// are ignored, so holding a button does not replay the round every frame.
        /// </summary>
        bool handPlayed = false;

        public Game1()
        {
            this.graphics = new GraphicsDeviceManager(this);
            this.Content.RootDirectory = "Content";
            // The preferred size is set in the constructor so it applies when the graphics device
            // is created, and the fixed coordinates in Draw assume this 1280 by 720 area.
            this.graphics.PreferredBackBufferWidth = 1280;
            this.graphics.PreferredBackBufferHeight = 720;
        }

        protected override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);

            // テクスチャーの作成.
            this.messageTexture = this.Content.Load<Texture2D>("message1");
            this.computerTexture = this.Content.Load<Texture2D>("computer");
            this.playerTexture = this.Content.Load<Texture2D>("player");
            // Both hands start as the stone image, which is the same instance as stoneTexture
            // because ContentManager caches each asset by its name.
            this.computerHandTexture = this.Content.Load<Texture2D>("stone");
            this.playerHandTexture = this.Content.Load<Texture2D>("stone");
            this.xbuttonTexture = this.Content.Load<Texture2D>("xbutton");
            this.ybuttonTexture = this.Content.Load<Texture2D>("ybutton");
            this.bbuttonTexture = this.Content.Load<Texture2D>("bbutton");
            // These three fields are the reference values that judge compares against, and
            // showHand returns them directly.
            this.stoneTexture = this.Content.Load<Texture2D>("stone");
            this.scissorsTexture = this.Content.Load<Texture2D>("scissors");
            this.paperTexture = this.Content.Load<Texture2D>("paper");

        }

        protected override void UnloadContent()
        {
        }
        
        protected override void Update(GameTime gameTime)
        {
            GamePadState pad = GamePad.GetState(0);
            
            // Back takes priority, so no hand is processed in a frame where it is pressed.
            if (pad.Buttons.Back == ButtonState.Pressed)
            {
                this.Exit();
            }
            else
            {
                // X
                pad = GamePad.GetState(0);
                if (pad.Buttons.X == ButtonState.Pressed && !handPlayed)
                {
                    handPlayed = true;
                    this.computerHandTexture = this.showHand();
                    // Loading "stone" again returns the cached instance already held in
                    // stoneTexture, which is what lets judge match it by reference.
                    this.playerHandTexture = this.Content.Load<Texture2D>("stone");
                    this.messageTexture = this.judge(this.playerHandTexture, this.computerHandTexture);
                }
                else
                {
                    // Y
                    pad = GamePad.GetState(0);
                    if (pad.Buttons.Y == ButtonState.Pressed && !handPlayed)
                    {
                        handPlayed = true;
                        this.computerHandTexture = this.showHand();
                        this.playerHandTexture = this.Content.Load<Texture2D>("scissors");
                        this.messageTexture = this.judge(this.playerHandTexture, this.computerHandTexture);
                    }
                    else
                    {
                        // B
                        pad = GamePad.GetState(0);
                        if (pad.Buttons.B == ButtonState.Pressed && !handPlayed)
                        {
                            handPlayed = true;
                            this.computerHandTexture = this.showHand();
                            this.playerHandTexture = this.Content.Load<Texture2D>("paper");
                            this.messageTexture = this.judge(this.playerHandTexture, this.computerHandTexture);
                        }
                        else
                        {
                            // A
                            pad = GamePad.GetState(0);
                            // A only acts once a hand has been shown. It clears the flag and
                            // restores the starting images from LoadContent, so the next X, Y or B
                            // starts a fresh round.
                            if (pad.Buttons.A == ButtonState.Pressed && handPlayed)
                            {
                                handPlayed = false;
                                this.computerHandTexture = this.Content.Load<Texture2D>("stone");
                                this.playerHandTexture = this.Content.Load<Texture2D>("stone");
                                this.messageTexture = this.Content.Load<Texture2D>("message1");

                            }
                        }
                    }
                }
            }
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.GraphicsDevice.Clear(Color.CornflowerBlue);

            this.spriteBatch.Begin();

            // The result message sits at the top. The computer label and hand form the left column
            // at x 240, the player label and hand sit at x 640, and the three button hints run
            // along y 470.
            this.spriteBatch.Draw(this.messageTexture, new Vector2(240, 30), Color.White);
            this.spriteBatch.Draw(this.computerTexture, new Vector2(240, 210), Color.White);
            this.spriteBatch.Draw(this.playerTexture, new Vector2(640, 210), Color.White);
            this.spriteBatch.Draw(this.computerHandTexture, new Vector2(240, 260), Color.White);
            this.spriteBatch.Draw(this.playerHandTexture, new Vector2(640, 260), Color.White);

            this.spriteBatch.Draw(this.xbuttonTexture, new Vector2(240, 470), Color.White);
            this.spriteBatch.Draw(this.ybuttonTexture, new Vector2(510, 470), Color.White);
            this.spriteBatch.Draw(this.bbuttonTexture, new Vector2(770, 470), Color.White);

            this.spriteBatch.End();

            base.Draw(gameTime);
        }

        private Texture2D showHand()
        {
            // Next(3) yields 0, 1 or 2, and each value maps to exactly one hand; for example, 1
            // returns scissorsTexture.
            int num = new Random().Next(3);
            if (num == 0)
            {
                return this.stoneTexture;
            }
            else if (num == 1)
            {
                return this.scissorsTexture;
            }
            else
            {
                return this.paperTexture;
            }

        }

        private Texture2D judge(Texture2D playerHandTexture, Texture2D computerHandTexture)
        {
            
            // Textures are compared as object references, not by pixels. Equal references mean
            // both sides chose the same hand, which returns message4.
            if (playerHandTexture == computerHandTexture)
            {
                return this.Content.Load<Texture2D>("message4");
            }
            else if (playerHandTexture == this.stoneTexture && computerHandTexture == this.scissorsTexture ||
                     playerHandTexture == this.scissorsTexture && computerHandTexture == this.paperTexture ||
                     playerHandTexture == this.paperTexture && computerHandTexture == this.stoneTexture)
            {
                // Reached when the player's hand beats the computer's: stone over scissors,
                // scissors over paper, or paper over stone, for example player paper against
                // computer stone.
                return this.Content.Load<Texture2D>("message2");
            }
            else
            {
                // Any other unequal pair is a computer win, for example player stone against
                // computer paper.
                return this.Content.Load<Texture2D>("message3");
            }
        }
    }
}

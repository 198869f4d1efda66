using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace xgame04.Tests
{
    /// <summary>
    /// The one Game1 of the test run (MonoGame runs one Game per process), constructed and run on
    /// its own thread as Program.Main does.
    /// </summary>
    public class GameFixture
    {
        public Game1 Game;
        public readonly Thread Thread;

        public GameFixture()
        {
            this.Thread = new Thread(() =>
            {
                using (Game1 game = new Game1())
                {
                    this.Game = game;
                    game.Run();
                }
            }) { IsBackground = true };
            this.Thread.Start();
            SpinWait.SpinUntil(() => this.Game != null && this.Field("paperTexture") != null, 30000);
        }

        public Texture2D Field(string name)
        {
            return (Texture2D)typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Game);
        }

        public Texture2D Asset(string name)
        {
            return this.Game.Content.Load<Texture2D>(name);
        }
    }

    public class GameTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public GameTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void StartLoadsBoard()
        {
            Assert.Same(this.game.Asset("message1"), this.game.Field("messageTexture"));
            Assert.Same(this.game.Asset("stone"), this.game.Field("playerHandTexture"));
            Assert.Same(this.game.Asset("stone"), this.game.Field("computerHandTexture"));
            PresentationParameters screen = this.game.Game.GraphicsDevice.PresentationParameters;
            Assert.Equal((1280, 720), (screen.BackBufferWidth, screen.BackBufferHeight));
        }
    }
}

/*
 * Drives the single running Game1 through the virtual pad and checks its private texture fields,
 * read by reflection, against assets from its own ContentManager; Assert.Same works because that
 * manager caches each loaded asset and hands back the same instance. GameFixture starts the game
 * on a background thread, and every test in the class shares that fixture. Game state carries from
 * one test to the next, so each test presses a to reset after playing. WrittenOrder keeps
 * BackEndsRun, which stops the game thread, after all the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using VirtualGamePad;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace xgame04.Tests
{
    /// <summary>
    /// The one Game1 of the test run (MonoGame runs one Game per process), constructed and run on
    /// its own thread as Program.Main does, with the virtual pad attached.
    /// </summary>
    public class GameFixture
    {
        public Game1 Game;
        public VirtualPad Pad;
        public readonly Thread Thread;

        public GameFixture()
        {
            this.Thread = new Thread(() =>
            {
                using (Game1 game = new Game1())
                {
                    // Pad is set before Game, so once the constructor's wait sees Game, Pad is set
                    // too. It is created after Game1's constructor because SDL starts there.
                    this.Pad = new VirtualPad();
                    this.Game = game;
                    game.Run();
                }
            }) { IsBackground = true };
            this.Thread.Start();
            // The && keeps Field from reading a null Game. The wait gives up silently after 30
            // seconds, since the bool it returns is ignored.
            SpinWait.SpinUntil(() => this.Game != null && this.Field("paperTexture") != null, 30000);
        }

        public Texture2D Field(string name)
        {
            // Looks up a non-public instance field by name and casts its current value, which may
            // be null before loading.
            return (Texture2D)typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Game);
        }

        public Texture2D Asset(string name)
        {
            return this.Game.Content.Load<Texture2D>(name);
        }
    }

    /// <summary>Runs the tests in the order they are written, so that Back, which ends the game, goes last.</summary>
    public class WrittenOrder : ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            // Method metadata tokens follow the order the methods are written in the class, so
            // sorting by them gives source order.
            return testCases.OrderBy(c => ((IReflectionMethodInfo)c.TestMethod.Method).MethodInfo.MetadataToken);
        }
    }

    [TestCaseOrderer("xgame04.Tests.WrittenOrder", "xgame04.Tests")]
    public class GameTests : IClassFixture<GameFixture>
    {
        /// <summary>Each hand beats the next one, and the last beats the first.</summary>
        private static readonly string[] Hands = { "stone", "scissors", "paper" };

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

        [Fact]
        public void HandButtonsPlayAndJudge()
        {
            for (int round = 0; round < 3; round++)
            {
                foreach ((string button, int hand) in new[] { ("x", 0), ("y", 1), ("b", 2) })
                {
                    this.game.Pad.Press(button);
                    Assert.Same(this.game.Asset(Hands[hand]), this.game.Field("playerHandTexture"));
                    // Matches the computer's texture against each loaded hand asset to get its
                    // index into Hands, or -1 if none matches.
                    int computer = Array.FindIndex(Hands, h => this.game.Asset(h) == this.game.Field("computerHandTexture"));
                    Assert.NotEqual(-1, computer);
                    // For example, with hand 0 (stone), computer 1 (scissors) equals (0+1)%3 and
                    // gives message2, computer 2 gives message3, and computer 0 gives message4.
                    string message = computer == hand ? "message4" : computer == (hand + 1) % 3 ? "message2" : "message3";
                    Assert.Same(this.game.Asset(message), this.game.Field("messageTexture"));
                    // Pressing a resets the board so the next button starts a fresh round.
                    this.game.Pad.Press("a");
                }
            }
        }

        [Fact]
        public void HandAfterHandChangesNothing()
        {
            this.game.Pad.Press("x");
            Texture2D message = this.game.Field("messageTexture");
            Texture2D computer = this.game.Field("computerHandTexture");
            this.game.Pad.Press("y");
            this.game.Pad.Press("b");
            // The y and b presses made after x must not replace the player's stone or rejudge the
            // round.
            Assert.Same(this.game.Asset("stone"), this.game.Field("playerHandTexture"));
            Assert.Same(computer, this.game.Field("computerHandTexture"));
            Assert.Same(message, this.game.Field("messageTexture"));
            this.game.Pad.Press("a");
        }

        [Fact]
        public void AStartsNewRound()
        {
            this.game.Pad.Press("b");
            this.game.Pad.Press("a");
            Assert.Same(this.game.Asset("message1"), this.game.Field("messageTexture"));
            Assert.Same(this.game.Asset("stone"), this.game.Field("playerHandTexture"));
            Assert.Same(this.game.Asset("stone"), this.game.Field("computerHandTexture"));
        }

        [Fact]
        public void BackEndsRun()
        {
            this.game.Pad.Press("back");
            // The join succeeds only if game.Run returns within 10 seconds and the thread then
            // leaves its using block.
            Assert.True(this.game.Thread.Join(10000));
        }
    }
}

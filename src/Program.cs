namespace xgame04
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // The using block disposes the game, and with it its ContentManager and graphics
            // device, once Run returns after Exit.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}

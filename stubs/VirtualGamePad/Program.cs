// Stand-in for a gamepad: starts the game as its Program.Main does and, for each line of standard
// input, presses the button it names on a virtual pad.
using System;
using System.Threading;
using xgame04;

namespace VirtualGamePad
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                VirtualPad pad = new VirtualPad();
                new Thread(() =>
                {
                    string line;
                    while ((line = Console.ReadLine()) != null)
                    {
                        if (!pad.Press(line.Trim()))
                        {
                            Console.WriteLine("buttons: " + string.Join(", ", VirtualPad.Buttons));
                        }
                    }
                }) { IsBackground = true }.Start();
                game.Run();
            }
        }
    }
}

// Stand-in for a gamepad: an SDL virtual game controller that MonoGame sees as GamePad 0.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework.Input;

namespace VirtualGamePad
{
    public class VirtualPad
    {
        /// <summary>The names it takes, in the order of SDL_GameControllerButton.</summary>
        public static readonly string[] Buttons = { "a", "b", "x", "y", "back" };

        private readonly IntPtr joystick;

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport("libSDL2-2.0.so.0")]
        private static extern IntPtr SDL_JoystickOpen(int index);
        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        /// <summary>Attaches the pad. Call it after the game is constructed: MonoGame starts SDL there.</summary>
        public VirtualPad()
        {
            this.joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
        }

        /// <summary>
        /// Holds the named button long enough for the running game's Update to see it, then lets it go.
        /// Returns false, pressing nothing, for a name it does not take.
        /// </summary>
        public bool Press(string name)
        {
            int button = Array.IndexOf(Buttons, name);
            if (button < 0)
            {
                return false;
            }
            // The game adds the pad once its run loop is going.
            SpinWait.SpinUntil(() => GamePad.GetState(0).IsConnected, 10000);
            SDL_JoystickSetVirtualButton(this.joystick, button, 1);
            Thread.Sleep(200);
            SDL_JoystickSetVirtualButton(this.joystick, button, 0);
            Thread.Sleep(100);
            return true;
        }
    }
}

using System;
using System.Windows.Hosting;
using System.Windows.Input;
using TileGame;
using TileGame.Controllers;
using TileGame.Models;

namespace Tests
{
    /// <summary>
    /// Starts the program in the stand-in plug-in, as a user does, and steps the hero with fixed milliseconds.
    /// </summary>
    internal static class GameRun
    {
        /// <summary>
        /// A new App and Page; the start button builds level 1. The controller is one for the whole process, so
        /// what an earlier test's level left in it is cleared first, as DoRestore clears it.
        /// </summary>
        public static Page Start()
        {
            GameController.Instance.Characters.Clear();
            GameController.Instance.ExitLadder.Clear();
            GameController.Instance.Chests = 0;
            App app = (App)Host.Start(() => new App());
            Host.Execute("click cnvStart");
            Host.Execute("wait 50");
            return (Page)app.RootVisual;
        }

        public static HeroClass Hero
        {
            get { return GameController.Instance.Hero; }
        }

        /// <summary>
        /// Holds the key while the hero moves for at most the given number of steps (20 ms each unless given), as the
        /// game loop moves him, until the condition holds (the first key also starts play).
        /// </summary>
        public static void Hold(Key key, int steps, Func<bool> until = null, int milliseconds = 20)
        {
            Host.KeyDown(key);
            for (int i = 0; i < steps && (until == null || !until()); i++)
            {
                Hero.Move(milliseconds);
                Hero.DoCollisions();
            }
            Host.KeyUp(key);
        }

        /// <summary>
        /// Moves the hero with no key held, so that a fall runs its course.
        /// </summary>
        public static void Settle(int steps)
        {
            for (int i = 0; i < steps; i++)
            {
                Hero.Move(20);
            }
        }
    }
}

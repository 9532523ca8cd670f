// Stand-in for the console's gamer services, which MonoGame does not have: the signed-in profile,
// the Guide's message box and keyboard (shown on the console, answered on standard input), and the
// purchase service. One local profile, named after the user's login, is signed in on pad One; the
// game runs as a trial, since nothing can be bought here.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { None, Error, Warning, Alert }

    public enum NotificationPosition { TopLeft, TopCenter, TopRight, CenterLeft, Center, CenterRight, BottomLeft, BottomCenter, BottomRight }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; } = true;
    }

    public class SignedInGamer
    {
        public string Gamertag { get; internal set; } = Environment.UserName;
        public bool IsGuest { get; internal set; }
        public bool IsSignedInToLive { get; internal set; } = true;
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        private readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
            internal set { gamers[(int)index] = value; }
        }
    }

    public static class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection { [PlayerIndex.One] = new SignedInGamer() };
    }

    public static class Guide
    {
        private static IAsyncResult shown;

        /// <summary>
        /// The licence: true until bought, and nothing here buys. Only a test sets it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static NotificationPosition NotificationPosition { get; set; }

        /// <summary>
        /// True while a message box or the keyboard waits for its answer.
        /// </summary>
        public static bool IsVisible
        {
            get { return shown != null && !shown.IsCompleted; }
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (Gamer.SignedInGamers[PlayerIndex.One] == null) Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer();
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("MARKETPLACE: nothing can be bought on this machine; the game stays a trial.");
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            List<string> choices = new List<string>(buttons);
            Console.WriteLine("[" + title + "] " + text);
            for (int ix = 0; ix < choices.Count; ix++) Console.WriteLine("  " + (ix + 1) + ". " + choices[ix]);
            shown = Task.Factory.StartNew(() =>
            {
                int choice;
                if (int.TryParse(Console.In.ReadLine(), out choice) && choice >= 1 && choice <= choices.Count) return (int?)(choice - 1);
                return null;
            }, TaskCreationOptions.LongRunning);
            return shown;
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((Task<int?>)result).Result;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            Console.WriteLine("[" + title + "] " + description + " (empty line: " + defaultText + ")");
            shown = Task.Factory.StartNew(() =>
            {
                string line = Console.In.ReadLine();
                return line == "" ? defaultText : line;
            }, TaskCreationOptions.LongRunning);
            return shown;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((Task<string>)result).Result;
        }
    }
}

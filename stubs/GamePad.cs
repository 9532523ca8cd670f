// Stand-in for the console's controller, which MonoGame does not see on this machine. Pad One is
// read from the keyboard: arrow keys = D-pad and left stick, A/B/X/Y = those buttons,
// Enter = Start, Escape = Back. Pads Two to Four are not connected.
namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        /// <summary>
        /// Keys that tests hold down in place of the keyboard; null reads the real keyboard.
        /// </summary>
        internal static Keys[] Pressed;

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if (playerIndex != PlayerIndex.One) return new GamePadState();

            KeyboardState keys = Pressed == null ? Keyboard.GetState() : new KeyboardState(Pressed);
            Vector2 stick = Vector2.Zero;
            if (keys.IsKeyDown(Keys.Left)) stick.X--;
            if (keys.IsKeyDown(Keys.Right)) stick.X++;
            if (keys.IsKeyDown(Keys.Up)) stick.Y++;
            if (keys.IsKeyDown(Keys.Down)) stick.Y--;

            Buttons buttons = 0;
            Keys[] from = { Keys.A, Keys.B, Keys.X, Keys.Y, Keys.Enter, Keys.Escape };
            Buttons[] to = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Start, Buttons.Back };
            for (int ix = 0; ix < from.Length; ix++)
                if (keys.IsKeyDown(from[ix])) buttons |= to[ix];

            return new GamePadState(
                new GamePadThumbSticks(stick, Vector2.Zero),
                new GamePadTriggers(0, 0),
                new GamePadButtons(buttons),
                new GamePadDPad(Button(keys, Keys.Up), Button(keys, Keys.Down), Button(keys, Keys.Left), Button(keys, Keys.Right)));
        }

        private static ButtonState Button(KeyboardState keys, Keys key)
        {
            return keys.IsKeyDown(key) ? ButtonState.Pressed : ButtonState.Released;
        }
    }
}

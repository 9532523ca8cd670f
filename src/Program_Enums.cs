namespace ObteVan {
        //setup options
        public enum type_type { None, Video, Picture }
        /// <summary>
        /// The game's screens, with Load as the first member and so the default value of a state
        /// field.
        /// </summary>
        enum state { Load, Title, Play, SDG, Splash, Highscores, Advisory };
        public enum difficulty { Easy, Medium, Hard }

        //load game
#if !(WINDOWS || XBOX)
        static class Program {
                /// <summary>
                /// The main entry point for the application.
                /// </summary>
                static void Main(string[] args) {
                        // The using block disposes the game and its content once Run returns after
                        // the window closes.
                        using (Game1 Game = new Game1())
                                Game.Run();
                }
        }
#endif
}

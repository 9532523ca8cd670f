/*
 * Holds the ten-entry highscore table with the display text and name scale for each row, plus the
 * flags and keyboard result that name entry polls across frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
namespace ObteVan
{
    public class highscore
    {
        public bool Active;                                     //icon state
        public score[] Score = new score[10];
        public bool First_Entry;
        public bool Entered;
        public bool New;
        /// <summary>
        /// Non-null while the name keyboard is open.
        /// </summary>
        public IAsyncResult Keyboard_Result;

        public string[] Display = new string[10];
        /// <summary>
        /// Name scale for each row, set by Highscores_Init.
        /// </summary>
        public float[] Scale = new float[10];
        public int Counter;
        public int Counter_Max = 30;
        public bool Fast;

        public highscore(bool fast)
        {
            Fast = fast;
        }
    }
}

/*
 * Defines a highscore entry and a helper that returns random integers.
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
    public class score
    {
        /// <summary>
        /// Dotted placeholder until a name is entered.
        /// </summary>
        public string Name = "........";
        public int Score;
        public difficulty Difficulty;
    }

    static public class MyMath
    {
        /// <summary>
        /// Returns an integer from pMinimum to pMaximum inclusive, because Next excludes its upper
        /// bound: (0, 1) gives 0 or 1.
        /// </summary>
        public static int GetRandomInteger(int pMinimum, int pMaximum)
        {
            Random Randomizer = new Random(Guid.NewGuid().GetHashCode());
            return (Randomizer.Next(pMinimum, pMaximum + 1));
        }
    }
}

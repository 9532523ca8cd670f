/*
 * Holds one board square: whether it is a video or a picture, its number, its state flags and the
 * counters for its mark and shake animations.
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
    public class tile
    {
        public bool Crossed;
        public bool Selected;
        public bool Right;
        public bool Timed_Out;

        public type_type Type;
        public int Num;

        public float Counter;
        /// <summary>
        /// Frames the mark takes to shrink onto the tile.
        /// </summary>
        public float Counter_Max = 60;
        public float Fade;
        /// <summary>
        /// Frames of shake that follow.
        /// </summary>
        public float Fade_Max = 60;

        public Vector2 Shake;

    }
}

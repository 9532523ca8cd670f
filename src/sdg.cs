/*
 * Holds the cover carousel's state for SDG_Nav and SDG_Draw.
 */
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
    public class sdg
    {
        public int Image;
        public int Speed_Dpad = 4;
        public int Speed_LS = 2;
        /// <summary>
        /// Both the distance of one move in pixels and the spacing of covers in the row; it must
        /// stay a multiple of Speed_Dpad and Speed_LS.
        /// </summary>
        public int Duration_Max = 20;
        public int Move_Speed;
        public int Move_Amount;
        public int Duration;
        public int Move_Duration;
        public int Width;
        public float Scale;
        public bool Is_Zoomed;
        /// <summary>
        /// Counts up to Zoom_Timer_Max while zoomed and back down to 0 when not.
        /// </summary>
        public float Zoom_Timer;
        public float Zoom_Timer_Max = 20;
    }
}

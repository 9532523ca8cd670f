using Microsoft.Xna.Framework;

namespace ObteVan {
        internal class select {
                public int Video;                                               //selected equivalent
                /// <summary>
                /// Scroll held as a percentage; Old_Grid keeps the previous value to compare
                /// against.
                /// </summary>
                public Vector2 Grid;                                            //percentage of scroll
                public Vector2 Old_Grid;                                        //old percentage of scroll
                /// <summary>
                /// Pointer and frame start at the same point, so the frame begins drawn around the
                /// finger.
                /// </summary>
                public Vector2 Pointer_Position = new Vector2(607, 154);        //finger X and Y
                public Vector2 Frame_Position = new Vector2(607, 154);          //finger frame X and Y
        }
}

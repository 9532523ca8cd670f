using System;
using System.Linq;

namespace ObteVan {
        internal class highscore {
                public bool Active;                                     //icon state
                public bool New;                                        //is it nesscecary to enter a new high score?
                public bool Entered;                                    //has the high score been entered?
                /// <summary>
                /// Display and Scale run parallel to Score, one entry per table row.
                /// </summary>
                public string[] Display = new string[10];               //score to display
                public float[] Scale = new float[10];                   //name font scale
                /// <summary>
                /// Ten slots for the table; the array starts with every entry null until scores are
                /// filled in.
                /// </summary>
                public score[] Score = new score[10];                   //score data
                /// <summary>
                /// Handle from the asynchronous on-screen keyboard call used to type a name.
                /// </summary>
                public IAsyncResult Keyboard_Result;                    //opening keyboard from the xbox
                public highscore(bool active) {
                        //constructor
                        Active = active;
                }
        }
}

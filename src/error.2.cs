using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using System;
using System.Collections.Generic;

namespace ObteVan {
        //error events
        internal class error {
                public PlayerIndex Player;                                      //person currently using the game
                public bool Requested;                                          //error message requested
                public string Title;                                            //error title
                public string Text;                                             //error text
                public bool Show;                                               //animate error
                /// <summary>
                /// When set, loading is stopped after the message is shown.
                /// </summary>
                public bool No_Load;                                            //prevent loading after error
                /// <summary>
                /// Labels for the message box buttons; the guide's message box accepts up to three.
                /// </summary>
                public List<string> Buttons;                                    //error buttons
                public MessageBoxIcon Alert;                                    //alert level
                /// <summary>
                /// Handle from the asynchronous message box call; it stays null until a message box
                /// has been opened.
                /// </summary>
                public IAsyncResult Result;                                     //display error
        }
}

/*
 * Holds one Guide message box request and its pending result; Error_Call fills it and Error_Show
 * works through it.
 */
using System;
using System.Collections.Generic;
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
    public class error
    {
        /// <summary>
        /// Pending box, polled until it completes.
        /// </summary>
        public IAsyncResult Result;
        public PlayerIndex Player;
        /// <summary>
        /// Stays true from the request until the answer has been handled.
        /// </summary>
        public bool Show;
        /// <summary>
        /// True until the box has been opened.
        /// </summary>
        public bool Requested;
        public string Title;
        public string Text;
        public List<string> Buttons;
        public MessageBoxIcon Alert;

        //Load Fail/No storage device
        public bool No_Load;
    }
}

/*
 * Holds switches that shape the whole game: Music_Is_On starts with music audible, Menu_Short
 * picks the button-face menu over the list, and Uses_Data turns on profile checks, storage and the
 * saving of highscores.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;

namespace ObteVan
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        private bool Music_Is_On = true;
        private bool Menu_Short=false;

        //data
        private bool Uses_Data = true;
    }
}

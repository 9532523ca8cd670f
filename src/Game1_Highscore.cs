/*
 * Owns the highscore table shared by name entry, the highscore screen, and save and load;
 * Init_Game creates its ten entries.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ObteVan
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        private highscore Highscore = new highscore(false);
    }
}

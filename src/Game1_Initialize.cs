/*
 * Sets up the game object. The constructor asks for a 1280x720 back buffer and adds the component
 * that the Guide and Gamer calls depend on, and Initialize loads the XACT audio project and
 * fetches the first cues before base.Initialize leads on to content loading.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace ObteVan
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
            Components.Add(new GamerServicesComponent(this));
        }

        protected override void Initialize()
        {
            MyAudioEngine = new AudioEngine("Content\\audio.xgs");
            MyWaveBank = new WaveBank(MyAudioEngine, "Content\\Wave Bank.xwb");
            MySoundBank = new SoundBank(MyAudioEngine, "Content\\Sound Bank.xsb");
            // The music toggle works through this category, so only cues in it go silent.
            Volume = MyAudioEngine.GetCategory("Music");
            Music = MySoundBank.GetCue("title");
            Disclaimer = MySoundBank.GetCue("Disclaimer");
            Jingle = MySoundBank.GetCue("Jingle");
            base.Initialize();
        }
    }
}

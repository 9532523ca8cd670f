/*
 * Loads the bulk of the content from the Load state after a short wait, then sets up the highscore
 * table and fades to the splash screen.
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
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Called from Update while State is Load; Load_Wait makes the first calls only count down,
        /// so the LOADING screen is on screen before this long, blocking load begins.
        /// </summary>
        private void Load()
        {
            if (Load_Wait > 0) Load_Wait--;
            else
            {
                image_advisory = Content.Load<Texture2D>("advisory");
                image_board = Content.Load<Texture2D>("board");
                image_highscores = Content.Load<Texture2D>("highscores");
                image_laser = Content.Load<Texture2D>("laser");
                image_lose = Content.Load<Texture2D>("lose");
                image_win = Content.Load<Texture2D>("win");

                image_continue = Content.Load<Texture2D>("continue");
                image_animal = Content.Load<Texture2D>("animal/animal");
                image_choose_video = Content.Load<Texture2D>("choose_video");
                image_match_animal = Content.Load<Texture2D>("match_animal");
                image_strike_on = Content.Load<Texture2D>("strike_on");
                image_strike_off = Content.Load<Texture2D>("strike_off");
                image_right = Content.Load<Texture2D>("right");
                image_cross = Content.Load<Texture2D>("cross");
                image_score_frame = Content.Load<Texture2D>("score_frame");
                image_video_frame = Content.Load<Texture2D>("video_frame");
                image_select_frame = Content.Load<Texture2D>("select_frame");
                image_select_pointer = Content.Load<Texture2D>("select_pointer");
                image_layout = Content.Load<Texture2D>("layout");
                image_blank = Content.Load<Texture2D>("animal/blank");
                image_title = Content.Load<Texture2D>("title");
                image_box = Content.Load<Texture2D>("box");
                image_control_a = Content.Load<Texture2D>("control_a");
                image_control_b = Content.Load<Texture2D>("control_b");
                image_control_x = Content.Load<Texture2D>("control_x");
                image_control_y = Content.Load<Texture2D>("control_y");
                image_control_back = Content.Load<Texture2D>("back");
                image_menu_pointer = Content.Load<Texture2D>("menu_pointer");

                image_sdg_bar = Content.Load<Texture2D>("SDG/sdg_bar");
                image_sdg_back = Content.Load<Texture2D>("SDG/sdg_back");
                image_sdg_arrow = Content.Load<Texture2D>("SDG/sdg_arrow");
                image_sdg_controls = Content.Load<Texture2D>("SDG/sdg_controls");
                image_sdg_coin = Content.Load<Texture2D>("SDG/sdg_coin");
                image_sdg_logo = Content.Load<Texture2D>("SDG/sdg_logo");

                // Cover assets are named cover (0) through cover (53), one for each Titles entry.
                for (int ix = 0; ix < image_covers.Length; ix++)
                    image_covers[ix] = Content.Load<Texture2D>("SDG/cover (" + ix + ")");

                //video
                for (int ix = 0; ix < image_pictures.Length; ix++)
                    image_pictures[ix] = Content.Load<Texture2D>("animal/" + (ix + 1));

                // Pictures and videos are numbered from 1 in the content but stored from index 0,
                // so picture n and video n share index n − 1, which is how a video tile finds its
                // matching picture.
                for (int ix = 0; ix < Vid.Length; ix++)
                    Vid[ix] = Content.Load<Video>("video/" + (ix + 1));

                // Init_Game runs after loading and before the fade, so the highscore entries exist
                // before any screen reads them.
                Init_Game();

                // The fade keeps Update from calling Load again, and State becomes Splash when it
                // reaches black.
                FadeTo(state.Splash);
            }
        }
    }
}

/*
 * Runs a tile-matching game as a frame-driven state machine: Update sends each frame to the
 * navigation method for the current State, and Draw sends it to the matching draw method, while
 * shared fields carry everything between frames. Moving between states goes through FadeTo and
 * FadeScreen. These darken the screen, switch State at full black, run that state's init method
 * and fade back in, and navigation is skipped until the fade has finished. In play the player
 * picks a video tile and must then pick the picture tile with the same number before a timer runs
 * out; three strikes lose the board and seven correct pictures win it. Message boxes, the name
 * keyboard and the storage selector are asynchronous Guide calls polled over several frames, and
 * highscores are kept as XML in a storage container file.
 */
using System;
using System.Collections.Generic;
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
        /// <summary>
        /// Created in the constructor, which asks it for a 1280x720 back buffer; every hard-coded
        /// screen coordinate in the drawing code assumes that size.
        /// </summary>
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Pad state of the latest poll; several methods overwrite it while scanning pads, and
        /// Update copies it into Old_Control at the end of the frame.
        /// </summary>
        GamePadState Control;
        /// <summary>
        /// Last frame's state, compared with Control so that a held button counts as one press:
        /// many actions fire only when a button reads Pressed now and read Released before.
        /// </summary>
        GamePadState Old_Control;

        /// <summary>
        /// Loads just the two fonts and the image behind the LOADING screen; Load fetches the rest
        /// later, once the first frames have been drawn.
        /// </summary>
        protected override void  LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Font = Content.Load<SpriteFont>("Font");
            Font2 = Content.Load<SpriteFont>("Font2");
            image_upsell = Content.Load<Texture2D>("upsell");
        }
        protected override void UnloadContent()
        {
        }
        /// <summary>
        /// Per frame: handles a pending message box, then either the save countdown or the current
        /// state's navigation, spins the coin, pauses play while the Guide is open, stores the pad
        /// state for edge detection and advances the audio engine.
        /// </summary>
        protected override void  Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Error_Show both opens the box and polls for its answer, so it runs on every frame
            // while Error.Show is set; the navigation below stays frozen until the answer is
            // handled.
            if (Error.Show) Error_Show();

            // While a message box is pending or the Guide is visible, neither the save countdown
            // nor navigation advances.
            if (!Error.Show && !Guide.IsVisible)
            {
                // A save request is a frame countdown. SaveGameRequested = 30 shows SAVING on the
                // frames that count 30 down to 2, SaveData runs on the frame that reads 1, and the
                // decrement then leaves 0 so navigation resumes; no navigation runs during the
                // countdown.
                if (SaveGameRequested > 0)
                {
                    if (SaveGameRequested == 1) SaveData();
                    SaveGameRequested--;
                }
                else
                {
                    // Navigation runs only with no fade in progress, so a press cannot start a
                    // second transition while the screen is darkening or brightening.
                    if (Fade == 0 && Fade_Target == 0)
                    {
                        // Load counts down its wait and then loads; its FadeTo(Splash) blocks this
                        // branch until FadeScreen has switched State, so the content is loaded a
                        // single time.
                        if (State == state.Load) Load();
                        else if (State == state.Splash) Splash_Nav();
                        else if (State == state.Title) Title_Nav();
                        else if (State == state.SDG) SDG_Nav();
                        else if (State == state.Advisory) Advisory_Nav();
                        else if (State == state.Highscores) Highscores_Nav();
                        else Play_Nav();
                        // After Start this sends the player back to PRESS START if the profile is
                        // signed out, is a guest or has lost its storage device, and until the
                        // highscores are loaded it drives LoadData.
                        Check_Profile();
                        // Detects a purchase made while the game runs and switches the menu to the
                        // full version's items.
                        Check_Trial_Mode();
                    }
                }
            }

            // The coin turns one degree per frame on the splash and covers screens; the draw code
            // converts the degrees to radians.
            if (State == state.Splash || State == state.SDG)
            {
                Coin++;
                if (Coin == 360) Coin = 0;
            }

            // Opening the Guide during play pauses the game and marks the pause as Guide-made;
            // only that kind is lifted by the next line once the Guide closes, while a
            // Start-button pause stays until the player resumes.
            if (Guide.IsVisible && State == state.Play && !Pause)
            {
                Guide_Paused = true;
                Pause_Game();
            }
            if (!Guide.IsVisible && State == state.Play && Pause && Guide_Paused) UnPause_Game();

            // Stored after navigation so the next frame can tell a new press from a held button.
            Old_Control = Control;

            MyAudioEngine.Update();

            base.Update(gameTime);
        }
        /// <summary>
        /// Draws the current state's screen, then the SAVING or LOADING bar when storage work is
        /// under way, then the fade overlay; all of it goes into one sprite batch, so later draws
        /// cover earlier ones.
        /// </summary>
        protected override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();

            // The LOADING screen draws only content from LoadContent, because the other textures
            // are still null until Load has run.
            if (State == state.Load)
            {
                spriteBatch.Draw(image_upsell,Vector2.Zero,Color.White);
                // Text is centred by an origin of half its measured width and half the height of a
                // digit; the same idiom is used throughout the draw code.
                spriteBatch.DrawString(Font,"LOADING",new Vector2(640, 485), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            }
            else if (State == state.Title) Title_Draw();
            else if (State == state.Splash) Splash_Draw();
            else if (State == state.SDG) SDG_Draw();
            else if (State == state.Advisory) Advisory_Draw();
            else if (State == state.Highscores) Highscores_Draw();
            else Play_Draw();

            if (Uses_Data)
            {
                // SAVING covers the screen for the whole save countdown, the same frames in which
                // Update skips navigation.
                if (SaveGameRequested > 0)
                {
                    spriteBatch.Draw(image_sdg_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_sdg_bar.Width / 2, image_sdg_bar.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "SAVING", new Vector2(640, 360), Color.White,0, new Vector2(Font.MeasureString("SAVING").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                }
                // LOADING covers the title from the Start press until LoadData sets DataLoaded,
                // unless a removed memory unit has set No_Load.
                if (!Press_Start && !DataLoaded && !Error.No_Load)
                {
                    spriteBatch.Draw(image_sdg_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_sdg_bar.Width / 2, image_sdg_bar.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "LOADING", new Vector2(640, 360), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                }
            }   
         
            // The fade advances here in Draw, once per drawn frame, so the switch to a new state
            // happens between this frame's draw and the next Update.
            FadeScreen();
            // The black overlay's opacity is Fade / Fade_Speed: with a speed of 15, Fade 5 gives
            // one third and Fade 15 full black.
            if (Fade > 0) spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), Color.Black * MathHelper.Lerp(0, 1, (float)Fade / Fade_Speed));

            spriteBatch.End();

            base.Draw(gameTime);
            }
        //Data
        private error Error = new error();
        /// <summary>
        /// Carousel state for the covers screen (SDG state).
        /// </summary>
        private sdg SDG = new sdg();
        /// <summary>
        /// Serialized copy of the highscore table: Save_Set fills it from Highscore before writing,
        /// and Load_Set copies it back after reading.
        /// </summary>
        private SaveGameData savegamedata = new SaveGameData();
        /// <summary>
        /// Used as the container name and, with .sav appended, as the file name.
        /// </summary>
        private string File_Name = "ObteVan_Save";
        //

        //Game Data
        private Texture2D[] image_covers = new Texture2D[54];
        /// <summary>
        /// One title per cover, indexed like image_covers, so it must hold as many entries as there
        /// are covers (54); SDG_Draw prints Titles[SDG.Image].
        /// </summary>
        private string[] Titles = { "A Killer's Dream", "Crisis Nuclear Holocaust", "Mirror", "Advanced Rock Paper Scissors", "Arrow Run", "Bed Time Nursery Rhymes", "Blow", "Cassie's Corner", "Cassie's Animal Sounds", "Head Shot", "Head Shot 2",
                                  "Head Shot Z", "Head Shot God", "Reef Rave", "The Drinking Game", "The Headsman", "Wacky Water Fun", "War: The Card Game Advanced", "Who Did I Date Last Night?", "Don't Be Nervous Talking To Girls",
                                  "Hotel Danger", "Boom Chick Chick", "Mind Warp", "Murder On Snake Road", "Asylum", "Hockey Fights", "Toad Man's Bizarre Quest", "Catch Me If You Can", "Johnny's Minefield", "Johnny's Skydiving Lessons",
                                  "Ranger", "Try Not To Fart", "RAID", "So Many Girls So Little Time", "Game 35", "Outbreak On Uranus", "Shooting Models", "Fortune Cookies In Bed", "Office Affairs", "LOAD", "Lazy Gamer",
                                  "Why Did I Buy This?", "Help Fight Breast Cancer", "Shoot or Date", "Virtual Money Plant", "Hide and Scare", "Fatal Seduction", "The Jump Hero", "No Luca No", "The Secret To The Perfect Pickup Line",
                                  "Sins of the Flesh", "Bloody Mary", "Drop Zone", "Cassie's Christmas Magic" };
        
        /// <summary>
        /// Starts at Load; only FadeScreen assigns it, when a fade reaches full black.
        /// </summary>
        private state State = state.Load;

        /// <summary>
        /// True while the title waits for Start; false once a pad has claimed the game. Setting it
        /// back to true is how Back, profile checks and storage errors return the player to PRESS
        /// START.
        /// </summary>
        private bool Press_Start=true;

        /// <summary>
        /// Update calls that Load spends counting down before loading, so Draw can put the LOADING
        /// screen up first.
        /// </summary>
        private int Load_Wait=3;

        /// <summary>
        /// Fade progress from 0 (clear) up to Fade_Target; any nonzero value blocks navigation in
        /// Update.
        /// </summary>
        private int Fade;
        /// <summary>
        /// Set from the menu; it changes the points per frame of timer, whether Easy hints cross
        /// out wrong pictures and whether Hard covers the pictures.
        /// </summary>
        private difficulty Difficulty;

        private SpriteFont Font;
        private SpriteFont Font2;
        /// <summary>
        /// Set once the highscores have been read or created; while storage is in use the menu is
        /// neither drawn nor read without it.
        /// </summary>
        private bool DataLoaded;

        /// <summary>
        /// Chosen through the selector in LoadData and reused by SaveData; cleared on return to
        /// PRESS START so the selector appears again.
        /// </summary>
        private StorageDevice Storage_Device;
        /// <summary>
        /// Container opened by LoadData; whether it is still null tells the load error handler how
        /// far loading got.
        /// </summary>
        private StorageContainer Storage_Container;
        /// <summary>
        /// Pending storage selector, polled by LoadData until it completes.
        /// </summary>
        private IAsyncResult Selector_Result;
        /// <summary>
        /// Pending container open; if it is still null when loading fails, the failure is reported
        /// as a cancelled load.
        /// </summary>
        private IAsyncResult Container_Result;
        /// <summary>
        /// Marks that the selector has been started, so LoadData begins it once and afterwards
        /// polls Selector_Result.
        /// </summary>
        private bool StorageDeviceSelected;
        /// <summary>
        /// Frames left before SaveData runs; see Update.
        /// </summary>
        private int SaveGameRequested;
        /// <summary>
        /// The XACT Music category; the music toggle sets its volume to 0 or 1 instead of stopping
        /// the cue.
        /// </summary>
        private AudioCategory Volume;
        private AudioEngine MyAudioEngine;
        private WaveBank MyWaveBank;
        private SoundBank MySoundBank;
        /// <summary>
        /// Current background cue; whenever the track changes it is stopped and replaced by a fresh
        /// cue from the sound bank.
        /// </summary>
        private Cue Music;
        /// <summary>
        /// Frames spent on the splash screen.
        /// </summary>
        private int Splash_Counter;

        /// <summary>
        /// Either Fade_Speed while fading out toward TargetState, or 0 while fading back in.
        /// </summary>
        private int Fade_Target;
        /// <summary>
        /// Frames to reach full black, and again to clear.
        /// </summary>
        private int Fade_Speed = 15;
        private Texture2D image_title;
        private Texture2D image_box;
        private Texture2D image_sdg_bar;
        private Texture2D image_sdg_back;
        private Texture2D image_sdg_arrow;
        private Texture2D image_sdg_controls;
        private Texture2D image_sdg_logo;
        private Texture2D image_sdg_coin;

        private Texture2D image_control_a;
        private Texture2D image_control_b;
        private Texture2D image_control_x;
        private Texture2D image_control_y;
        private Texture2D image_control_back;
        private Texture2D image_menu_pointer;

        /// <summary>
        /// Trial menu. Title_Nav fixes the index meanings: 0 to 2 the difficulties, 3 highscores, 4
        /// music, 5 the covers screen, 6 unlock. Check_Trial_Mode swaps in a six-item list without
        /// the unlock entry.
        /// </summary>
        private String[] Menu_Items = {"Easy", "Medium (FULL game only)", "Hard (FULL game only)", "Highscores", "Music", "Brightfield Studio", "Unlock Full Game"};
        private Color Text_Color = Color.Black;
        /// <summary>
        /// Index into Menu_Items, wrapped at both ends by Title_Nav.
        /// </summary>
        private int Menu_Selection;

        /// <summary>
        /// Cycles 0 to 30; PAUSE and BUY GAME are drawn while it is under 15, which makes them
        /// blink.
        /// </summary>
        private int Pause_Counter;
        /// <summary>
        /// Phase fed to Math.Sin for the pulsing PRESS START and the wobbling menu pointer; grows
        /// by 0.1 per title frame.
        /// </summary>
        private float Pulse;

        /// <summary>
        /// Coin rotation in degrees.
        /// </summary>
        private float Coin;

        //Play Variables
        private Vector2 Source_Position;
        /// <summary>
        /// Centre of the tile where the laser burst is drawn after a correct pick.
        /// </summary>
        private Vector2 Right_Position;
        private bool Lose;
        private bool Win;
        /// <summary>
        /// Set at stage 8 once the run is over; from then on Play_Nav polls Highscores_Name_Entry.
        /// </summary>
        private bool Enter_Highscores;
        /// <summary>
        /// Set in trial mode at five correct pictures; it freezes the pointer and turns the stage 8
        /// A press into a store offer.
        /// </summary>
        private bool Buy_Game;

        /// <summary>
        /// Count of picture and video numbers Create_Board draws from; it matches the 70 pictures
        /// and 70 videos that Load fills.
        /// </summary>
        private int NUM = 70;
        /// <summary>
        /// Counts down from Move_Video_Max while the chosen tile slides into the video frame.
        /// </summary>
        private float Move_Video;
        private float Move_Video_Max = 15;

        /// <summary>
        /// Frames left to find the picture for the playing video.
        /// </summary>
        private float Timer;
        /// <summary>
        /// Next timer value at which Easy crosses out a wrong picture.
        /// </summary>
        private float Timer_Cross;
        /// <summary>
        /// Spacing between those hint points.
        /// </summary>
        private float Timer_Inc;
        /// <summary>
        /// Timer before this frame's decrement, so a hint fires on the frame the timer passes
        /// Timer_Cross.
        /// </summary>
        private float Old_Timer;
        /// <summary>
        /// Recomputed for each video from the number of open pictures.
        /// </summary>
        private float Timer_Max = 1200;

        /// <summary>
        /// Play's step machine: 0 pick a video, 1 the video slides in, 2 guess against the timer, 3
        /// and 4 points grow and shrink, 5 points fly to the score, 6 and 7 the score grows and
        /// shrinks, 8 wait for A.
        /// </summary>
        private int Guess_Stage;

        private int Score;
        /// <summary>
        /// Text scale for the grow-and-shrink steps: 1 up to 2 and back, 0.2 per frame.
        /// </summary>
        private float Scale;
        /// <summary>
        /// Counts down from Move_Score_Max while the points travel to the score.
        /// </summary>
        private float Move_Score;
        private float Move_Score_Max = 10;

        /// <summary>
        /// Counts down from Game_Over_Counter_Max once the board is won or lost, driving the banner
        /// slide-in and the dimming.
        /// </summary>
        private float Game_Over_Counter;
        private float Game_Over_Counter_Max = 15;
        /// <summary>
        /// Cycles 0 to 29; the score is drawn while it is under 15, so it blinks after game over.
        /// </summary>
        private int Game_Over_Flash;

        /// <summary>
        /// Counts down 600 frames from the start of each board; on Hard the covers fade in over the
        /// pictures as it falls.
        /// </summary>
        private float Cover_Counter;
        private float Cover_Counter_Max = 600;

        /// <summary>
        /// Frames left in the laser burst.
        /// </summary>
        private float Right_Counter;
        private float Right_Counter_Max = 60;

        /// <summary>
        /// Wrong picks and timeouts on this board; the third loses it.
        /// </summary>
        private int Strikes;
        /// <summary>
        /// Cycles 0 to 15 while Strike_Counter runs; lit strike icons are drawn off while it is
        /// under 8.
        /// </summary>
        private int Strike_Flash;
        /// <summary>
        /// Blinking period of 120 frames after a strike.
        /// </summary>
        private int Strike_Counter;

        /// <summary>
        /// Boards finished in this run, won or lost; reset only by Init_Title.
        /// </summary>
        private int Board;
        /// <summary>
        /// Points the current video is worth now, taken from the remaining timer.
        /// </summary>
        private int Points;
        /// <summary>
        /// Score as five zero-padded digits, rebuilt only when points land.
        /// </summary>
        private string Score_Display;

        /// <summary>
        /// Lets the title jingle play once after Init_Game.
        /// </summary>
        private bool Jingle_Played;
        private Cue Disclaimer;
        private Cue Jingle;

        private Texture2D image_layout;
        private Texture2D image_blank;
        private Texture2D[] image_pictures = new Texture2D[70];
        private Texture2D image_select_frame;
        private Texture2D image_select_pointer;
        private Texture2D image_video_frame;
        private Texture2D image_score_frame;
        private Texture2D image_cross;
        private Texture2D image_right;
        private Texture2D image_choose_video;
        private Texture2D image_match_animal;
        private Texture2D image_strike_on;
        private Texture2D image_strike_off;
        private Texture2D image_animal;
        private Texture2D image_continue;
        private Texture2D image_lose;
        private Texture2D image_win;
        private Texture2D image_laser;
        private Texture2D image_highscores;
        private Texture2D image_board;
        private Texture2D image_advisory;

        /// <summary>
        /// Videos indexed like image_pictures, so video n matches picture n.
        /// </summary>
        private Video[] Vid=new Video[70];
        /// <summary>
        /// Indexed [column, row]; tile (x, y) is centred at (607 + 140x, 154 + 140y).
        /// </summary>
        private tile[,] Tile = new tile[4, 4];
        /// <summary>
        /// Pointer, snapped frame, grid cell and chosen video number; recreated for each board.
        /// </summary>
        private select Select = new select();

        /// <summary>
        /// Plays the chosen video into the big frame; Play_Draw fetches its texture each frame.
        /// </summary>
        private VideoPlayer player = new VideoPlayer();
        /// <summary>
        /// Last frame fetched from the player; it is kept after the player stops, so the final
        /// frame stays on screen.
        /// </summary>
        private Texture2D videoTexture;
        private Texture2D image_upsell;
        //

        private void Init_Game()
        {
            // The jingle plays again only after a new Init_Game.
            Jingle_Played = false;

            // With I_Bought_The_Game false, Check_Trial_Mode switches the menu once the game is
            // bought.
            if (Guide.IsTrialMode) I_Bought_The_Game = false;

            // Every highscore slot and its save mirror get separate fresh entries with the dotted
            // name and score 0, so Save_Set and Load_Set must copy field by field.
            for (int ix = 0; ix < Highscore.Score.Length; ix++)
            {
                Highscore.Score[ix] = new score();
                savegamedata.Scores[ix] = new score();
            }

            Guide.NotificationPosition = NotificationPosition.BottomCenter;
        }
        /// <summary>
        /// Runs when a fade lands on Title: it resets the run, swaps in a fresh title cue for
        /// Title_Nav to start after the jingle and, when back at PRESS START, forgets the storage
        /// device and container so they are chosen again.
        /// </summary>
        private void Init_Title()
        {
            Board = 0;
            // The stopped cue is replaced by a new instance from the sound bank; Title_Nav calls
            // Play on it later.
            Music.Stop(AudioStopOptions.Immediate);
            Music = MySoundBank.GetCue("title");
            Score = 0;
            Score_Display = "00000";
            if (Press_Start)
            {
                StorageDeviceSelected = false;
                Storage_Device = null;
                Storage_Container = null;
                Container_Result = null;
            }
            Menu_Selection = 0;
            State = state.Title;
            Pause = false;
            Guide_Paused = false;
        }
        /// <summary>
        /// Runs when a fade lands on Play, including the fade from one won board to the next; it
        /// clears strikes, flags and counters and builds a new board, while Score and Board carry
        /// over.
        /// </summary>
        private void Init_Level()
        {
            Buy_Game = false;
            Right_Counter = 0;
            Strike_Counter = 0;
            Enter_Highscores = false;
            Cover_Counter = Cover_Counter_Max;
            Game_Over_Counter = 0;
            Lose = false;
            Win = false;
            Strikes = 0;

            // Tiles are recreated before Create_Board fills them, so no flag or counter survives
            // from the previous board.
            for (int iy = 0; iy < 4; iy++)
                for (int ix = 0; ix < 4; ix++)
                    Tile[ix, iy] = new tile();

            Create_Board();
            Select = new select();
            Guess_Stage = 0;
            Pause = false;
            Guide_Paused = false;
        }

        /// <summary>
        /// Counts frames on the splash: the sound plays on the first, and at frame 120 the
        /// disclaimer cue starts and the fade to the advisory screen begins.
        /// </summary>
        private void Splash_Nav()
        {
            Splash_Counter++;
            if (Splash_Counter == 1) MySoundBank.PlayCue("silverdollar");

            if (Splash_Counter == 120)
            {
                Disclaimer.Play();
                FadeTo(state.Advisory);
            }
        }
        private void Splash_Draw()
        {
            spriteBatch.Draw(image_sdg_coin, new Vector2(640, 360), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_sdg_coin.Width / 2, image_sdg_coin.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(image_sdg_logo, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_sdg_logo.Width / 2, image_sdg_logo.Height / 2), 1, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Any of the four pads can act here, since no pad has been chosen yet: A stops the
        /// disclaimer and fades to Title, B exits the game.
        /// </summary>
        private void Advisory_Nav()
        {
            for (int ix = 0; ix < 4; ix++)
            {
                Control = GamePad.GetState((PlayerIndex)ix);

                if (Control.Buttons.A == ButtonState.Pressed)
                {
                    // The stopped cue is replaced by a new instance so a later Play has an
                    // unplayed cue.
                    Disclaimer.Stop(AudioStopOptions.Immediate);
                    Disclaimer = MySoundBank.GetCue("Disclaimer");
                    MySoundBank.PlayCue("click");
                    FadeTo(state.Title);
                }
                else if (Control.Buttons.B == ButtonState.Pressed) Exit();
            }
        }
        private void Advisory_Draw()
        {
            spriteBatch.Draw(image_advisory, Vector2.Zero, Color.White);
        }

        /// <summary>
        /// Two phases. While Press_Start is set, a Start press on any pad claims the game and
        /// starts profile and save loading. After that, the primary pad drives the menu, but only
        /// once data is loaded, the device is connected and no save is counting down.
        /// </summary>
        private void Title_Nav()
        {
            if (Press_Start)
            {
                // Back_Pressed stays set while any pad holds Back, so the Back press that returned
                // to PRESS START does not also exit the game; it clears once all four pads have
                // released Back.
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Pressed || GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Pressed || GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Pressed)
                {
                }
                else Back_Pressed = false;

                if (!Back_Pressed)
                {
                    for (int ix = 0; ix < 4; ix++)
                    {
                        Control = GamePad.GetState((PlayerIndex)ix);
                        if (Control.Buttons.Start == ButtonState.Pressed)
                        {
                            // With storage, the table is reset to placeholders and loading
                            // restarts through Check_Profile and LoadData; without storage the
                            // menu opens at once.
                            if (Uses_Data)
                            {
                                Create_Set();
                                DataLoaded = false;
                                StorageDeviceSelected = false;
                            }
                            else DataLoaded = true;
                            Menu_Selection = 0;
                            Press_Start = false;
                            // The claiming pad is the first in pad order whose Start reads
                            // pressed.
                            Primary_Pad = ix;
                            MySoundBank.PlayCue("click");
                            break;
                        }
                        else if (Control.Buttons.Back == ButtonState.Pressed && !Back_Pressed) Exit();
                    }
                }
            }
            else if (!Uses_Data || (DataLoaded && Storage_Device != null && Storage_Device.IsConnected && SaveGameRequested == 0))
            {
                // In this phase only the primary pad is read.
                Control = GamePad.GetState((PlayerIndex)Primary_Pad);

                // The short menu maps each action to a face button; the long menu is a list moved
                // with the D-pad or stick.
                if (Menu_Short)
                {
                    if (Control.Buttons.A == ButtonState.Pressed)
                    {
                        if (Old_Control.Buttons.A == ButtonState.Released)
                        {
                            // Unlike the list menu, this fades to play without changing Difficulty
                            // or the music cue.
                            FadeTo(state.Play);
                            MySoundBank.PlayCue("click");
                        }
                    }
                    else if (Control.Buttons.B == ButtonState.Pressed)
                    {
                        if (Old_Control.Buttons.B == ButtonState.Released)
                        {
                            // Muting goes through the category volume, so the cue keeps playing
                            // silently and is heard again when the music is turned back on.
                            if (Music_Is_On)
                            {
                                Music_Is_On = false;
                                Volume.SetVolume(0.0f);
                            }
                            else
                            {
                                Music_Is_On = true;
                                Volume.SetVolume(1.0f);
                            }
                            MySoundBank.PlayCue("click");
                        }
                    }
                    else if (Control.Buttons.Y == ButtonState.Pressed)
                    {
                        if (Old_Control.Buttons.Y == ButtonState.Released)
                        {
                            FadeTo(state.SDG);
                            MySoundBank.PlayCue("click");
                        }
                    }
                    else if (Control.Buttons.X == ButtonState.Pressed)
                    {
                        if (Old_Control.Buttons.X == ButtonState.Released)
                        {
                            // The store is offered only in trial mode and only to a profile signed
                            // in to LIVE that may buy content; otherwise a message box explains
                            // the requirement.
                            if (Guide.IsTrialMode)
                            {
                                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent)
                                {
                                    MySoundBank.PlayCue("click");
                                    Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                                }
                                else
                                {
                                    Error_Call((PlayerIndex)Primary_Pad, "MESSAGE FOR PLAYER " + (Primary_Pad + 1), "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.", new List<string> { "Ok" }, MessageBoxIcon.Alert);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A move counts as new only if last frame had that D-pad direction released
                    // and the stick at exactly 0, so holding either moves one step; any nonzero
                    // stick reading counts as pressed.
                    if ((Control.DPad.Down == ButtonState.Pressed) || (Control.ThumbSticks.Left.Y < 0))
                    {
                        if (Old_Control.DPad.Down == ButtonState.Released && Old_Control.ThumbSticks.Left.Y == 0)
                        {
                            Menu_Selection++;
                            // Wraps: with seven items, down from 6 gives 0, and up from 0 gives 6.
                            if (Menu_Selection == Menu_Items.Length) Menu_Selection = 0;
                            MySoundBank.PlayCue("nav");
                        }
                    }
                    else if ((Control.DPad.Up == ButtonState.Pressed) || (Control.ThumbSticks.Left.Y > 0))
                    {
                        if (Old_Control.DPad.Up == ButtonState.Released && Old_Control.ThumbSticks.Left.Y == 0)
                        {
                            Menu_Selection--;
                            if (Menu_Selection == -1) Menu_Selection = Menu_Items.Length - 1;
                            MySoundBank.PlayCue("nav");
                        }
                    }
                    else if (Control.Buttons.A == ButtonState.Pressed)
                    {
                        if (Old_Control.Buttons.A == ButtonState.Released)
                        {
                            // In trial mode Medium and Hard do nothing, though the click after
                            // this chain still sounds.
                            if (Menu_Selection == 0)
                            {
                                Music.Stop(AudioStopOptions.Immediate);
                                Music = MySoundBank.GetCue("game");
                                Music.Play();
                                Difficulty = difficulty.Easy;
                                FadeTo(state.Play);
                            }
                            else if (Menu_Selection == 1)
                            {
                                if (!Guide.IsTrialMode)
                                {
                                    Music.Stop(AudioStopOptions.Immediate);
                                    Music = MySoundBank.GetCue("game");
                                    Music.Play();
                                    Difficulty = difficulty.Medium;
                                    FadeTo(state.Play);
                                }
                            }
                            else if (Menu_Selection == 2)
                            {
                                if (!Guide.IsTrialMode)
                                {
                                    Music.Stop(AudioStopOptions.Immediate);
                                    Music = MySoundBank.GetCue("game");
                                    Music.Play();
                                    Difficulty = difficulty.Hard;
                                    FadeTo(state.Play);
                                }
                            }

                            // A separate if chain after the difficulty one; the index meanings
                            // hold only while Menu_Items keeps this order.
                            if (Menu_Selection == 3)
                            {
                                FadeTo(state.Highscores);
                            }
                            else if (Menu_Selection == 4)
                            {
                                if (Music_Is_On)
                                {
                                    Music_Is_On = false;
                                    Volume.SetVolume(0.0f);
                                }
                                else
                                {
                                    Music_Is_On = true;
                                    Volume.SetVolume(1.0f);
                                }
                            }
                            else if (Menu_Selection == 5)
                            {
                                FadeTo(state.SDG);
                            }
                            else if (Menu_Selection == 6)
                            {
                                // Reachable only while the seven-item trial menu is in place,
                                // since Check_Trial_Mode resets the selection when it drops the
                                // last item.
                                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent)
                                {
                                    Menu_Selection = 0;
                                    MySoundBank.PlayCue("click");
                                    Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                                }
                                else
                                {
                                    Error_Call((PlayerIndex)Primary_Pad, "MESSAGE FOR PLAYER " + (Primary_Pad + 1), "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.", new List<string> { "Ok" }, MessageBoxIcon.Alert);
                                }
                            }

                            MySoundBank.PlayCue("click");
                        }
                    }
                }
                // Back returns to PRESS START and forgets the device and container so the next
                // Start chooses storage again; Back_Pressed keeps the held button from exiting the
                // game on the next frame.
                if (Control.Buttons.Back == ButtonState.Pressed)
                {
                    if (Old_Control.Buttons.Back == ButtonState.Released)
                    {
                        Press_Start = true;
                        StorageDeviceSelected = false;
                        Storage_Device = null;
                        Storage_Container = null;
                        Container_Result = null;
                        MySoundBank.PlayCue("click");
                        Back_Pressed = true;
                    }
                }
            }
            // Math.Sin takes radians, so wrapping at 360 only keeps the value bounded.
            Pulse += 0.1f;
            if (Pulse >= 360) Pulse -= 360;

            //music & jingle
            if (Fade == 0)
            {
                // The jingle plays once, after the first fade onto the title has finished.
                if (!Jingle_Played)
                {
                    Jingle_Played = true;
                    Jingle.Play();
                }

                // The title music starts only when neither cue is playing, so it follows the
                // jingle and starts again after Init_Title fetches a new cue.
                if (!Jingle.IsPlaying && !Music.IsPlaying) Music.Play();
            }
        }
        /// <summary>
        /// PRESS START pulses between scales 0.70 and 0.80 (0.75 plus sin/20); the menu is drawn
        /// once data is loaded and no save counts down. The Back hint reads EXIT or NEW PROFILE to
        /// match what Back does in each phase.
        /// </summary>
        private void Title_Draw()
        {
            spriteBatch.Draw(image_title, Vector2.Zero, Color.White);
            if (Press_Start) spriteBatch.DrawString(Font, "PRESS START", new Vector2(640, 460), Color.White, 0, new Vector2(Font.MeasureString("PRESS START").X / 2, Font.MeasureString("0").Y / 2), 0.75f + (float)(Math.Sin(Pulse) / 20), SpriteEffects.None, 0);
            else if (DataLoaded && SaveGameRequested == 0)
            {
                if (Menu_Short) Draw_Main_Menu_Short(); else Draw_Main_Menu_Long();
            }

            spriteBatch.Draw(image_control_back, new Vector2(128, 624), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1, SpriteEffects.None, 0);
            if (Press_Start) spriteBatch.DrawString(Font, "EXIT", new Vector2(128 + image_control_back.Width + 5, 626), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            else spriteBatch.DrawString(Font, "NEW PROFILE", new Vector2(128 + image_control_back.Width + 5, 626), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Starts the carousel on the middle cover (54 / 2 = 27) and sizes the thumbnail strip:
        /// 1152 / 54 gives 21 px per cover in integer division, and a scale of 21 / 1280 draws a
        /// 1280-wide cover 21 px wide, so the strip spans x = 64 to 1198.
        /// </summary>
        private void SDG_Init()
        {
            SDG.Image = image_covers.Length / 2;
            SDG.Width = 1152 / image_covers.Length;
            SDG.Scale = (float)SDG.Width / 1280;
        }
        /// <summary>
        /// Animates the carousel and reads the primary pad. A move shifts the row by Duration_Max
        /// pixels in steps of Move_Speed, and the selected index changes when the shift ends. A
        /// move can start only with the zoom fully retracted and no move running; the zoom toggles
        /// only when no move runs.
        /// </summary>
        private void SDG_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);

            // Example with the D-pad: Move_Duration 20 falls by 4 per frame, so after five frames
            // Move_Amount has reached plus or minus 20, one cover spacing, and Image steps; the
            // stick's speed of 2 takes ten frames. Move_Duration has to land exactly on 0, which
            // holds because 20 is a multiple of both speeds.
            if (SDG.Move_Duration > 0)
            {
                SDG.Move_Duration -= Math.Abs(SDG.Move_Speed);
                SDG.Move_Amount += SDG.Move_Speed;

                if (SDG.Move_Duration == 0)
                {
                    // A negative speed slides the row left and brings the next cover to the
                    // centre, so Image increases; both directions wrap across the 54 covers.
                    if (SDG.Move_Speed < 0)
                    {
                        SDG.Image++;
                        if (SDG.Image > image_covers.Length - 1) SDG.Image = 0;
                    }
                    else
                    {
                        SDG.Image--;
                        if (SDG.Image < 0) SDG.Image = image_covers.Length - 1;
                    }
                    SDG.Move_Amount = 0;
                }
            }
            else SDG.Move_Amount = 0;

            // D-pad left gives a positive speed, so the row slides right and the previous cover
            // comes in; right gives a negative speed.
            if (Control.DPad.Left == ButtonState.Pressed)
            {
                if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0)
                {
                    SDG.Move_Duration = SDG.Duration_Max;
                    SDG.Move_Speed = SDG.Speed_Dpad;
                    SDG.Move_Amount = 0;
                    MySoundBank.PlayCue("nav");
                }
            }
            else if (Control.DPad.Right == ButtonState.Pressed)
            {
                if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0)
                {
                    SDG.Move_Duration = SDG.Duration_Max;
                    SDG.Move_Speed = -SDG.Speed_Dpad;
                    SDG.Move_Amount = 0;
                    MySoundBank.PlayCue("nav");
                }
            }
            else if (Control.ThumbSticks.Left.X != 0)
            {
                // The stick picks the dpad-style direction by its sign but moves at half the
                // speed.
                if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0)
                {
                    if (Control.ThumbSticks.Left.X < 0)
                    {
                        SDG.Move_Duration = SDG.Duration_Max;
                        SDG.Move_Speed = SDG.Speed_LS;
                        SDG.Move_Amount = 0;
                        MySoundBank.PlayCue("nav");
                    }
                    if (Control.ThumbSticks.Left.X > 0)
                    {
                        SDG.Move_Duration = SDG.Duration_Max;
                        SDG.Move_Speed = -SDG.Speed_LS;
                        SDG.Move_Amount = 0;
                        MySoundBank.PlayCue("nav");
                    }
                }
            }
            else if (Control.Buttons.Back == ButtonState.Pressed)
            {

                // Back and B act alike: a press while zoomed drops the zoom, and a press with the
                // zoom fully retracted fades to Title; while the zoom is still shrinking neither
                // happens, though the click sounds.
                if (Old_Control.Buttons.Back == ButtonState.Released)
                {
                    if (SDG.Move_Duration == 0 && SDG.Is_Zoomed) SDG.Is_Zoomed = false;
                    else if (SDG.Zoom_Timer == 0) FadeTo(state.Title);
                    MySoundBank.PlayCue("click");
                }
            }
            else if (Control.Buttons.A == ButtonState.Pressed)
            {
                // Zooming in restarts Zoom_Timer from 0, so a cover that was still shrinking grows
                // again from its carousel size.
                if (SDG.Move_Duration == 0 && Old_Control.Buttons.A == ButtonState.Released)
                {
                    if (!SDG.Is_Zoomed)
                    {
                        SDG.Is_Zoomed = true;
                        SDG.Zoom_Timer = 0;
                    }
                    else SDG.Is_Zoomed = false;
                   
                    MySoundBank.PlayCue("click");
                }

            }
            else if (Control.Buttons.B == ButtonState.Pressed)
            {
                if (Old_Control.Buttons.B == ButtonState.Released)
                {
                    if (SDG.Move_Duration == 0 && SDG.Is_Zoomed) SDG.Is_Zoomed = false;
                    else if (SDG.Zoom_Timer == 0) FadeTo(state.Title);
                    MySoundBank.PlayCue("click");
                }
            }
            // Zoom_Timer moves one step per frame toward Zoom_Timer_Max (20) while zoomed and
            // toward 0 otherwise; SDG_Draw uses Zoom_Timer / 20 as the blend.
            if (SDG.Is_Zoomed)
            {
                if (SDG.Zoom_Timer < SDG.Zoom_Timer_Max) SDG.Zoom_Timer++;
            }
            else if (SDG.Zoom_Timer > 0) SDG.Zoom_Timer--;

        }
        /// <summary>
        /// Layers, back to front: background, spinning coin and logo, title bar with the selected
        /// cover's title, the carousel row, the centre cover redrawn on top, the thumbnail strip
        /// with an arrow under the selected thumbnail, the controls, and the zoomed cover over
        /// everything.
        /// </summary>
        private void SDG_Draw()
        {

            int y = 300;
            int Row1_Y = 154;

            spriteBatch.Draw(image_sdg_back, Vector2.Zero, Color.White);
            spriteBatch.Draw(image_sdg_coin, new Vector2(640, 467), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_sdg_coin.Width / 2, image_sdg_coin.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(image_sdg_logo, new Vector2(640, 467), null, Color.White, 0, new Vector2(image_sdg_logo.Width / 2, image_sdg_logo.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(image_sdg_bar, new Vector2(640 - image_sdg_bar.Width / 2, 72), Color.White);

            spriteBatch.DrawString(Font, Titles[SDG.Image], new Vector2(640, 72 + image_sdg_bar.Height / 2), Color.White, 0, new Vector2(Font.MeasureString(Titles[SDG.Image]).X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

            // Cover ix sits at x = 640 + (ix − Image) × 20 + Move_Amount, and its scale is 0.25
            // minus 0.0001 for each pixel from the centre. Example: three covers right of the
            // selection at rest gives x = 700 and scale 0.25 − 0.006 = 0.244.
            for (int ix = 0; ix < image_covers.Length; ix++)
                if (SDG.Move_Duration > 0)
                {
                    // During a move the outgoing centre cover shrinks and the incoming neighbour
                    // grows. With t = Move_Duration / 20, the centre uses Lerp(normal, 0.3, t),
                    // which is 0.3 at the start, and the neighbour uses Lerp(0.3, normal, t),
                    // which reaches 0.3 as t reaches 0.
                    if (ix == SDG.Image) spriteBatch.Draw(image_covers[ix], new Vector2(640 + ix * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, y), null, Color.White, 0, new Vector2(image_covers[ix].Width / 2, image_covers[ix].Height / 2), MathHelper.Lerp(0.25f - 0.0001f * Math.Abs(640 + ix * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), 0.3f, (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
                    else if (SDG.Move_Amount < 0 && ix == SDG.Image + 1) spriteBatch.Draw(image_covers[ix], new Vector2(640 + ix * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, y), null, Color.White, 0, new Vector2(image_covers[ix].Width / 2, image_covers[ix].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + ix * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
                    else if (SDG.Move_Amount > 0 && ix == SDG.Image - 1) spriteBatch.Draw(image_covers[ix], new Vector2(640 + ix * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, y), null, Color.White, 0, new Vector2(image_covers[ix].Width / 2, image_covers[ix].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + ix * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
                    else spriteBatch.Draw(image_covers[ix], new Vector2(640 + ix * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, y), null, Color.White, 0, new Vector2(image_covers[ix].Width / 2, image_covers[ix].Height / 2), 0.25f - 0.0001f * Math.Abs(640 + ix * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), SpriteEffects.None, 0);
                }
                else spriteBatch.Draw(image_covers[ix], new Vector2(640 + ix * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, y), null, Color.White, 0, new Vector2(image_covers[ix].Width / 2, image_covers[ix].Height / 2), 0.25f - 0.0001f * Math.Abs(640 + ix * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), SpriteEffects.None, 0);

            // The centre cover is drawn again after the row so it sits above its neighbours;
            // during a move the incoming cover is drawn on top instead, its index wrapped as in
            // SDG_Nav.
            if (SDG.Move_Duration == 0) spriteBatch.Draw(image_covers[SDG.Image], new Vector2(640, y), null, Color.White, 0, new Vector2(image_covers[SDG.Image].Width / 2, image_covers[SDG.Image].Height / 2), 0.3f, SpriteEffects.None, 0);
            else
            {
                int i;
                if (SDG.Move_Speed < 0) i = SDG.Image + 1; else i = SDG.Image - 1;
                if (i < 0) i = image_covers.Length - 1;
                if (i > image_covers.Length - 1) i = 0;
                spriteBatch.Draw(image_covers[i], new Vector2(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, y), null, Color.White, 0, new Vector2(image_covers[i].Width / 2, image_covers[i].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
            }

            for (int ix = 0; ix < image_covers.Length; ix++)
            {
                // Thumbnails are left-aligned at 21 px spacing from x = 64, each scaled by
                // SDG.Scale.
                spriteBatch.Draw(image_covers[ix], new Vector2(64 + ix * SDG.Width, Row1_Y), null, Color.White, 0, new Vector2(0, image_covers[ix].Height / 2), SDG.Scale, SpriteEffects.None, 0);
            }
            // The arrow sits under the middle of the selected thumbnail, using cover 0's size for
            // every thumbnail.
            spriteBatch.Draw(image_sdg_arrow, new Vector2(64 + image_covers[0].Width / 2 * SDG.Scale + SDG.Image * SDG.Width, Row1_Y + image_covers[0].Height / 2 * SDG.Scale), null, Color.LightGreen, 0, new Vector2(image_sdg_arrow.Width / 2, 0), 1, SpriteEffects.None, 0);

            spriteBatch.Draw(image_sdg_controls, new Vector2(640, 648 - image_sdg_controls.Height), null, Color.White, 0, new Vector2(image_sdg_controls.Width / 2, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(image_control_back, new Vector2(128, 648 - image_control_back.Height / 2), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "BACK", new Vector2(128 + image_control_back.Width + 5, 648 - image_control_back.Height / 2 + 2), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);

            // With t = Zoom_Timer / 20, the cover moves from the carousel centre (640, 300) to the
            // screen centre and grows from 0.3 to full size; both operands are floats, so t takes
            // fractional values.
            if (SDG.Zoom_Timer > 0) spriteBatch.Draw(image_covers[SDG.Image], Vector2.Lerp(new Vector2(640, y), new Vector2(640, 360), SDG.Zoom_Timer / SDG.Zoom_Timer_Max), null, Color.White, 0, new Vector2(image_covers[SDG.Image].Width / 2, image_covers[SDG.Image].Height / 2), MathHelper.Lerp(0.3f, 1f, SDG.Zoom_Timer / SDG.Zoom_Timer_Max), SpriteEffects.None, 0);
        }

        /// <summary>
        /// One frame of play for the primary pad: disconnect and pause handling, then, unless
        /// paused, pointer movement, the current Guess_Stage step and the tile and banner
        /// animations; Back at any time asks whether to quit.
        /// </summary>
        private void Play_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);

            //Disconnect
            if (!Control.IsConnected)
            {
                // Raised on every frame the pad reads disconnected; each call overwrites the
                // pending box, and navigation stops while it shows.
                Error_Call((PlayerIndex)Primary_Pad, "GAMEPAD " + (Primary_Pad + 1) + " DISCONNECTED", "Your Xbox 360 Gamepad has become disconnected!", new List<string> { "Ok" }, MessageBoxIcon.Alert);
            }

            if (!Pause)
            {
                if (Control.Buttons.Start == ButtonState.Pressed && Old_Control.Buttons.Start == ButtonState.Released)
                {
                    Pause_Game();
                    MySoundBank.PlayCue("click");
                }
            }
            else
            {
                if (Control.Buttons.Start == ButtonState.Pressed && Old_Control.Buttons.Start == ButtonState.Released || Control.Buttons.B == ButtonState.Pressed && Old_Control.Buttons.B == ButtonState.Released)
                {
                    // The game logic below runs in this same frame once unpaused; making
                    // Old_Control equal Control means no button counts as newly pressed until the
                    // next frame.
                    Old_Control = Control;
                    UnPause_Game();
                    MySoundBank.PlayCue("click");
                }
                Pause_Counter++;
                if (Pause_Counter > 30) Pause_Counter = 0;
            }
            if (!Pause)
            {


                // The pointer is frozen during the buy offer and at stage 8.
                if (!Buy_Game && Guess_Stage != 8)
                {
                    Select.Old_Grid = Select.Grid;
                    // The stick moves the pointer up to 10 px per frame; Y is negated because the
                    // stick's up is positive while screen Y grows downward. The clamp keeps it
                    // within 607 to 1024 across and 154 to 574 down.
                    Select.Pointer_Position += new Vector2(Control.ThumbSticks.Left.X, -Control.ThumbSticks.Left.Y) * 10;
                    Select.Pointer_Position = new Vector2(MathHelper.Clamp(Select.Pointer_Position.X, 607, 1024), MathHelper.Clamp(Select.Pointer_Position.Y, 154, 574));
                    // Snaps to the nearest tile centre by adding half a tile (70) before the
                    // integer division by 140. Example: X = 700 gives (700 + 70 − 607) / 140 = 1,
                    // so the frame sits at 747 and Grid.X is 1; within the clamp, Grid stays in 0
                    // to 3.
                    Select.Frame_Position = new Vector2((int)((Select.Pointer_Position.X + 70 - 607) / 140) * 140 + 607, (int)((Select.Pointer_Position.Y + 70 - 154) / 140) * 140 + 154);
                    Select.Grid = new Vector2((Select.Frame_Position.X - 607) / 140, (Select.Frame_Position.Y - 154) / 140);
                    // The nav sound plays once per change of cell, not on every frame of movement.
                    if (Select.Grid != Select.Old_Grid) MySoundBank.PlayCue("nav");
                }

                if (Guess_Stage == 0)
                {
                    // Only a video tile not yet picked can be chosen; Selected hides it from the
                    // grid for the rest of the board.
                    if (Control.Buttons.A == ButtonState.Pressed && Old_Control.Buttons.A == ButtonState.Released)
                        if (Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Type == type_type.Video && !Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Selected)
                        {
                            Guess_Stage = 1;
                            Source_Position = Select.Frame_Position;
                            Move_Video = Move_Video_Max;
                            Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Selected = true;
                            // A tile's Num indexes both Vid and image_pictures, so this number is
                            // what stage 2 compares picture tiles against.
                            Select.Video = Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Num;

                            MySoundBank.PlayCue("click");
                            MySoundBank.PlayCue("slide");
                        }
                }
                else if (Guess_Stage == 1)
                {
                    // The blank square slides from the tile to the video frame over 15 frames
                    // before the video starts.
                    if (Move_Video > 0) Move_Video--;
                    else
                    {
                        Guess_Stage = 2;
                        player.Play(Vid[Select.Video]);
                        Timer = Timer_Max;

                        // Open pictures are those not yet right; crossed ones count again because
                        // stage 8 lifts every cross. With 9 open pictures, Timer_Max = 1080
                        // frames, Timer_Inc = 1080 / 8 = 135 and the first hint falls at 945, so
                        // on Easy the eight wrong pictures are spaced to be crossed by the time
                        // the timer ends.
                        int Open_Pictures = 0;
                        for (int iy = 0; iy < 4; iy++)
                            for (int ix = 0; ix < 4; ix++)
                                if (Tile[ix, iy].Type == type_type.Picture && !Tile[ix, iy].Right) Open_Pictures++;

                        Timer_Max = Open_Pictures * 120;
                        Timer = Timer_Max;
                        // If only one picture is left, Open_Pictures - 1 is 0 and this float
                        // division gives infinity, so no hint crossing is ever reached.
                        Timer_Inc = Timer_Max / (Open_Pictures - 1);
                        Timer_Cross = Timer_Max - Timer_Inc;
                    }
                }
                else if (Guess_Stage == 2)
                {
                    // Old_Timer keeps the value from before the decrement, so the Easy check can
                    // see the timer pass Timer_Cross.
                    Old_Timer = Timer;
                    if (Timer > 0)
                    {
                        Timer--;
                        // Points are a third of the remaining frames on Easy, two thirds on Medium
                        // and four thirds on Hard; with 900 frames left that is 300, 600 or 1200.
                        if (Difficulty == difficulty.Easy) Points = (int)(Timer / 3);
                        if (Difficulty == difficulty.Medium) Points = (int)(Timer / 3 * 2);
                        if (Difficulty == difficulty.Hard) Points = (int)(Timer / 3 * 4);

                        //runs out of time
                        if (Timer == 0)
                        {
                            // On timeout the matching picture, if still open, becomes Right and
                            // Timed_Out: it counts toward the seven needed to win, but stage 8
                            // skips the point steps, so it scores nothing.
                            for (int iy = 0; iy < 4; iy++)
                                for (int ix = 0; ix < 4; ix++)
                                {
                                    if (Tile[ix, iy].Type == type_type.Picture && !Tile[ix, iy].Crossed && !Tile[ix, iy].Right)
                                    {
                                        if (Tile[ix, iy].Num == Select.Video)
                                        { Tile[ix, iy].Right = true; Tile[ix, iy].Timed_Out = true; Tile[ix, iy].Counter = Tile[ix, iy].Counter_Max; Tile[ix, iy].Fade = Tile[ix, iy].Fade_Max; }
                                    }
                                }

                            // Stage 8 waits for A; the strike may end the board as a loss, and
                            // only if it does not is the board checked for a win.
                            Guess_Stage = 8;
                            MySoundBank.PlayCue("bad");
                            Add_Strike();
                            if (!Lose) Check_All_Right();
                        }
                    }

                    //easy
                    if (Difficulty == difficulty.Easy && Old_Timer > Timer_Cross && Timer <= Timer_Cross)
                    {
                        // The next hint point moves down one spacing, and the first open wrong
                        // picture in row order is crossed; Do_Break leaves both loops, so one
                        // picture is crossed per hint at most.
                        Timer_Cross -= Timer_Inc;
                        bool Do_Break = false;
                        for (int iy = 0; iy < 4; iy++)
                        {
                            for (int ix = 0; ix < 4; ix++)
                            {
                                if (Tile[ix, iy].Type == type_type.Picture && !Tile[ix, iy].Crossed && !Tile[ix, iy].Right)
                                {
                                    if (Tile[ix, iy].Num != Select.Video)
                                    {
                                        Tile[ix, iy].Crossed = true;
                                        Tile[ix, iy].Counter = Tile[ix, iy].Counter_Max;
                                        Tile[ix, iy].Fade = Tile[ix, iy].Fade_Max;
                                        Do_Break = true;
                                        break;
                                    }
                                }
                            }
                            if (Do_Break) break;
                        }
                    }

                    // A on an open, uncrossed picture: the matching number earns the video's
                    // points through stages 3 to 7, and any other number is crossed out and costs
                    // a strike.
                    if (Control.Buttons.A == ButtonState.Pressed && Old_Control.Buttons.A == ButtonState.Released)
                    {
                        if (Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Type == type_type.Picture && !Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Right && !Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Crossed)
                        {
                            if (Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Num == Select.Video)
                            {
                                Guess_Stage = 3;
                                Scale = 1;
                                Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Right = true;
                                Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Counter = Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Counter_Max;
                                Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Fade = Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Fade_Max;

                                // Checked at once, so a win or the trial's buy offer is known
                                // before the score animation plays.
                                Check_All_Right();
                                MySoundBank.PlayCue("good");
                            }
                            else
                            {
                                Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Crossed = true;
                                Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Counter = Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Counter_Max;
                                Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Fade = Tile[(int)Select.Grid.X, (int)Select.Grid.Y].Fade_Max;

                                Add_Strike();
                            }
                        }
                    }
                }
                else if (Guess_Stage == 3) //animate choose card
                {
                    // Stages 3 and 4 grow the points text from scale 1 to 2 and back at 0.2 per
                    // frame, five frames each; stages 6 and 7 do the same for the score after the
                    // points land.
                    Scale += 0.2f;
                    if (Scale >= 2)
                    {
                        Guess_Stage = 4;
                        Scale = 2;
                        MySoundBank.PlayCue("points");
                    }
                }
                else if (Guess_Stage == 4)
                {
                    Scale -= 0.2f;
                    if (Scale <= 1)
                    {
                        Guess_Stage = 5;
                        Scale = 1;
                        Move_Score = Move_Score_Max;
                        MySoundBank.PlayCue("whoosh");
                    }
                }
                else if (Guess_Stage == 5)
                {
                    // The points travel to the score over 10 frames; Score and its padded text
                    // change only when they arrive.
                    Move_Score--;
                    if (Move_Score <= 0)
                    {
                        Guess_Stage = 6;
                        Score += Points;
                        Update_Score_Display();
                    }
                }
                else if (Guess_Stage == 6)
                {
                    Scale += 0.2f;
                    if (Scale >= 2)
                    {
                        Guess_Stage = 7;
                        Scale = 2;
                        MySoundBank.PlayCue("points");
                    }
                }
                else if (Guess_Stage == 7)
                {
                    Scale -= 0.2f;
                    if (Scale <= 1)
                    {
                        Guess_Stage = 8;
                        Scale = 1;
                    }
                }
                else if (Guess_Stage == 8)
                {
                    // Stage 8: A continues. During the buy offer it opens the store, or explains
                    // the profile requirement, and the board stays frozen.
                    if (Control.Buttons.A == ButtonState.Pressed && Old_Control.Buttons.A == ButtonState.Released)
                    {
                        if (Buy_Game)
                        {
                            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent)
                            {
                                Menu_Selection = 0;
                                MySoundBank.PlayCue("click");
                                Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                            }
                            else
                            {
                                Error_Call((PlayerIndex)Primary_Pad, "MESSAGE FOR PLAYER " + (Primary_Pad + 1), "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.", new List<string> { "Ok" }, MessageBoxIcon.Alert);
                            }
                        }
                        else
                        {
                            player.Stop();

                            // A finished board counts toward Board whether won or lost: a win
                            // before the sixth board fades into a new board through Init_Level,
                            // while a loss or the sixth win goes to highscore entry.
                            if (Win || Lose)
                            {
                                Board++;
                                if (Win && Board < 6) FadeTo(state.Play);
                                else Enter_Highscores = true;
                            }
                            else
                            {
                                // Otherwise play resumes with another video, and every cross is
                                // lifted so the wrong pictures can be tried again.
                                Guess_Stage = 0;
                                for (int iy = 0; iy < 4; iy++)
                                    for (int ix = 0; ix < 4; ix++)
                                        Tile[ix, iy].Crossed = false;
                            }
                        }

                        MySoundBank.PlayCue("click");
                    }

                    // From here Highscores_Name_Entry is polled on each frame until it starts a
                    // fade; trial mode skips the table and returns to Title.
                    if (Enter_Highscores)
                    {
                        if (!Guide.IsTrialMode) Highscores_Name_Entry();
                        else FadeTo(state.Title);
                    }
                }

                //Animations
                for (int iy = 0; iy < 4; iy++)
                    for (int ix = 0; ix < 4; ix++)
                    {
                        // Shake is zeroed first, so only tiles in their fade phase are offset this
                        // frame.
                        Tile[ix, iy].Shake = Vector2.Zero;

                        // A marked tile first runs Counter, 60 frames in which the mark shrinks
                        // onto it, then Fade, 60 frames of random shake of up to 3 px while a
                        // cross darkens the picture.
                        if (Tile[ix, iy].Counter > 0)
                        {
                            Tile[ix, iy].Counter--;
                            // When Counter ends, a cross sounds the boom, and a correct pick made
                            // in time starts the burst of eighteen laser lines at its tile; a
                            // timed-out tile gets neither.
                            if (Tile[ix, iy].Counter == 0)
                            {
                                if (Tile[ix, iy].Crossed) MySoundBank.PlayCue("boom");
                                else if (Timer > 0 && !Tile[ix, iy].Timed_Out)
                                {
                                    Right_Position = new Vector2(ix * 140 + 607, iy * 140 + 154);
                                    Right_Counter = Right_Counter_Max;
                                }
                            }
                        }

                        else if (Tile[ix, iy].Fade > 0)
                        {
                            Tile[ix, iy].Fade--;
                            Tile[ix, iy].Shake = new Vector2(MyMath.GetRandomInteger(-3, 3), MyMath.GetRandomInteger(-3, 3));
                        }
                    }
                // Banners slide in as Game_Over_Counter falls, and Game_Over_Flash keeps the score
                // blinking for as long as the board stays over.
                if (Win || Lose)
                {
                    if (Game_Over_Counter > 0) Game_Over_Counter--;
                    Game_Over_Flash++;
                    if (Game_Over_Flash > 29) Game_Over_Flash = 0;
                }

                if (Cover_Counter > 0) Cover_Counter--;
                if (Right_Counter > 0) Right_Counter--;
                if (Strike_Counter > 0)
                {
                    Strike_Counter--;
                    Strike_Flash++;
                    if (Strike_Flash > 15) Strike_Flash = 0;
                }

                // Pause_Counter also serves as the blink clock for BUY GAME.
                if (Buy_Game) Pause_Counter++;
                if (Pause_Counter > 30) Pause_Counter = 0;
            }

            // Back opens a two-button box titled WARNING; Error_Show treats button 1 as a return
            // to the title, so the title text and the button order must stay as they are.
            if (Control.Buttons.Back == ButtonState.Pressed && Old_Control.Buttons.Back == ButtonState.Released)
            {
                Error_Call((PlayerIndex)Primary_Pad, "WARNING", "QUIT GAME?", new List<string> { "Keep Playing", "Return To Title Screen" }, MessageBoxIcon.Warning);
                MySoundBank.PlayCue("click");
            }
        }
        /// <summary>
        /// The board is drawn only when not paused. A player pause shows the PAUSE bar instead, and
        /// a Guide pause draws nothing here, leaving the cleared black screen.
        /// </summary>
        private void Play_Draw()
        {
            //Board
            if (!Pause)
            {
                spriteBatch.Draw(image_layout, Vector2.Zero, Color.White);

                for (int iy = 0; iy < 4; iy++)
                    for (int ix = 0; ix < 4; ix++)
                    {
                        // The picked video tile is left out of the grid, since it now shows in the
                        // video frame.
                        if (!Tile[ix, iy].Selected)
                        {
                            if (Tile[ix, iy].Type == type_type.Video)
                            {
                                spriteBatch.Draw(image_blank, new Vector2(607 + ix * 140, 154 + iy * 140), null, Color.White, 0, new Vector2(image_blank.Width / 2, image_blank.Height / 2), 1, SpriteEffects.None, 0);
                                // Once a video is chosen, the other video tiles are dimmed; in
                                // stage 0 the pictures are dimmed instead, showing which kind can
                                // be picked.
                                if (Guess_Stage > 0) spriteBatch.Draw(image_blank, new Vector2(607 + ix * 140, 154 + iy * 140), null, Color.Black * 0.5f, 0, new Vector2(image_blank.Width / 2, image_blank.Height / 2), 1, SpriteEffects.None, 0);
                            }
                            else spriteBatch.Draw(image_pictures[Tile[ix, iy].Num], new Vector2(607 + ix * 140, 154 + iy * 140) + Tile[ix, iy].Shake, null, Color.White, 0, new Vector2(image_pictures[Tile[ix, iy].Num].Width / 2, image_pictures[Tile[ix, iy].Num].Height / 2), 1, SpriteEffects.None, 0);

                            // A crossed picture's darkening grows from 0 to 0.5 opacity as its
                            // Fade counts down from 60.
                            if (Tile[ix, iy].Crossed) spriteBatch.Draw(image_blank, new Vector2(607 + ix * 140, 154 + iy * 140) + Tile[ix, iy].Shake, null, Color.Black * MathHelper.Lerp(0.5f, 0, Tile[ix, iy].Fade / Tile[ix, iy].Fade_Max), 0, new Vector2(image_blank.Width / 2, image_blank.Height / 2), 1, SpriteEffects.None, 0);
                            if (Guess_Stage == 0 && Tile[ix, iy].Type == type_type.Picture) spriteBatch.Draw(image_blank, new Vector2(607 + ix * 140, 154 + iy * 140), null, Color.Black * 0.5f, 0, new Vector2(image_blank.Width / 2, image_blank.Height / 2), 1, SpriteEffects.None, 0);

                            // On Hard, open pictures are covered by an image whose opacity rises
                            // from 0 to 1 as Cover_Counter falls from 600, so the pictures must be
                            // remembered; crossed and right tiles are not covered.
                            if (Difficulty == difficulty.Hard && Tile[ix, iy].Type == type_type.Picture && !Tile[ix, iy].Crossed && !Tile[ix, iy].Right) spriteBatch.Draw(image_animal, new Vector2(607 + ix * 140, 154 + iy * 140) + Tile[ix, iy].Shake, null, Color.White * MathHelper.Lerp(1, 0, Cover_Counter / Cover_Counter_Max), 0, new Vector2(image_animal.Width / 2, image_animal.Height / 2), 1, SpriteEffects.None, 0);
                        }
                    }
                if (Guess_Stage == 1)
                {
                    // The square grows from scale 1 at the tile to 2.142857 at the frame centre
                    // (335, 236) as Move_Video falls from 15 to 0.
                    spriteBatch.Draw(image_blank, Vector2.Lerp(new Vector2(335, 236), Source_Position, Move_Video / Move_Video_Max), null, Color.White, 0, new Vector2(image_blank.Width / 2, image_blank.Height / 2), MathHelper.Lerp(2.142857f, 1, Move_Video / Move_Video_Max), SpriteEffects.None, 0);
                }
                else if (Guess_Stage >= 2)
                {
                    // The texture is fetched only while the player is not stopped; after Stop the
                    // last fetched frame stays drawn.
                    if (!(player.State == MediaState.Stopped)) videoTexture = player.GetTexture();
                    if (videoTexture != null) spriteBatch.Draw(videoTexture, new Vector2(335, 240), null, Color.White, 0, new Vector2(videoTexture.Width / 2, videoTexture.Height / 2), 1, SpriteEffects.None, 0);
                }

                //Score Frame
                if (Guess_Stage < 2)
                    spriteBatch.Draw(image_box, new Rectangle(335 - image_score_frame.Width / 2 + 2, 571 - image_score_frame.Height / 2 + 2, image_score_frame.Width - 4, image_score_frame.Height - 4), Color.SkyBlue);
                else
                {
                    // The time bar's width is Timer's share of Timer_Max: with half the time left
                    // it fills half the inner width.
                    spriteBatch.Draw(image_box, new Rectangle(335 - image_score_frame.Width / 2 + 2, 571 - image_score_frame.Height / 2 + 2, (int)MathHelper.Lerp(0, image_score_frame.Width - 4, Timer / Timer_Max), image_score_frame.Height - 4), Color.SkyBlue);
                }

                spriteBatch.Draw(image_video_frame, new Vector2(335, 236), null, Color.White, 0, new Vector2(image_video_frame.Width / 2, image_video_frame.Height / 2), 1, SpriteEffects.None, 0);

                spriteBatch.Draw(image_score_frame, new Vector2(335, 571), null, Color.White, 0, new Vector2(image_score_frame.Width / 2, image_score_frame.Height / 2), 1, SpriteEffects.None, 0);

                if (Guess_Stage == 2) spriteBatch.DrawString(Font2, Points.ToString(), new Vector2(385, 527), Color.White, 0, new Vector2(Font2.MeasureString(Points.ToString()).X / 2, Font2.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);

                if (Guess_Stage == 3 || Guess_Stage == 4) spriteBatch.DrawString(Font2, Points.ToString(), new Vector2(385, 527), Color.White, 0, new Vector2(Font2.MeasureString(Points.ToString()).X / 2, Font2.MeasureString("0").Y / 2), Scale, SpriteEffects.None, 0);
                // Stage 5 moves the points from y 527 down to the score at 630 as Move_Score falls
                // from 10 to 0.
                if (Guess_Stage == 5) spriteBatch.DrawString(Font2, Points.ToString(), new Vector2(385, MathHelper.Lerp(630, 527, Move_Score / Move_Score_Max)), Color.White, 0, new Vector2(Font2.MeasureString(Points.ToString()).X / 2, Font2.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);

                // The score pops in stages 6 and 7; after game over it blinks with
                // Game_Over_Flash.
                if (Guess_Stage == 6 || Guess_Stage == 7) spriteBatch.DrawString(Font2, Score_Display, new Vector2(385, 630), Color.White, 0, new Vector2(Font2.MeasureString(Score_Display).X / 2, Font2.MeasureString("0").Y / 2), Scale, SpriteEffects.None, 0);
                else if ((!Win && !Lose) || Game_Over_Flash < 15) spriteBatch.DrawString(Font2, Score_Display, new Vector2(385, 630), Color.White, 0, new Vector2(Font2.MeasureString(Score_Display).X / 2, Font2.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);

                // Three strike slots 50 px apart; lit slots blink off for 8 of every 16 frames
                // while Strike_Counter runs.
                for (int ix = 0; ix < 3; ix++)
                    if (Strikes > ix)
                    {
                        if (Strike_Counter > 0 && Strike_Flash < 8) spriteBatch.Draw(image_strike_off, new Vector2(260 + ix * 50 + 25, 236 + image_video_frame.Height / 2 - 8), null, Color.White, 0, new Vector2(image_strike_off.Width / 2, image_strike_off.Height / 2), 1, SpriteEffects.None, 0);
                        else spriteBatch.Draw(image_strike_on, new Vector2(260 + ix * 50 + 25, 236 + image_video_frame.Height / 2 - 8), null, Color.White, 0, new Vector2(image_strike_on.Width / 2, image_strike_on.Height / 2), 1, SpriteEffects.None, 0);
                    }
                    else spriteBatch.Draw(image_strike_off, new Vector2(260 + ix * 50 + 25, 236 + image_video_frame.Height / 2 - 8), null, Color.White, 0, new Vector2(image_strike_off.Width / 2, image_strike_off.Height / 2), 1, SpriteEffects.None, 0);

                if (Guess_Stage == 0) spriteBatch.Draw(image_choose_video, new Vector2(330, 460), null, Color.White, 0, new Vector2(image_choose_video.Width / 2, image_choose_video.Height / 2), 1, SpriteEffects.None, 0);
                else if (Guess_Stage == 1) spriteBatch.Draw(image_match_animal, new Vector2(330, 460), null, Color.White, 0, new Vector2(image_match_animal.Width / 2, image_match_animal.Height / 2), 1, SpriteEffects.None, 0);
                else
                {
                    if (Guess_Stage == 8) spriteBatch.Draw(image_continue, new Vector2(330, 460), null, Color.White, 0, new Vector2(image_continue.Width / 2, image_continue.Height / 2), 1, SpriteEffects.None, 0);
                    else if (Timer > 0 && Guess_Stage == 2) spriteBatch.Draw(image_match_animal, new Vector2(330, 460), null, Color.White, 0, new Vector2(image_match_animal.Width / 2, image_match_animal.Height / 2), 1, SpriteEffects.None, 0);
                }

                // Six board lamps are spread down the video frame's height by ix / 5; lamps up to
                // the current Board are lit and the rest drawn black.
                for (int ix = 0; ix < 6; ix++)
                    if (Board >= ix) spriteBatch.Draw(image_board, new Vector2(150, MathHelper.Lerp(236 - image_video_frame.Height / 2 + image_board.Height / 2, 236 + image_video_frame.Height / 2 - image_board.Height / 2, ix / 5f)), null, Color.White, 0, new Vector2(image_board.Width / 2, image_board.Height / 2), 1, SpriteEffects.None, 0);
                    else spriteBatch.Draw(image_board, new Vector2(150, MathHelper.Lerp(236 - image_video_frame.Height / 2 + image_board.Height / 2, 236 + image_video_frame.Height / 2 - image_board.Height / 2, ix / 5f)), null, Color.Black, 0, new Vector2(image_board.Width / 2, image_board.Height / 2), 1, SpriteEffects.None, 0);

                //Right laser
                if (Right_Counter > 0)
                    for (int ix = 0; ix < 360; ix += 20)
                        spriteBatch.Draw(image_laser, Right_Position, null, Color.White * MathHelper.Lerp(0, 1, Right_Counter / Right_Counter_Max), MathHelper.ToRadians(ix + Right_Counter), new Vector2(image_laser.Width / 2, 0), 1, SpriteEffects.None, 0);

                for (int iy = 0; iy < 4; iy++)
                    for (int ix = 0; ix < 4; ix++)
                    {
                        // Marks shrink from four times their size to normal as Counter falls from
                        // 60.
                        if (Tile[ix, iy].Crossed) spriteBatch.Draw(image_cross, new Vector2(ix * 140 + 607, iy * 140 + 154), null, Color.White, 0, new Vector2(image_cross.Width / 2, image_cross.Height / 2), MathHelper.Lerp(1, 4, Tile[ix, iy].Counter / Tile[ix, iy].Counter_Max), SpriteEffects.None, 0);
                        // A Right tile revealed by timeout is drawn as a faint cross instead of a
                        // check.
                        if (Tile[ix, iy].Right) if (Tile[ix, iy].Timed_Out) spriteBatch.Draw(image_cross, new Vector2(ix * 140 + 607, iy * 140 + 154), null, Color.White * 0.5f, 0, new Vector2(image_cross.Width / 2, image_cross.Height / 2), MathHelper.Lerp(1, 4, Tile[ix, iy].Counter / Tile[ix, iy].Counter_Max), SpriteEffects.None, 0); else spriteBatch.Draw(image_right, new Vector2(ix * 140 + 607, iy * 140 + 154), null, Color.White, 0, new Vector2(image_right.Width / 2, image_right.Height / 2), MathHelper.Lerp(1, 4, Tile[ix, iy].Counter / Tile[ix, iy].Counter_Max), SpriteEffects.None, 0);
                    }

                // The frame and pointer are drawn in the two stages where a pick is possible, 0
                // and 2.
                if (Guess_Stage == 0 || Guess_Stage == 2)
                {
                    spriteBatch.Draw(image_select_frame, Select.Frame_Position, null, Color.White, 0, new Vector2(image_select_frame.Width / 2, image_select_frame.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_select_pointer, Select.Pointer_Position, null, Color.White, 0, new Vector2(image_select_pointer.Width / 2, image_select_pointer.Height / 2), 1, SpriteEffects.None, 0);
                }

                if (Win)
                {
                    // Game over dims the grid area from 0 to 0.75 opacity while two copies of the
                    // banner slide in from above and below and meet at y 364 as Game_Over_Counter
                    // falls from 15.
                    spriteBatch.Draw(image_box, new Rectangle(537, 84, 560, 560), Color.Black * MathHelper.Lerp(0.75f, 0, Game_Over_Counter / Game_Over_Counter_Max));
                    spriteBatch.Draw(image_win, new Vector2(817, MathHelper.Lerp(364, -136, Game_Over_Counter / Game_Over_Counter_Max)), null, Color.White, 0, new Vector2(image_win.Width / 2, image_win.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_win, new Vector2(817, MathHelper.Lerp(364, 864, Game_Over_Counter / Game_Over_Counter_Max)), null, Color.White, 0, new Vector2(image_win.Width / 2, image_win.Height / 2), 1, SpriteEffects.None, 0);
                }
                if (Lose)
                {
                    spriteBatch.Draw(image_box, new Rectangle(537, 84, 560, 560), Color.Black * MathHelper.Lerp(0.75f, 0, Game_Over_Counter / Game_Over_Counter_Max));
                    spriteBatch.Draw(image_lose, new Vector2(817, MathHelper.Lerp(364, -136, Game_Over_Counter / Game_Over_Counter_Max)), null, Color.White, 0, new Vector2(image_lose.Width / 2, image_lose.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_lose, new Vector2(817, MathHelper.Lerp(364, 864, Game_Over_Counter / Game_Over_Counter_Max)), null, Color.White, 0, new Vector2(image_lose.Width / 2, image_lose.Height / 2), 1, SpriteEffects.None, 0);
                }

                if (Buy_Game)
                {
                    // The buy bar reuses the pause layout: BUY GAME blinks, A offers the store and
                    // Back still quits.
                    spriteBatch.Draw(image_sdg_bar, new Vector2(640 - image_sdg_bar.Width / 2, 360 - image_sdg_bar.Height / 2), Color.White);
                    if (Pause_Counter < 15) spriteBatch.DrawString(Font, "BUY GAME", new Vector2(640 - Font.MeasureString("BUY GAME").X / 2, 360 - Font.MeasureString("0").Y / 2 + 2), Color.Yellow, 0, Vector2.Zero, 1, SpriteEffects.None, 0);

                    spriteBatch.Draw(image_control_a, new Vector2(1152 - image_control_a.Width, 360 - image_control_a.Height / 2), Color.White);
                    spriteBatch.Draw(image_control_back, new Vector2(128, 360 - image_control_back.Height / 2), Color.White);
                    spriteBatch.DrawString(Font, "QUIT GAME", new Vector2(128 + image_control_back.Width + 5, 360 - Font.MeasureString("0").Y / 2 + 2), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                }
            }
            else if (!Guide_Paused)
            {
                // Pause bar: PAUSE blinks with Pause_Counter; B or Start resumes and Back asks to
                // quit.
                spriteBatch.Draw(image_sdg_bar, new Vector2(640 - image_sdg_bar.Width / 2, 360 - image_sdg_bar.Height / 2), Color.White);
                if (Pause_Counter < 15) spriteBatch.DrawString(Font, "PAUSE", new Vector2(640 - Font.MeasureString("PAUSE").X / 2, 360 - Font.MeasureString("0").Y / 2 + 2), Color.Yellow, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_control_b, new Vector2(1152 - image_control_b.Width, 360 - image_control_b.Height / 2), Color.White);
                spriteBatch.DrawString(Font, "RETURN TO GAME", new Vector2(1152 - image_control_b.Width - 5 - Font.MeasureString("RETURN TO GAME").X, 360 - Font.MeasureString("0").Y / 2 + 2), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_control_back, new Vector2(128, 360 - image_control_back.Height / 2), Color.White);
                spriteBatch.DrawString(Font, "QUIT GAME", new Vector2(128 + image_control_back.Width + 5, 360 - Font.MeasureString("0").Y / 2 + 2), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Draws nine distinct numbers from 0 to 69. All nine become pictures and the last seven
        /// also become videos, so the first two drawn are pictures with no video. The sixteen tiles
        /// are filled in row order by a coin flip between the next video and the next picture,
        /// taking from whichever list remains once one runs out; 9 + 7 = 16 fills the grid exactly.
        /// </summary>
        private void Create_Board()
        {
            List<int> Added_Picture = new List<int>();
            List<int> Added_Video = new List<int>();
            List<int> Used = new List<int>();

            for (int ix = 0; ix < NUM; ix++) Used.Add(ix);

            for (int ix = 0; ix < 9; ix++)
            {
                // GetRandomInteger includes its upper bound, so Used.Count − 1 is the last valid
                // index; removing the pick keeps the nine numbers distinct.
                int i = MyMath.GetRandomInteger(0, Used.Count - 1);
                Added_Picture.Add(Used[i]);
                Added_Video.Add(Used[i]);
                Used.RemoveAt(i);
            }

            Added_Video.RemoveAt(0);
            Added_Video.RemoveAt(0);

            for (int iy = 0; iy < 4; iy++)
                for (int ix = 0; ix < 4; ix++)
                    if (Added_Picture.Count > 0 && Added_Video.Count > 0)
                    {
                        if (MyMath.GetRandomInteger(0, 1) == 0)
                        {
                            Tile[ix, iy].Type = type_type.Video;
                            Tile[ix, iy].Num = Added_Video[0];
                            Added_Video.RemoveAt(0);
                        }
                        else
                        {
                            Tile[ix, iy].Type = type_type.Picture;
                            Tile[ix, iy].Num = Added_Picture[0];
                            Added_Picture.RemoveAt(0);
                        }
                    }
                    else
                    {
                        if (Added_Video.Count > 0)
                        {
                            Tile[ix, iy].Type = type_type.Video;
                            Tile[ix, iy].Num = Added_Video[0];
                            Added_Video.RemoveAt(0);
                        }
                        else
                        {
                            Tile[ix, iy].Type = type_type.Picture;
                            Tile[ix, iy].Num = Added_Picture[0];
                            Added_Picture.RemoveAt(0);
                        }
                    }
        }
        /// <summary>
        /// Counts right tiles, timed-out ones included. In trial mode the fifth stops play with the
        /// buy offer; the seventh, one for each video, wins the board and starts the banner
        /// countdown.
        /// </summary>
        private void Check_All_Right()
        {
            int Right = 0;
            for (int iy = 0; iy < 4; iy++)
                for (int ix = 0; ix < 4; ix++)
                    if (Tile[ix, iy].Right) Right++;

            if (Guide.IsTrialMode && Right == 5) Buy_Game = true;

            if (Right == 7)
            {
                Win = true;
                Game_Over_Counter = Game_Over_Counter_Max;
            }
        }
        /// <summary>
        /// Adds a strike with 120 frames of blinking; the third ends the board as a loss, stopping
        /// the video and moving play to stage 8.
        /// </summary>
        private void Add_Strike()
        {
            Strikes++;
            Strike_Counter = 120;
            if (Strikes == 3)
            {
                Lose = true;
                Game_Over_Counter = Game_Over_Counter_Max;
                player.Stop();
                Guess_Stage = 8;
            }
            MySoundBank.PlayCue("bad");
        }

        /// <summary>
        /// Back or B returns to Title, but not while the save after a new entry is still counting
        /// down.
        /// </summary>
        private void Highscores_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);

            if (SaveGameRequested == 0)
                if ((Control.Buttons.Back == ButtonState.Pressed && Old_Control.Buttons.Back == ButtonState.Released) || (Control.Buttons.B == ButtonState.Pressed && Old_Control.Buttons.B == ButtonState.Released))
                {
                    FadeTo(state.Title);
                    MySoundBank.PlayCue("click");
                }

        }
        /// <summary>
        /// Fills each row's score text, zero-padded as in play, and its name scale. A name wider
        /// than its column, from the left margin at 128 to the right edge at 540, is shrunk to fit.
        /// </summary>
        private void Highscores_Init()
        {
            for (int ix = 0; ix < Highscore.Score.Length; ix++)
            {
                Highscore.Display[ix] = Highscore.Score[ix].Score.ToString("00000");
                Highscore.Scale[ix] = Math.Min(0.75f, (540 - 128) / Font.MeasureString(Highscore.Score[ix].Name).X);
            }
        }
        /// <summary>
        /// Names are right-aligned at x 540 by an origin of their full width, scores centred at 640
        /// and difficulties left-aligned at 740, with rows 42 px apart from y 255; an entry with
        /// score 0 shows dots instead of a difficulty.
        /// </summary>
        private void Highscores_Draw()
        {
            spriteBatch.Draw(image_highscores, Vector2.Zero, Color.White);
            spriteBatch.DrawString(Font, "NAME", new Vector2(540, 213), Color.Black, 0, new Vector2(Font.MeasureString("NAME").X, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "SCORE", new Vector2(640, 213), Color.Black, 0, new Vector2(Font.MeasureString("SCORE").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "DIFFICULTY", new Vector2(740, 213), Color.Black, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

            for (int ix = 0; ix < Highscore.Score.Length; ix++)
            {
                spriteBatch.DrawString(Font, Highscore.Score[ix].Name, new Vector2(540, ix * 42 + 255), Color.Black, 0, new Vector2(Font.MeasureString(Highscore.Score[ix].Name).X, Font.MeasureString("0").Y / 2), Highscore.Scale[ix], SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, Highscore.Display[ix], new Vector2(640, ix * 42 + 255), Color.Black, 0, new Vector2(Font.MeasureString(Highscore.Display[ix]).X / 2, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
                if (Highscore.Score[ix].Score == 0) spriteBatch.DrawString(Font, "........", new Vector2(740, ix * 42 + 255), Color.Black, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
                else spriteBatch.DrawString(Font, Highscore.Score[ix].Difficulty.ToString(), new Vector2(740, ix * 42 + 255), Color.Black, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);

            }

            // The Back hint is hidden during the save countdown, matching Highscores_Nav ignoring
            // Back then.
            if (SaveGameRequested == 0)
            {
                spriteBatch.Draw(image_control_back, new Vector2(1152 - image_control_back.Width, 648 - image_control_back.Height / 2), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1, SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, "BACK", new Vector2(1152 - image_control_back.Width - 5 - Font.MeasureString("BACK").X * 0.75f, 648 - image_control_back.Height / 2 + 2), Color.Black, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Polled on each frame once the run is over. If the score beats the lowest entry, Entered
        /// and New are set and the keyboard opens, defaulting to the gamertag or Player n; later
        /// calls poll it. On completion the lowest entry is replaced and the table sorted; the next
        /// call clears New, which turns Entered into a 30-frame save request and a fade to the
        /// table. A score that does not qualify fades straight to Title.
        /// </summary>
        private void Highscores_Name_Entry()
        {
            // New is reset only while no keyboard is pending, so it stays true across the frames
            // in which the keyboard is open.
            if (Highscore.Keyboard_Result == null)
            {
                Highscore.New = false;
                if (!Highscore.Entered)
                {
                    if (Score > Highscore.Score[Highscore.Score.Length - 1].Score)
                    {
                        Highscore.Entered = true;
                        Highscore.New = true;
                    }
                }
            }

            // Entered with New cleared means an entry just finished: the save is requested, and
            // Entered is dropped so the request is made a single time.
            if (!Highscore.New && Highscore.Entered)
            {
                Highscore.Entered = false;
                SaveGameRequested = 30;
            }

            if (Highscore.New)
            {
                if (Highscore.Keyboard_Result == null)
                {
                    // If the keyboard cannot be opened, Entered is dropped; the next call then
                    // clears New and fades to Title without saving.
                    try
                    {
                        if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null) Highscore.Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", "Player " + (Primary_Pad + 1), null, null);
                        else Highscore.Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag, null, null);
                    }
                    catch
                    { Highscore.Entered = false; }
                }
                else
                {
                    if (Highscore.Keyboard_Result.IsCompleted)
                    {
                        string Name = Guide.EndShowKeyboardInput(Highscore.Keyboard_Result);
                        // A null name falls back to the same default the keyboard offered.
                        if (Name == null)
                        {
                            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null) Name = "Player " + (Primary_Pad + 1);
                            else Name = Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag;
                        }
                        // Names are cut to 15 characters.
                        if (Name.Length > 15) Name = Name.Remove(15, Name.Length - 15);

                        // Example: with a lowest entry of 100 and a score of 500, slot 9 becomes
                        // 500 and the descending sort moves it up to its rank.
                        if (Score > Highscore.Score[Highscore.Score.Length - 1].Score)
                        {
                            Highscore.Score[Highscore.Score.Length - 1].Name = Name;
                            Highscore.Score[Highscore.Score.Length - 1].Score = Score;
                            Highscore.Score[Highscore.Score.Length - 1].Difficulty = Difficulty;

                            List<score> Order = new List<score>();
                            for (int ix = 0; ix < Highscore.Score.Length; ix++) Order.Add(Highscore.Score[ix]);

                            //Sorts board because only lowest item is changed
                            Order.Sort((s1, s2) => s2.Score.CompareTo(s1.Score));

                            for (int ix = 0; ix < Highscore.Score.Length; ix++)
                                Highscore.Score[ix] = Order[ix];
                        }
                        // Clearing the result lets the next call reset New and request the save.
                        Highscore.Keyboard_Result = null;
                    }
                }
            }
            // While the keyboard is open New is true and no fade starts; the 30 test catches the
            // call that has just requested the save.
            if (!Highscore.New || SaveGameRequested == 30)
            {
                if (SaveGameRequested == 30) FadeTo(state.Highscores);
                else FadeTo(state.Title);
            }
        }

        /// <summary>
        /// Left-pads the score with zeros to five characters by cutting as many zeros as the score
        /// has digits. Example: 1234 leaves one zero, giving 01234; 0 gives 00000.
        /// </summary>
        private void Update_Score_Display()
        {
            string Digits = Score.ToString();
            Score_Display = "00000";
            Score_Display = Score_Display.Remove(Score_Display.Length - Digits.Length, Digits.Length);
            Score_Display += Digits;
        }

        /// <summary>
        /// Button-face menu matching Title_Nav's short branch: A plays, Y opens the covers screen,
        /// B toggles the music, and X unlocks in trial mode only; rows are 40 px apart from y 400.
        /// </summary>
        private void Draw_Main_Menu_Short()
        {
            int X = 500;
            int X2 = X + 30;
            int Y = 40;
            int Menu_Y = 400;

            spriteBatch.Draw(image_control_a, new Vector2(X, Menu_Y), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "Play", new Vector2(X2, Menu_Y), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

            spriteBatch.Draw(image_control_y, new Vector2(X, Menu_Y + Y), null, Color.White, 0, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "Brightfield Studio", new Vector2(X2, Menu_Y + Y), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

            if (Guide.IsTrialMode)
            {
                spriteBatch.Draw(image_control_b, new Vector2(X, Menu_Y + Y * 2), null, Color.White, 0, new Vector2(image_control_b.Width / 2, image_control_b.Height / 2), 1, SpriteEffects.None, 0);
                if (Music_Is_On) spriteBatch.DrawString(Font, "Music (on)", new Vector2(X2, Menu_Y + Y * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                else spriteBatch.DrawString(Font, "Music (off)", new Vector2(X2, Menu_Y + Y * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_control_x, new Vector2(X, Menu_Y + Y * 3), null, Color.White, 0, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1, SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, "Unlock Full Game", new Vector2(X2, Menu_Y + Y * 3), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
            }
            else
            {
                spriteBatch.Draw(image_control_b, new Vector2(X, Menu_Y + Y * 2), null, Color.White, 0, new Vector2(image_control_b.Width / 2, image_control_b.Height / 2), 1, SpriteEffects.None, 0);
                if (Music_Is_On) spriteBatch.DrawString(Font, "Music (on)", new Vector2(X2, Menu_Y + Y * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                else spriteBatch.DrawString(Font, "Music (off)", new Vector2(X2, Menu_Y + Y * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Each item is drawn in black and again in white 1 px down and right, giving a shadow;
        /// rows are 40 px apart from y 325, and the pointer left of the selected row wobbles by
        /// sin(Pulse), at most 1 px.
        /// </summary>
        private void Draw_Main_Menu_Long()
        {
            int X = 450;
            int Y = 40;
            int Menu_Y = 325;

            for (int ix = 0; ix < Menu_Items.Length; ix++)
            {
                // The music item is recognised by its text to add its on or off state, so renaming
                // it in Menu_Items would drop the state from the label.
                if (Menu_Items[ix] == "Music")
                {
                    if (Music_Is_On)
                    {
                        spriteBatch.DrawString(Font, Menu_Items[ix] + " (on)", new Vector2(X, ix * Y + Menu_Y), Color.Black, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                        spriteBatch.DrawString(Font, Menu_Items[ix] + " (on)", new Vector2(X + 1, ix * Y + Menu_Y + 1), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.DrawString(Font, Menu_Items[ix] + " (off)", new Vector2(X, ix * Y + Menu_Y), Color.Black, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                        spriteBatch.DrawString(Font, Menu_Items[ix] + " (off)", new Vector2(X + 1, ix * Y + Menu_Y + 1), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    spriteBatch.DrawString(Font, Menu_Items[ix], new Vector2(X, ix * Y + Menu_Y), Color.Black, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, Menu_Items[ix], new Vector2(X + 1, ix * Y + Menu_Y + 1), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                }

                if (ix == Menu_Selection) spriteBatch.Draw(image_menu_pointer, new Vector2(X - image_menu_pointer.Width - 5 + (float)Math.Sin(Pulse), ix * Y + Menu_Y - image_menu_pointer.Height / 2), Color.White);
            }
        }

        /// <summary>
        /// Only records the destination; FadeScreen makes the switch. A second call before the
        /// switch replaces the destination.
        /// </summary>
        private void FadeTo(state next_state)
        {
            TargetState = next_state;
            Fade_Target = Fade_Speed;
        }

        /// <summary>
        /// Runs once per Draw and stands still while a save counts down. Fading out, Fade climbs to
        /// Fade_Target; at the top State becomes TargetState, that state's init runs and
        /// Fade_Target drops to 0, after which Fade falls back to 0. With a speed of 15, a
        /// transition takes 15 frames out and 15 back.
        /// </summary>
        private void FadeScreen()
        {
            if (SaveGameRequested == 0)
            {
                if (Fade < Fade_Target)
                {
                    Fade++;
                    if (Fade >= Fade_Target)
                    {
                        Fade = Fade_Target;
                        State = TargetState;

                        // The init runs while the screen is fully black, before the new state's
                        // first drawn frame.
                        if (State == state.SDG) SDG_Init();
                        if (State == state.Title) Init_Title();
                        if (State == state.Play) Init_Level();
                        if (State == state.Highscores) Highscores_Init();

                        Fade_Target = 0;
                    }
                }
                else if (Fade >= Fade_Target)
                {
                    // Fade counts back down to 0; the clamp also holds it at 0 on frames when
                    // nothing is fading.
                    Fade--;
                    if (Fade <= Fade_Target) Fade = Fade_Target;
                }
            }
        }

        /// <summary>
        /// Pauses the music and the video only if they are running, so UnPause_Game resumes just
        /// what was paused here.
        /// </summary>
        private void Pause_Game()
        {
            if (Music.IsPlaying) Music.Pause();
            if (player.State == MediaState.Playing) player.Pause();

            Pause = true;
        }
        /// <summary>
        /// Resumes only what is paused and clears both pause flags.
        /// </summary>
        private void UnPause_Game()
        {
            if (Music.IsPaused) Music.Resume();
            if (player.State == MediaState.Paused) player.Resume();

            Pause = false;
            Guide_Paused = false;
        }

        /// <summary>
        /// Queues a Guide message box: the fields are stored, and Requested makes Error_Show open
        /// it on the next frame the Guide is not visible. The title text also chooses how
        /// Error_Show handles the answer, and each call overwrites any request still pending.
        /// </summary>
        private void Error_Call(PlayerIndex player, string title, string text, List<string> buttons, MessageBoxIcon alert)
        {
            Error.Player = player;
            Error.Show = true;
            Error.Requested = true;
            Error.Title = title;
            Error.Text = text;
            Error.Buttons = buttons;
            Error.Alert = alert;
        }
        /// <summary>
        /// Works over several frames: open the box once the Guide is not visible, then wait for the
        /// result to complete and act on it by title. Until Show clears, Update runs no navigation.
        /// </summary>
        private void Error_Show()
        {
            if (Error.Show)
            {
                if (!Guide.IsVisible)
                {
                    if (Error.Requested)
                    {
                        // If opening throws, Requested stays set and the next frame tries again.
                        try
                        {
                            Error.Result = Guide.BeginShowMessageBox(Error.Player, Error.Title, Error.Text, Error.Buttons, 0, Error.Alert, null, null);
                            Error.Requested = false;
                        }
                        catch { }
                    }
                }

                if (!Error.Requested)
                {
                    if (Error.Result.IsCompleted)
                    {
                        int? Selection = null;

                        // Button 1 of the WARNING box stops the video and returns to Title; a null
                        // result or button 0 keeps playing.
                        if (Error.Title == "WARNING")
                        {
                            Selection = Guide.EndShowMessageBox(Error.Result);
                            if (Selection != null) if (Selection.Value == 1)
                                {
                                    player.Stop();
                                    FadeTo(state.Title);
                                }
                        }
                        else if (Error.Title == "Select Storage Device" || Error.Title == "Memory Unit Removed")
                        {
                            // These titles mark the data as not loaded and the selector as not
                            // started; Memory Unit Removed also sets No_Load, which keeps Draw's
                            // LOADING bar hidden.
                            if (Error.Title == "Memory Unit Removed") Error.No_Load = true;
                            DataLoaded = false;
                            StorageDeviceSelected = false;
                        }
                        else Guide.EndShowMessageBox(Error.Result);

                        // Clearing Show lets navigation resume on the next frame.
                        Error.Show = false;
                    }
                }
            }
        }

        //Save/Load
        //save
        private void SaveData()
        {
            // Opens the container in a blocking way, replaces the file and writes the XML. A
            // failure closes the file and the container and is shown in a message box.
            try
            {
                IAsyncResult result = Storage_Device.BeginOpenContainer(File_Name, null, null);
                result.AsyncWaitHandle.WaitOne();
                using StorageContainer container = Storage_Device.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();
                string filename = File_Name + ".sav";

                if (container.FileExists(filename)) container.DeleteFile(filename);

                using System.IO.Stream file = container.CreateFile(filename);
                System.Xml.Serialization.XmlSerializer serialize = new System.Xml.Serialization.XmlSerializer(typeof(SaveGameData));

                // Save_Set runs just before serializing, so the file gets the table as it stands
                // at this moment.
                Save_Set();

                serialize.Serialize(file, savegamedata);
                file.Close();
                container.Dispose();
            }
            catch
            {
                Error_Call((PlayerIndex)Primary_Pad, "Save Failed", "Your highscores could not be saved to the Storage Device", new List<string> { "Ok" }, MessageBoxIcon.Warning);
            }
        }

        //load
        private void LoadData()
        {
            // Called on each navigating frame by Check_Profile until DataLoaded is set. The first
            // call starts the device selector, later calls wait for it, and once it completes the
            // container is opened by blocking and the save is read in that same call.
            try
            {
                //Show Drive Prompt
                if (!StorageDeviceSelected)
                {
                    Selector_Result = StorageDevice.BeginShowSelector((PlayerIndex)Primary_Pad, null, null);
                    StorageDeviceSelected = true;
                }
                else if (Selector_Result.IsCompleted)
                {
                    // A device already chosen is kept; the selector's result is read only when
                    // there is none.
                    if (Storage_Device == null) Storage_Device = StorageDevice.EndShowSelector(Selector_Result);

                    Container_Result = Storage_Device.BeginOpenContainer(File_Name, null, null);
                    Container_Result.AsyncWaitHandle.WaitOne();
                    Storage_Container = Storage_Device.EndOpenContainer(Container_Result);
                    Container_Result.AsyncWaitHandle.Close();
                    string filename = File_Name + ".sav";

                    //No savegame file.
                    if (!Storage_Container.FileExists(filename))
                    {
                        // No save yet: an empty file is created, the table is reset to
                        // placeholders, and a save 30 frames later writes them into the file.
                        Storage_Container.CreateFile(filename).Close();

                        Create_Set();
                        SaveGameRequested = 30;

                        Storage_Container.Dispose();
                        DataLoaded = true;
                        return;
                    }

                    using System.IO.Stream stream = Storage_Container.OpenFile(filename, System.IO.FileMode.Open);
                    System.Xml.Serialization.XmlSerializer deserialize = new System.Xml.Serialization.XmlSerializer(typeof(SaveGameData));
                    // Replaces savegamedata with the file's object; Load_Set then copies its ten
                    // entries into Highscore and rebuilds the display text.
                    savegamedata = (SaveGameData)deserialize.Deserialize(stream);

                    Load_Set();

                    stream.Close();
                    Storage_Container.Dispose();
                    DataLoaded = true;
                }
            }
            catch
            {
                // The message depends on how far loading got: no container request means no usable
                // device came from the selector; a request without a container means the open
                // failed; otherwise the file could not be read. Each case sends the player back to
                // PRESS START.
                if (Container_Result == null)
                {
                    Error_Call((PlayerIndex)Primary_Pad, "Load Cancelled", "A Storage Device is required to play this game", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                }
                else if (Storage_Container == null)
                {
                    Error_Call((PlayerIndex)Primary_Pad, "Load Interrupted", "The Storage Device was removed while loading", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                }
                else
                {
                    Storage_Container.Dispose();
                    Error_Call((PlayerIndex)Primary_Pad, "Save Corrupt", "Your SAVE file may have become corrupted.  Return to the Dashboard and delete " + File_Name + " from your Storage Device", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                }
                Press_Start = true;
                FadeTo(state.Title);
            }
        }

        /// <summary>
        /// Resets every entry to the dotted name, score 0 and Easy.
        /// </summary>
        private void Create_Set()
        {
            for (int h = 0; h < Highscore.Score.Length; h++)
            {
                Highscore.Score[h].Name = "........";
                Highscore.Score[h].Score = 0;
                Highscore.Score[h].Difficulty = difficulty.Easy;
            }
        }
        /// <summary>
        /// Copies fields rather than entries, so Highscore keeps its own score objects;
        /// savegamedata.Scores is read at each of Highscore's ten indexes.
        /// </summary>
        private void Load_Set()
        {
            for (int h = 0; h < Highscore.Score.Length; h++)
            {
                Highscore.Score[h].Name = savegamedata.Scores[h].Name;
                Highscore.Score[h].Score = savegamedata.Scores[h].Score;
                Highscore.Score[h].Difficulty = savegamedata.Scores[h].Difficulty;
            }
            Highscores_Init();
        }
        /// <summary>
        /// Copies the table into savegamedata field by field, for SaveData to serialize.
        /// </summary>
        private void Save_Set()
        {
            for (int h = 0; h < Highscore.Score.Length; h++)
            {
                savegamedata.Scores[h].Name = Highscore.Score[h].Name;
                savegamedata.Scores[h].Score = Highscore.Score[h].Score;
                savegamedata.Scores[h].Difficulty = Highscore.Score[h].Difficulty;
            }
        }

        /// <summary>
        /// Root object for XmlSerializer, which needs the public parameterless constructor and
        /// serializes public fields; Scores holds the ten entries in table order.
        /// </summary>
        public class SaveGameData
        {
            public score[] Scores = new score[10];

            public SaveGameData() { }
        }

        //profiles
        private void Check_Profile()
        {
            // Acts only after Start and outside the Load state. A missing or guest profile on the
            // primary pad sends the player back to PRESS START with either a guest warning or the
            // sign-in panel; otherwise LoadData runs until the data is loaded, and a disconnected
            // device later sends the player back as well.
            if (Uses_Data)
            {
                if (!Press_Start && State != state.Load)
                {
                    if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null || Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest)
                    {
                        Press_Start = true;
                        FadeTo(state.Title);
                        // A guest gets a message box; an empty slot gets ShowSignIn with one pane
                        // and no online requirement.
                        if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest)
                            Error_Call((PlayerIndex)Primary_Pad, "Guest Profile", "This game cannot be played using a GUEST profile.", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                        else
                            Guide.ShowSignIn(1, false);
                    }
                    else if (!DataLoaded) LoadData();
                    else if (!Storage_Device.IsConnected)
                    {
                        Press_Start = true;
                        FadeTo(state.Title);
                    }
                }
            }
        }

        //trial mode
        private void Check_Trial_Mode()
        {
            // I_Bought_The_Game limits this to a single switch, on purchase or on the first frame
            // of a full copy. The unlock item goes, the selection resets so it cannot point past
            // the new end, and a pending buy offer is dropped.
            if (!Guide.IsTrialMode)
            {
                if (!I_Bought_The_Game)
                {
                    Menu_Selection = 0;
                    I_Bought_The_Game = true;
                    Buy_Game = false;
                    Menu_Items = new string[] { "Easy", "Medium", "Hard", "Highscores", "Music", "Brightfield Studio" };
                }
            }
        }

        //Back
        private bool Back_Pressed;
        /// <summary>
        /// Records that the menu has already been switched to the full version.
        /// </summary>
        private bool I_Bought_The_Game;

        //Pause
        private bool Pause;
        /// <summary>
        /// Set when the Guide forced the pause; Update lifts only that kind automatically, and
        /// Play_Draw shows no pause bar for it.
        /// </summary>
        private bool Guide_Paused;
        /// <summary>
        /// Index of the pad that pressed Start; after Start it drives input, profile checks,
        /// storage and Guide calls.
        /// </summary>
        private int Primary_Pad;
        private int Secondary_Pad;
        /// <summary>
        /// State that FadeScreen switches to at full black.
        /// </summary>
        private state TargetState;
    }
}

/*
 * Runs the whole game as a frame-driven state machine: Update sends each frame to one navigation
 * method chosen by State, and Draw sends it to the matching draw method, with every screen sharing
 * the fields below. Screen changes go through FadeTo, which only records a target; FadeScreen,
 * called from Draw, raises a black overlay, switches State, runs that screen's init method and
 * lowers the overlay again, and no screen logic runs until the fade is over. Message boxes,
 * sign-in checks and the storage load take priority each frame, and a pending save freezes input
 * and fades alike. High scores live in Highscore and are copied to and from savegamedata, which is
 * written to a storage container as XML.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

using System.Xml.Serialization; // included to facilitate save game functionality
using System.IO; // included to facilitate save game functionality

namespace Boogeyman
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// The game begins in Load. After that, State changes only inside FadeScreen, including the
        /// Init_Title it calls, so every screen switch goes through a fade.
        /// </summary>
        state State = state.Load;
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Scratch value: each navigation method overwrites it with the pad it reads this frame, so
        /// it only means something within one method.
        /// </summary>
        GamePadState Control;
        /// <summary>
        /// Holds at most one pending message box. Error_Call fills it, and Update runs no screen
        /// logic while Error.Show is true.
        /// </summary>
        error Error = new error();
        /// <summary>
        /// The screen FadeScreen switches to when the fade-out reaches full black; only FadeTo sets
        /// it.
        /// </summary>
        state TargetState;
        /// <summary>
        /// Carousel state for the MIROVIA screen: current cover index, slide progress and zoom
        /// timer. MIROVIA_Init resets only the index and the strip sizes on each entry; the other
        /// fields carry over.
        /// </summary>
        CameraZoomState MIROVIA = new CameraZoomState();
        /// <summary>
        /// Table of high-score entries with their display strings and scales. Init_Game fills Score
        /// with fresh entries, and Create_Set, Load_Set and Highscores_Name_Entry change them in
        /// place.
        /// </summary>
        highscore Highscore = new highscore(false);
        SpriteFont Font;
        /// <summary>
        /// Points for the current run: reset in Init_Title and raised by one per frame while the
        /// leftover level time drains after a win.
        /// </summary>
        int Score;
        /// <summary>
        /// True once LoadData has finished with a device selection; the title menu and its banner
        /// wait for it.
        /// </summary>
        bool DataLoaded;
        /// <summary>
        /// Set by Check_Profile once the primary pad has a signed-in gamer, and cleared when Start
        /// is pressed at the title so the sign-in checks start over.
        /// </summary>
        bool Signed_In;
        #region "Save Game Functions"
        /// <summary>
        /// When false, the sign-in, storage and save checks are bypassed, and the menu opens
        /// straight after Start.
        /// </summary>
        bool Uses_Data = true;
        /// <summary>
        /// Serialized as XML by LoadData and SaveData. Its ten entries mirror Highscore.Score
        /// through Load_Set and Save_Set, so Highscore.Score must not hold more than ten entries.
        /// </summary>
        [Serializable]
        public class SaveGameData
        {
            public score[] Scores = new score[10];
        }
        SaveGameData savegamedata = new SaveGameData();
        StorageDevice storagedevice;
        /// <summary>
        /// Name of the storage container; the save file inside it is this name plus ".sav".
        /// </summary>
        string File_Name = "Boogyman_Save";
        /// <summary>
        /// Result of the storage device selector opened by LoadData; SaveData checks that it has
        /// completed before writing.
        /// </summary>
        IAsyncResult iasyncresult;
        FileStream filestream;
        StorageContainer container;
        /// <summary>
        /// True from the moment LoadData opens the selector until a failure or a storage message
        /// box resets it, so the selector is opened once and then polled.
        /// </summary>
        bool StorageDeviceSelected;
        /// <summary>
        /// Frame countdown for a pending save. Update writes the file when the count reaches 1 and
        /// then lets it fall to 0, so a request of 30 shows SAVING for 29 frames before the write.
        /// While it is nonzero, no screen logic runs and FadeScreen holds the fade.
        /// </summary>
        int SaveGameRequested;
        #endregion
        /// <summary>
        /// Gamertag of the profile that started the session; Check_Profile and UnPause_Game compare
        /// the pad's current gamer against it.
        /// </summary>
        string Primary_Player_Name;
        #region "Audio Variables"
        /// <summary>
        /// Two separate XACT categories. The B button on the title zeroes only Music, while
        /// Play_Music sets the Music_Box volume on its own.
        /// </summary>
        AudioCategory Volume, Volume_Music_Box;
        AudioEngine MyAudioEngine;
        WaveBank MyWaveBank;
        SoundBank MySoundBank;
        /// <summary>
        /// A stopped XNA cue cannot be played again, so whenever one of these is stopped, a new one
        /// is fetched from the sound bank.
        /// </summary>
        Cue Music, Music_Box, Scrape;
        /// <summary>
        /// Play_Music walks Playlist, a shuffled copy of Tracks built by Create_Playlist, with
        /// Track as the index of the next entry.
        /// </summary>
        string[] Tracks = new string[] { "track0", "track1", "track2" };
        int Track;
        List<string> Playlist;
        #endregion
        #region "Texture2D Images"
        Texture2D image_help, image_box, image_control_lb, image_mirovia_bar, image_mirovia_back, image_mirovia_arrow, image_mirovia_controls, image_mirovia_logo, image_mirovia_coin, image_control_a, image_control_b, image_control_x, image_control_y, image_control_back, image_menu_pointer, videoTexture, image_volume0, image_volume1, image_video_title, image_upsell;
        /// <summary>
        /// Caption for each cover on the MIROVIA screen, indexed by MIROVIA.Image. It must keep one
        /// entry for each of the 36 image_covers.
        /// </summary>
        string[] Titles = new string[] { "A Killer's Dream", "Crisis Nuclear Holocaust", "Mirror", "Advanced Rock Paper Scissors", "Arrow Run", "Bed Time Nursery Rhymes", "Blow", "Cassie's Corner", "Drop Zone", "Head Shot", "Head Shot 2", "Head Shot Z", "The Secret To The Perfect Pickup Line", "Reef Rave", "The Drinking Game", "The Headsman", "Wacky Water Fun", "War: The Card Game Advanced", "Who Did I Date Last Night?", "Don't Be Nervous Talking To Girls", "Hotel Danger", "Boom Chick Chick", "Mind Warp", "Murder On Snake Road", "Asylum", "Hockey Fights", "Toad Man's Bizarre Quest", "Catch Me If You Can", "Johnny's Minefield", "Johnny's Skydiving Lessons", "Ranger", "Try Not To Fart", "RAID", "So Many Girls So Little Time", "Game 35", "Outbreak On Uranus" };
        /// <summary>
        /// Filled from "MIROVIA/cover (0)" through "cover (35)" by Load; MIROVIA_Init and
        /// MIROVIA_Draw size the carousel from this length.
        /// </summary>
        Texture2D[] image_covers = new Texture2D[36];
        #endregion
        #region "Game Navigation"
        /// <summary>
        /// Each *_Pressed flag latches a button after it acts and is cleared only when that button
        /// is seen released, so holding a button triggers it once. Guide_Paused marks a pause
        /// caused by the Guide overlay rather than by Start.
        /// </summary>
        bool Back_Pressed, Start_Pressed, LB_Pressed, A_Pressed, B_Pressed, X_Pressed, Y_Pressed, Move_Pressed, I_Bought_The_Game, Pause, Guide_Paused, Is_Guest;
        /// <summary>
        /// Primary_Pad is the pad that pressed Start at the title; every later screen reads only
        /// that pad.
        /// </summary>
        int Primary_Pad, Secondary_Pad;
        #endregion
        #region "Screen Construction"
        /// <summary>
        /// Fade is the alpha of the black overlay, from 0 to 255. FadeTarget is 255 while fading
        /// out and 0 otherwise. Update runs screen logic only when both are 0.
        /// </summary>
        int Fade, FadeTarget;
        #endregion
        #region "Title"
        /// <summary>
        /// Press_Start is true while the title waits for Start, and false once a pad has claimed
        /// the session and the menu is shown.
        /// </summary>
        bool Press_Start = true, Music_Is_On = true, Menu_Short = true;
        /// <summary>
        /// Number of Update calls Load waits before loading content; Draw shows the LOADING screen
        /// during that time.
        /// </summary>
        int Load_Wait = 3;
        /// <summary>
        /// Phase fed to Math.Sin to make PRESS START pulse; it advances 0.1 per frame.
        /// </summary>
        float Pulse;
        string[] Menu_Items = new string[] { "Play", "How To Play", "Music", "Lantern Bay Studio", "Unlock Full Game" };
        Color Text_Color = Color.White;
        #endregion
        #region "Splash Screen"
        /// <summary>
        /// Counts frames on the splash screen.
        /// </summary>
        int Splash_Counter;
        /// <summary>
        /// Rotation in degrees of the spinning coin shared by the splash and MIROVIA screens;
        /// Update advances it one degree per frame.
        /// </summary>
        float Coin;
        #endregion
        #region "Level"
        /// <summary>
        /// Per-level object lists, rebuilt by Init_Level.
        /// </summary>
        List<Child> Kid = new List<Child>();
        List<light> Light = new List<light>();
        List<Sparkle> Star = new List<Sparkle>();
        List<teddy> Teddy = new List<teddy>();
        /// <summary>
        /// Every level image index appears once here, in shuffled order; Init_Title rebuilds it for
        /// each run.
        /// </summary>
        List<int> Background = new List<int>();
        /// <summary>
        /// Pause_Counter cycles from 0 to 30 while paused. PAUSE is drawn while it is under 15, so
        /// the word blinks.
        /// </summary>
        int Menu_Selection, Pause_Counter;
        #endregion
        #region "Intro Movie"
        Microsoft.Xna.Framework.Media.Video video;
        /// <summary>
        /// Plays the video shown behind the pause menu. Play_Nav starts it on pause, and
        /// UnPause_Game or the quit prompt stops it.
        /// </summary>
        Microsoft.Xna.Framework.Media.VideoPlayer player = new Microsoft.Xna.Framework.Media.VideoPlayer();
        /// <summary>
        /// Holds the texture of renderTarget after each pass of the darkness mask.
        /// </summary>
        Texture2D image_renderTarget;
        Texture2D image_light;
        /// <summary>
        /// The 1280x720 surface the darkness mask is built in, created once by Init_Game.
        /// </summary>
        RenderTarget2D renderTarget;
        Effect effect;
        #endregion
        #region "Play Screen"
        /// <summary>
        /// Room backgrounds "level0" to "level15"; Background decides the order they are used in.
        /// </summary>
        Texture2D[] image_level = new Texture2D[16];
        Texture2D image_bed, image_clothes, image_head, image_eyes, image_hands, image_boogyman, image_boogy_eyes, image_head_big, image_hand_big, image_bed_frame, image_boogy_white, image_glow, image_teddy;
        /// <summary>
        /// Per-level actors and effects, replaced by fresh instances in Init_Level or Init_Title.
        /// </summary>
        boogey Boogey = new boogey();
        MusicFader Box = new MusicFader();
        popup Popup = new popup();
        scare Scare = new scare();
        #endregion
        #region "Highscores"
        Texture2D image_highscores, image_title_back, image_title_bed_back, image_title_bed_front, image_slat, image_slat_v, image_title_name;
        /// <summary>
        /// True until Init_Title first runs, so the title plays the capture animation only on its
        /// first visit.
        /// </summary>
        bool Title_Intro = true;
        #endregion
        #region "Help Screen"
        Texture2D image_help_hold, image_help_time, image_help_light, image_help_toys;
        #endregion
        #region "Game Over"
        Texture2D image_gameover;
        Texture2D image_scare;
        /// <summary>
        /// Drives the timed head-and-hands animation run by Capture_Move and Capture_Draw, both on
        /// the first title visit and after a level is won.
        /// </summary>
        capture Capture;
        /// <summary>
        /// Show_Hold, Show_Time, Show_Light and Show_Toys make each tutorial popup appear once per
        /// run from the title. Unlock_Game raises the buy prompt that halts play in trial mode
        /// after a scare.
        /// </summary>
        bool Lose, Win, Enter_Highscores, Show_Hold, Show_Time, Show_Light, Show_Toys, Unlock_Game;
        /// <summary>
        /// Closest_Bed is the index of the nearest uncaptured kid, or -1. Timer_Max is the level
        /// time in frames: 3600, about a minute at XNA's default 60 updates per second. Top_Margin
        /// is the height of the timer bar, which the playfield leaves free at its top. Back_Num
        /// indexes Background.
        /// </summary>
        int Closest_Bed, Level, Timer_Max = 3600, Top_Margin = 5, Peek_Delay, Back_Num, Time_Flash, Vib_Counter;
        /// <summary>
        /// Light_Delay counts down from Light_Delay_Max while the room darkens at the start of a
        /// level, and counts back up to it after a loss while the darkness lifts. Timer is the
        /// level time left, in frames.
        /// </summary>
        float Light_Delay, Light_Delay_Max, Timer;
        /// <summary>
        /// Title_Position drifts toward Title_Target. Its offset from (640, 360) drives the
        /// parallax of every title layer.
        /// </summary>
        Vector2 Title_Position, Title_Target;
        string Score_Display;
        #endregion
        /// <summary>
        /// Requests a 1280x720 back buffer, which every hard-coded coordinate in the draw methods
        /// assumes. It also adds the GamerServicesComponent that the Guide, Gamer and storage calls
        /// rely on.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
        }
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Loads the XACT engine, wave bank and sound bank. Init_Title stops and replaces all
            // three cues fetched here each time the title is entered.
            MyAudioEngine = new AudioEngine(@"Content\audio.xgs");
            MyWaveBank = new WaveBank(MyAudioEngine, @"Content\Wave Bank.xwb");
            MySoundBank = new SoundBank(MyAudioEngine, @"Content\Sound Bank.xsb");
            Volume = MyAudioEngine.GetCategory("Music");
            Volume_Music_Box = MyAudioEngine.GetCategory("Music_Box");
            Music = MySoundBank.GetCue(Tracks[0]);
            Music_Box = MySoundBank.GetCue("musicbox");
            Scrape = MySoundBank.GetCue("scrape");
            base.Initialize();
        }
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Only the font and the backdrop of the LOADING screen are loaded here. Everything
            // else waits for Load, so that screen can be shown first.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Font = Content.Load<SpriteFont>("Font");
            image_upsell = Content.Load<Texture2D>("upsell");
        }
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // A pending message box is served first. While it is shown, or while the Guide is
            // open, no screen logic runs.
            if (Error.Show) Error_Show();
            if (!Error.Show && !Guide.IsVisible)
            {
                // A save request blocks all input and logic until its countdown reaches 0.
                if (SaveGameRequested > 0)
                {
                    if (SaveGameRequested == 1) SaveData();
                    SaveGameRequested--;
                }
                else
                {
                    // Screen logic waits until any fade has fully finished, so a screen never acts
                    // while it is fading out or in.
                    if (Fade == 0 && FadeTarget == 0)
                    {
                        // Profile and trial checks run ahead of the screen, so a sign-out or a
                        // purchase is seen before input is handled.
                        Check_Profile();
                        Check_Trial_Mode();
                        // Any state not listed here, which means Play, goes to Play_Nav.
                        if (State == state.Load) Load();
                        else if (State == state.Splash) Splash_Nav();
                        else if (State == state.Title) Title_Nav();
                        else if (State == state.MIROVIA) MIROVIA_Nav();
                        else if (State == state.Highscores) Highscores_Nav();
                        else if (State == state.Help) Help_Nav();
                        else Play_Nav();
                    }
                }
            }
            // The coin spins one degree per frame, only on the two screens that draw it, and wraps
            // at 360.
            if (State == state.Splash || State == state.MIROVIA)
            {
                Coin++;
                if (Coin == 360) Coin = 0;
            }
            // Opening the Guide during play pauses the game and marks the pause as Guide_Paused.
            // When the Guide closes, only that kind of pause is lifted here. UnPause_Game can
            // refuse, for example after the storage device is removed, and then the game stays
            // paused.
            if (Guide.IsVisible == true && State == state.Play && Pause == false)
            {
                Guide_Paused = true;
                Pause_Game();
            }
            if (Guide.IsVisible == false && State == state.Play && Pause == true && Guide_Paused == true)
            {
                UnPause_Game();
            }
            // XACT needs Update every frame for cues and category volumes to take effect.
            MyAudioEngine.Update();
            base.Update(gameTime);
        }
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Every screen is drawn inside this one SpriteBatch. Play_Draw ends it and begins it
            // again while it builds the darkness mask.
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            // During Load, the upsell image serves as the loading backdrop.
            if (State == state.Load)
            {
                spriteBatch.Draw(image_upsell, Vector2.Zero, Color.White);
                spriteBatch.DrawString(Font, "LOADING", new Vector2(640, 485), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            }
            else if (State == state.Title) Title_Draw();
            else if (State == state.Splash) Splash_Draw();
            else if (State == state.MIROVIA) MIROVIA_Draw();
            else if (State == state.Highscores) Highscores_Draw();
            else if (State == state.Help) Help_Draw();
            else Play_Draw();
            // Status banners are drawn over every screen: SAVING while a save counts down, and
            // LOADING once the menu has been requested but the storage load has not finished.
            if (Uses_Data == true)
            {
                if (SaveGameRequested > 0)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "SAVING", new Vector2(640, 360), Color.White, 0, new Vector2(Font.MeasureString("SAVING").X / 2, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);
                }
                // No_Load suppresses the banner after a removed memory unit, when LoadData accepts
                // the new device without reading it.
                if (Signed_In == true && Press_Start == false && DataLoaded == false && Error.No_Load == false)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "LOADING", new Vector2(640, 360), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);
                }
            }
            // FadeScreen advances the fade once per Draw call and may switch State and run an init
            // method, so the overlay drawn next already uses the updated Fade.
            FadeScreen();
            if (Fade > 0) spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), new Color(0, 0, 0, (byte)Fade));
            spriteBatch.End();
            base.Draw(gameTime);
        }
        /// <summary>
        /// Waits Load_Wait Update calls, during which Draw shows the LOADING screen. It then loads
        /// every texture, the shader and the video in one frame, sets up the game and starts the
        /// fade to the splash. Update calls this only while no fade is running, and FadeTo raises
        /// FadeTarget at once, so the loads run only once.
        /// </summary>
        void Load()
        {
            if (Load_Wait == 0)
            {

                effect = Content.Load<Effect>("effect");
                video = Content.Load<Microsoft.Xna.Framework.Media.Video>("video");

                image_scare = Content.Load<Texture2D>("scare");

                image_gameover = Content.Load<Texture2D>("gameover");

                image_help_hold = Content.Load<Texture2D>("help_hold");
                image_help_time = Content.Load<Texture2D>("help_time");
                image_help_light = Content.Load<Texture2D>("help_light");
                image_help_toys = Content.Load<Texture2D>("help_toys");

                image_highscores = Content.Load<Texture2D>("highscores");

                image_teddy = Content.Load<Texture2D>("teddy");

                image_title_name = Content.Load<Texture2D>("title_name");
                image_slat_v = Content.Load<Texture2D>("slat_v");
                image_slat = Content.Load<Texture2D>("slat");
                image_title_back = Content.Load<Texture2D>("title_back");
                image_title_bed_back = Content.Load<Texture2D>("title_bed_back");
                image_title_bed_front = Content.Load<Texture2D>("title_bed_front");

                image_boogy_white = Content.Load<Texture2D>("boogy_white");
                image_glow = Content.Load<Texture2D>("glow");
                image_bed_frame = Content.Load<Texture2D>("bed_frame");
                image_hand_big = Content.Load<Texture2D>("hand_big");
                image_head_big = Content.Load<Texture2D>("head_big");
                image_boogy_eyes = Content.Load<Texture2D>("boogy_eyes");
                image_boogyman = Content.Load<Texture2D>("boogyman");
                image_hands = Content.Load<Texture2D>("hands");
                image_eyes = Content.Load<Texture2D>("eyes");
                image_head = Content.Load<Texture2D>("head");
                image_clothes = Content.Load<Texture2D>("clothes");
                image_bed = Content.Load<Texture2D>("bed");
                image_light = Content.Load<Texture2D>("light");

                image_volume0 = Content.Load<Texture2D>("volume0");
                image_volume1 = Content.Load<Texture2D>("volume1");
                image_video_title = Content.Load<Texture2D>("video_title");

                image_help = Content.Load<Texture2D>("help");
                image_box = Content.Load<Texture2D>("box");
                image_control_a = Content.Load<Texture2D>("control_a");
                image_control_b = Content.Load<Texture2D>("control_b");
                image_control_x = Content.Load<Texture2D>("control_x");
                image_control_y = Content.Load<Texture2D>("control_y");
                image_control_lb = Content.Load<Texture2D>("control_lb");
                image_control_back = Content.Load<Texture2D>("back");
                image_menu_pointer = Content.Load<Texture2D>("menu_pointer");

                image_mirovia_bar = Content.Load<Texture2D>("MIROVIA/mirovia_bar");
                image_mirovia_back = Content.Load<Texture2D>("MIROVIA/mirovia_back");
                image_mirovia_arrow = Content.Load<Texture2D>("MIROVIA/mirovia_arrow");
                image_mirovia_controls = Content.Load<Texture2D>("MIROVIA/mirovia_controls");
                image_mirovia_coin = Content.Load<Texture2D>("MIROVIA/mirovia_coin");
                image_mirovia_logo = Content.Load<Texture2D>("MIROVIA/mirovia_logo");
                // The cover and level asset names are built from the index, so the array sizes, 36
                // and 16, must match the content.
                for (int a = 0; a < image_covers.Length; a++) image_covers[a] = Content.Load<Texture2D>("MIROVIA/cover (" + a + ")");

                for (int a = 0; a < image_level.Length; a++) image_level[a] = Content.Load<Texture2D>("level" + a);

                // Init_Game needs the loaded graphics device state, so it runs here, before any
                // other screen draws.
                Init_Game();
                FadeTo(state.Splash);

            }
            else Load_Wait--;
        }
        /// <summary>
        /// One-time setup after content loads. It gives every high-score slot a fresh entry in both
        /// Highscore and savegamedata, moves Guide notifications to the bottom centre, and creates
        /// the render target for the darkness mask. In trial mode, I_Bought_The_Game is cleared, so
        /// Check_Trial_Mode can notice a later purchase.
        /// </summary>
        void Init_Game()
        {
            if (Guide.IsTrialMode == true) I_Bought_The_Game = false;
            // The loop runs over Highscore.Score but also fills savegamedata.Scores, which has ten
            // slots.
            for (int a = 0; a < Highscore.Score.Length; a++)
            {
                Highscore.Score[a] = new score();
                savegamedata.Scores[a] = new score();
            }
            Guide.NotificationPosition = NotificationPosition.BottomCenter;
            // Sized to the back buffer, so the mask lines up pixel for pixel with the screen.
            renderTarget = new RenderTarget2D(GraphicsDevice, 1280, 720, 1, graphics.PreferredBackBufferFormat, RenderTargetUsage.DiscardContents);
        }
        /// <summary>
        /// Runs each time a fade lands on the title. It resets the run, sets Level to -1 and Score
        /// to 0, starts the breathing loop and replaces the other cues. It also reshuffles the
        /// music tracks and room backgrounds, and clears the tutorial flags so a new run shows the
        /// popups again.
        /// </summary>
        void Init_Title()
        {
            Level = -1;
            Score = 0;
            Update_Score_Display();
            // The previous Music cue may be a game track or the breathing loop; either is stopped
            // at once before the breathing loop replaces it.
            Music.Stop(AudioStopOptions.Immediate);
            Music = MySoundBank.GetCue("breathing");
            Music.Play();
            Music_Box.Stop(AudioStopOptions.Immediate);
            Music_Box = MySoundBank.GetCue("musicbox");
            Scrape.Stop(AudioStopOptions.Immediate);
            Scrape = MySoundBank.GetCue("scrape");

            Create_Playlist();

            Menu_Selection = 0;

            if (Title_Intro == true)
            {
                Title_Intro = false;
                // The first title visit opens with the capture animation; Title_Nav plays it out
                // before taking input.
                Capture = new capture(360);
            }

            Scare = new scare();

            Title_Position = new Vector2(640, 360);
            Title_Target = Title_Position;

            // Starting at 120 makes Title_Nav pick a new drift target as soon as the title first
            // settles.
            Peek_Delay = 120;

            // Draws without replacement: each chosen index is removed from Levels, so Background
            // lists all 16 level images once, in random order.
            Background = new List<int>();
            int Num;
            List<int> Levels = new List<int>();
            for (int a = 0; a < image_level.Length; a++) Levels.Add(a);
            for (int a = 0; a < image_level.Length; a++)
            {
                Num = MyMath.GetRandomInteger(0, Levels.Count - 1);
                Background.Add(Levels[Num]);
                Levels.RemoveAt(Num);
            }
            // Init_Level increments Back_Num before using it, so the first level gets
            // Background[0].
            Back_Num = -1;

            Show_Hold = false;
            Show_Time = false;
            Show_Light = false;
            Show_Toys = false;

            Unlock_Game = false;

            State = state.Title;
        }
        /// <summary>
        /// Builds the next level. It advances Level and the background, sets the light, kid and
        /// teddy counts from the level number, and puts the boogeyman in the bottom-left corner. It
        /// scatters beds and teddies by retrying random spots until one fits, then resets timers,
        /// effects and pause flags. FadeScreen calls it each time a fade lands on Play, both from
        /// the title and after a win.
        /// </summary>
        void Init_Level()
        {
            Level++;
            Back_Num++;
            // After all 16 backgrounds have been used, the same order repeats from the start.
            if (Back_Num == Background.Count) Back_Num = 0;
            Lose = false;
            Win = false;
            int Num_Kids = 0, Num_Teddy = 0;
            Light = new List<light>();
            // Levels 0 and 1 are fixed tutorials: one light at the centre and a single kid, plus
            // one teddy on level 1.
            if (Level == 0)
            {
                Light.Add(new light(1.0f, 0.5f));
                Light[0].Position = new Vector2(640, 360);
                Num_Teddy = 0;
                Num_Kids = 1;
            }
            else if (Level == 1)
            {
                Light.Add(new light(1.0f, 0.5f));
                Light[0].Position = new Vector2(640, 360);
                Num_Teddy = 1;
                Num_Kids = 1;
            }
            else
            {
                // The second light argument falls from 1.0 for one light toward 0.25 as the count
                // nears five, since (n - 1) / 4 goes from 0 to 1. With 3 lights it is Lerp(1.0,
                // 0.25, 0.5) = 0.625. A count of 0 adds no lights.
                float Num_Lights = MyMath.GetRandomInteger(0, 5);
                if (Num_Lights > 0)
                {
                    for (int a = 0; a < Num_Lights; a++) Light.Add(new light(1.0f, MathHelper.Lerp(1.0f, 0.25f, (Num_Lights - 1) / 4)));
                }
                // Beyond level 20 the counts are random; up to level 20 they grow linearly. Level
                // 2 gives 1 teddy and 2 kids. Level 11 gives Lerp(1, 8, 0.5) = 4.5, truncated to 4
                // teddies, and 3.5, truncated to 3 kids. Level 20 gives 8 and 5.
                if (Level > 20)
                {
                    Num_Teddy = MyMath.GetRandomInteger(0, 8);
                    Num_Kids = MyMath.GetRandomInteger(2, 5);
                }
                else
                {
                    Num_Teddy = (int)MathHelper.Lerp(1, 8, (Level - 2) / 18f);
                    Num_Kids = (int)MathHelper.Lerp(2, 5, (Level - 2) / 18f);
                }
            }
            Boogey = new boogey();
            // Starts in the bottom-left corner of the playfield, which spans x 128 to 1152 and y
            // 72 to 648. Its collision shape is a sphere with half the sprite's width as radius.
            Boogey.Position = new Vector2(128 + (image_boogyman.Width / 2), 648 - (image_boogyman.Height / 2));
            Boogey.Boundry.Radius = image_boogyman.Width / 2;
            Boogey.Boundry.Center = new Vector3(Boogey.Position, 0);
            Kid = new List<Child>();
            // Overlap is true when the candidate spot is acceptable and is set false on any clash,
            // so each loop repeats until a spot passes every test.
            bool Overlap;
            BoundingBox Boundry;
            Vector2 Position;
            for (int a = 0; a < Num_Kids; a++)
            {
                do
                {
                    Overlap = true;
                    // A bed is rejected if its box touches the boogeyman's sphere or any bed
                    // already placed; the top edge also leaves Top_Margin for the timer bar.
                    Position = new Vector2(MyMath.GetRandomInteger(128 + (image_bed.Width / 2), 1152 - (image_bed.Width / 2)), MyMath.GetRandomInteger(72 + (image_bed.Height / 2) + Top_Margin, 648 - (image_bed.Height / 2)));
                    Boundry.Min = new Vector3(Position.X - (image_bed.Width / 2), Position.Y - (image_bed.Height / 2), 0);
                    Boundry.Max = new Vector3(Position.X + (image_bed.Width / 2), Position.Y + (image_bed.Height / 2), 0);
                    if (Boundry.Intersects(Boogey.Boundry) == true) Overlap = false;
                    for (int b = 0; b < Kid.Count; b++)
                    {
                        if (Boundry.Intersects(Kid[b].Boundry) == true)
                        {
                            Overlap = false;
                            break;
                        }
                    }
                }
                while (Overlap == false);
                // The bed's own Boundry comes from the Child constructor; the local box only
                // screens candidates.
                Kid.Add(new Child(Position));
            }
            Teddy = new List<teddy>();
            for (int a = 0; a < Num_Teddy; a++)
            {
                do
                {
                    Overlap = true;
                    // Teddies must be at least 200 px from the boogeyman's centre, off every bed
                    // and off every other teddy.
                    Position = new Vector2(MyMath.GetRandomInteger(128 + (image_teddy.Width / 2), 1152 - (image_teddy.Width / 2)), MyMath.GetRandomInteger(72 + (image_teddy.Height / 2) + Top_Margin, 648 - (image_teddy.Height / 2)));
                    Boundry.Min = new Vector3(Position.X - (image_teddy.Width / 2), Position.Y - (image_teddy.Height / 2), 0);
                    Boundry.Max = new Vector3(Position.X + (image_teddy.Width / 2), Position.Y + (image_teddy.Height / 2), 0);
                    if (Vector2.Distance(Boogey.Position, Position) < 200) Overlap = false;
                    for (int b = 0; b < Kid.Count; b++)
                    {
                        if (Boundry.Intersects(Kid[b].Boundry) == true)
                        {
                            Overlap = false;
                            break;
                        }
                    }
                    for (int b = 0; b < Teddy.Count; b++)
                    {
                        if (Boundry.Intersects(Teddy[b].Boundry) == true)
                        {
                            Overlap = false;
                            break;
                        }
                    }
                }
                while (Overlap == false);
                Teddy.Add(new teddy(Position));
                // Unlike a bed, a teddy keeps the exact box it was tested with as its collision
                // box.
                Teddy[Teddy.Count - 1].Boundry = Boundry;
            }
            // A fresh capture with no arguments; Init_Title and a win use capture(360) to start
            // the animation.
            Capture = new capture();
            Star = new List<Sparkle>();
            Box = new MusicFader();
            Popup = new popup();
            // Each level opens with 300 frames of Light_Delay, during which the room darkens and
            // the boogeyman cannot move.
            Light_Delay_Max = 300;
            Light_Delay = Light_Delay_Max;
            Timer = Timer_Max;
            Enter_Highscores = false;
            Pause = false;
            Guide_Paused = false;
        }
        /// <summary>
        /// Plays a cue on the first splash frame and fades to the title after 120 frames.
        /// Splash_Counter is not reset anywhere shown, so the splash runs once.
        /// </summary>
        void Splash_Nav()
        {
            Splash_Counter++;
            if (Splash_Counter == 1) MySoundBank.PlayCue("dalsaza");
            if (Splash_Counter == 120) FadeTo(state.Title);
        }
        /// <summary>
        /// Draws the coin, rotated by Coin degrees, with the logo over it, both centred on the
        /// screen.
        /// </summary>
        void Splash_Draw()
        {
            spriteBatch.Draw(image_mirovia_coin, new Vector2(640, 360), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_mirovia_coin.Width / 2, image_mirovia_coin.Height / 2), 1.0f, SpriteEffects.None, 0);
            spriteBatch.Draw(image_mirovia_logo, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_mirovia_logo.Width / 2, image_mirovia_logo.Height / 2), 1.0f, SpriteEffects.None, 0);
        }
        /// <summary>
        /// Works in three phases. While the capture animation is active, it only advances it. While
        /// Press_Start is true, any of the four pads can press Start to claim the session or Back
        /// to exit. After that, it reads only Primary_Pad, and only once sign-in, storage and any
        /// save are done. The title drift runs in the last two phases.
        /// </summary>
        void Title_Nav()
        {
            if (Capture.Active == true)
            {
                Capture_Move();
                if (Capture.Active == false) MySoundBank.PlayCue("hit");
            }
            else
            {
                if (Press_Start == true)
                {
                    bool Back;
                    // Back must be released on all four pads before it can exit, so a Back still
                    // held from choosing NEW PROFILE does not quit the game.
                    if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Released) Back = false;
                    else Back = true;
                    if (Back == false) Back_Pressed = false;
                    if (Back_Pressed == false)
                    {
                        // Pads are tried in order and the loop stops at the first Start, so the
                        // lowest-numbered pad wins a tie.
                        for (int a = 0; a < 4; a++)
                        {
                            Control = GamePad.GetState((PlayerIndex)a);
                            if (Control.Buttons.Start == ButtonState.Pressed)
                            {
                                if (Uses_Data == true)
                                {
                                    // Create_Set blanks the high scores before the new load, so a
                                    // new profile never sees the previous profile's table.
                                    // Clearing the flags makes Check_Profile redo sign-in and
                                    // loading for this pad.
                                    Create_Set();
                                    Signed_In = false;
                                    DataLoaded = false;
                                    StorageDeviceSelected = false;
                                }
                                else
                                {
                                    // Without save data, the menu is treated as signed in and
                                    // loaded at once.
                                    Signed_In = true;
                                    DataLoaded = true;
                                }
                                Menu_Selection = 0;
                                Press_Start = false;
                                Primary_Pad = a;
                                MySoundBank.PlayCue("click");
                                break;
                            }
                            if (Control.Buttons.Back == ButtonState.Pressed) Exit();
                        }
                    }
                }
                else if (Uses_Data == false || (Signed_In == true && DataLoaded == true && storagedevice != null && storagedevice.IsConnected == true && SaveGameRequested == 0))
                {
                    // The menu takes input only once the profile is signed in, the data is loaded,
                    // the device is still connected and no save is pending.
                    Control = GamePad.GetState((PlayerIndex)Primary_Pad);
                    if (Control.Buttons.A == ButtonState.Released) A_Pressed = false;
                    if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
                    if (Control.Buttons.X == ButtonState.Released) X_Pressed = false;
                    if (Control.Buttons.B == ButtonState.Released) B_Pressed = false;
                    if (Control.Buttons.LeftShoulder == ButtonState.Released) LB_Pressed = false;
                    // The buttons are tested in a fixed order, and only one acts per frame. B, A,
                    // X, LB and Back latch; Y does not, but the fade it starts keeps this method
                    // from running until the next screen.
                    if (Control.Buttons.B == ButtonState.Pressed)
                    {
                        if (B_Pressed == false)
                        {
                            // Music on/off works through the Music category volume, which mutes
                            // the breathing loop and the later game tracks; the music box category
                            // is untouched.
                            if (Music_Is_On == true)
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
                            B_Pressed = true;
                        }
                    }
                    else if (Control.Buttons.A == ButtonState.Pressed)
                    {
                        if (A_Pressed == false)
                        {
                            // The breathing loop stops now; Play_Music starts the game tracks once
                            // play begins.
                            FadeTo(state.Play);
                            MySoundBank.PlayCue("click");
                            Music.Stop(AudioStopOptions.Immediate);
                            A_Pressed = true;
                        }
                    }
                    else if (Control.Buttons.Y == ButtonState.Pressed)
                    {
                        FadeTo(state.MIROVIA);
                        MySoundBank.PlayCue("click");
                    }
                    else if (Control.Buttons.X == ButtonState.Pressed)
                    {
                        if (X_Pressed == false)
                        {
                            // In trial mode, X opens the marketplace for the primary pad, but only
                            // for a profile signed in to LIVE that may buy content; otherwise it
                            // shows a message. In the full game, X opens the high scores.
                            if (Guide.IsTrialMode == true)
                            {
                                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive == true && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent == true)
                                {
                                    MySoundBank.PlayCue("click");
                                    Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                                }
                                else Error_Call((PlayerIndex)Primary_Pad, "MESSAGE FOR PLAYER " + (Primary_Pad + 1), "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.", new List<string> { "Ok" }, MessageBoxIcon.Alert);
                            }
                            else FadeTo(state.Highscores);
                            MySoundBank.PlayCue("click");
                            X_Pressed = true;
                        }
                    }
                    else if (Control.Buttons.LeftShoulder == ButtonState.Pressed)
                    {
                        if (LB_Pressed == false)
                        {
                            FadeTo(state.Help);
                            MySoundBank.PlayCue("click");
                            LB_Pressed = true;
                        }
                    }
                    else if (Control.Buttons.Back == ButtonState.Pressed)
                    {
                        if (Back_Pressed == false)
                        {
                            // Back returns to PRESS START; the next Start repeats sign-in and the
                            // storage load.
                            Press_Start = true;
                            MySoundBank.PlayCue("click");
                            Back_Pressed = true;
                        }
                    }
                }
                // Pulse is wrapped to keep it small; Math.Sin reads it as radians.
                Pulse += 0.1f;
                if (Pulse >= 360) Pulse -= 360;
                // Eases one twentieth of the remaining distance per frame: from 20 px away it
                // moves 1 px, then 0.95 px, and so on. Once within 1 px, it waits 120 frames, then
                // picks a new target at a random angle, up to 50 px from the centre.
                Title_Position += (Title_Target - Title_Position) / 20;
                if (Vector2.Distance(Title_Position, Title_Target) < 1)
                {
                    Peek_Delay++;
                    if (Peek_Delay >= 120)
                    {
                        Peek_Delay = 0;
                        Title_Target = new Vector2(640, 360) + MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(0, 359))) * MyMath.GetRandomFloat(0, 50);
                    }
                }
            }
        }
        /// <summary>
        /// Draws the title as layers that move by different multiples of the drift offset: the
        /// background 1x, the back of the bed 1.1x, the front of the bed and the menu 1.5x, and the
        /// slats 5x. With Title_Position at (650, 360), the offset is 10 px, so the front of the
        /// bed shifts 15 px and the slats 50 px. While the capture animation runs, it replaces the
        /// whole screen.
        /// </summary>
        void Title_Draw()
        {
            if (Capture.Active == true) Capture_Draw();
            else
            {
                spriteBatch.Draw(image_title_back, Title_Position, null, Color.White, 0, new Vector2(image_title_back.Width / 2, image_title_back.Height / 2), 1.0f, SpriteEffects.None, 0);
                spriteBatch.Draw(image_title_bed_back, new Vector2(640, 360) + ((Title_Position - new Vector2(640, 360)) * 1.1f), null, Color.White, 0, new Vector2(image_title_bed_back.Width / 2, image_title_bed_back.Height / 2), 1.0f, SpriteEffects.None, 0);
                spriteBatch.Draw(image_title_bed_front, new Vector2(640, 460) + ((Title_Position - new Vector2(640, 360)) * 1.5f), null, Color.White, 0, new Vector2(image_title_bed_front.Width / 2, image_title_bed_front.Height / 2), 1.0f, SpriteEffects.None, 0);
                // The menu waits for the same readiness as Title_Nav's menu phase, except the
                // device check.
                if (Press_Start == false && Signed_In == true && DataLoaded == true && SaveGameRequested == 0)
                {
                    Vector2 Pos = new Vector2(475, 370) + ((Title_Position - new Vector2(640, 360)) * 1.5f);
                    Draw_Main_Menu_Short(Pos.X, Pos.Y);
                }
                // Twenty rows of slats 72 px apart, from y = -360 to 1008, so a slat offset of up
                // to 250 px (50 px of drift times 5) still covers the screen.
                for (int a = -5; a < 15; a++)
                {
                    spriteBatch.Draw(image_slat, new Vector2(-400 + ((Title_Position.X - 640) * 5), (72 * a) + ((Title_Position.Y - 360) * 5)), null, Color.White, 0, new Vector2(0, image_slat.Height / 2), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_slat, new Vector2(960 + ((Title_Position.X - 640) * 5), (72 * a) + ((Title_Position.Y - 360) * 5)), null, Color.White, 0, new Vector2(0, image_slat.Height / 2), 1.0f, SpriteEffects.None, 0);
                }
                spriteBatch.Draw(image_slat_v, new Vector2(880 + ((Title_Position.X - 640) * 5), 0), null, Color.White, 0, new Vector2(image_slat_v.Width / 2, 0), 1.0f, SpriteEffects.None, 0);
                spriteBatch.Draw(image_slat_v, new Vector2(960 + ((Title_Position.X - 640) * 5), 0), null, Color.White, 0, new Vector2(image_slat_v.Width / 2, 0), 1.0f, SpriteEffects.None, 0);
                spriteBatch.Draw(image_title_name, new Vector2(640, 72), null, Color.White, 0, new Vector2(image_title_name.Width / 2, 0), 1.0f, SpriteEffects.None, 0);
                // The scale pulses between 0.70 and 0.80 as sin(Pulse) swings from -1 to 1.
                if (Press_Start == true) spriteBatch.DrawString(Font, "PRESS START", new Vector2(640, 225), Text_Color, 0, new Vector2(Font.MeasureString("PRESS START").X / 2, Font.MeasureString("0").Y / 2), 0.75f + ((float)Math.Sin(Pulse)) / 20, SpriteEffects.None, 0);
                if (Guide.IsTrialMode == true)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 648 - (image_control_back.Height / 2)), null, Color.White, 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "HIGH SCORES ARE NOT AVAILABLE IN TRIAL MODE", new Vector2(1152 - Font.MeasureString("HIGH SCORES ARE NOT AVAILABLE IN TRIAL MODE").X, 648 - (image_control_back.Height / 2)), Color.Yellow, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);
                }
                spriteBatch.Draw(image_control_back, new Vector2(128, 648 - (image_control_back.Height / 2)), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1.0f, SpriteEffects.None, 0);
                // Back exits while waiting for Start, and returns to PRESS START once a profile is
                // in.
                if (Press_Start == true) spriteBatch.DrawString(Font, "EXIT", new Vector2(128 + image_control_back.Width + 5, 648 - (image_control_back.Height / 2) + 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
                else spriteBatch.DrawString(Font, "NEW PROFILE", new Vector2(128 + image_control_back.Width + 5, 648 - (image_control_back.Height / 2) + 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Centres the carousel on cover 18 of 36 and sizes the thumbnail strip: 1152 / 36 = 32 px
        /// per cover, at a scale of 32 / 1280 = 0.025.
        /// </summary>
        void MIROVIA_Init()
        {
            MIROVIA.Image = image_covers.Length / 2;
            MIROVIA.Width = 1152 / image_covers.Length;
            MIROVIA.Scale = MIROVIA.Width / 1280.0f;
        }
        /// <summary>
        /// Runs the cover carousel. Each frame of a slide, Move_Duration falls by the speed's size
        /// and Move_Amount shifts the covers by the speed. When Move_Duration reaches exactly 0,
        /// the index steps and the offset resets, so Duration_Max must be a multiple of both
        /// Speed_Dpad and Speed_LS. A new slide starts only when idle and unzoomed; A toggles the
        /// zoom.
        /// </summary>
        void MIROVIA_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);
            if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
            if (Control.Buttons.A == ButtonState.Released) MIROVIA.A_Pressed = false;
            if (Control.Buttons.B == ButtonState.Released) MIROVIA.B_Pressed = false;
            if (MIROVIA.Move_Duration > 0)
            {
                MIROVIA.Move_Duration -= Math.Abs(MIROVIA.Move_Speed);
                MIROVIA.Move_Amount += MIROVIA.Move_Speed;
                // A slide that has just ended moves the index one way or the other by its
                // direction.
                if (MIROVIA.Move_Duration == 0)
                {
                    // Negative speed slides the covers left, bringing in the next cover; index 35
                    // wraps to 0, and 0 wraps to 35.
                    if (MIROVIA.Move_Speed < 0)
                    {
                        MIROVIA.Image++;
                        if (MIROVIA.Image > image_covers.Length - 1) MIROVIA.Image = 0;
                    }
                    else
                    {
                        MIROVIA.Image--;
                        if (MIROVIA.Image < 0) MIROVIA.Image = image_covers.Length - 1;
                    }
                    MIROVIA.Move_Amount = 0;
                }
            }
            else MIROVIA.Move_Amount = 0;
            // Left on the pad or stick gives positive speed and shows the previous cover; right
            // gives negative speed. The stick uses only its sign, with its own speed.
            if (Control.DPad.Left == ButtonState.Pressed)
            {
                if (MIROVIA.Zoom_Timer == 0 && MIROVIA.Move_Duration == 0)
                {
                    MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                    MIROVIA.Move_Speed = MIROVIA.Speed_Dpad;
                    MIROVIA.Move_Amount = 0;
                    MySoundBank.PlayCue("nav");
                }
            }
            else if (Control.DPad.Right == ButtonState.Pressed)
            {
                if (MIROVIA.Zoom_Timer == 0 && MIROVIA.Move_Duration == 0)
                {
                    MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                    MIROVIA.Move_Speed = -MIROVIA.Speed_Dpad;
                    MIROVIA.Move_Amount = 0;
                    MySoundBank.PlayCue("nav");
                }
            }
            else if (Control.ThumbSticks.Left.X != 0)
            {
                // Both stick tests run, but X cannot be negative and positive at once, so only one
                // slide starts.
                if (MIROVIA.Zoom_Timer == 0 && MIROVIA.Move_Duration == 0)
                {
                    if (Control.ThumbSticks.Left.X < 0)
                    {
                        MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                        MIROVIA.Move_Speed = MIROVIA.Speed_LS;
                        MIROVIA.Move_Amount = 0;
                        MySoundBank.PlayCue("nav");
                    }
                    if (Control.ThumbSticks.Left.X > 0)
                    {
                        MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                        MIROVIA.Move_Speed = -MIROVIA.Speed_LS;
                        MIROVIA.Move_Amount = 0;
                        MySoundBank.PlayCue("nav");
                    }
                }
            }
            else if (Control.Buttons.Back == ButtonState.Pressed)
            {
                if (Back_Pressed == false)
                {
                    // While zoomed, Back only unzooms. Leaving for the title is allowed only once
                    // the zoom has shrunk back to a Zoom_Timer of 0. B below behaves the same.
                    if (MIROVIA.Move_Duration == 0 && MIROVIA.Is_Zoomed == true) MIROVIA.Is_Zoomed = false;
                    else if (MIROVIA.Zoom_Timer == 0) FadeTo(state.Title);
                    MySoundBank.PlayCue("click");
                    Back_Pressed = true;
                }
            }
            else if (Control.Buttons.A == ButtonState.Pressed)
            {
                if (MIROVIA.Move_Duration == 0)
                {
                    if (MIROVIA.A_Pressed == false)
                    {
                        if (MIROVIA.Is_Zoomed == false)
                        {
                            MIROVIA.Is_Zoomed = true;
                            MIROVIA.Zoom_Timer = 0;
                        }
                        else MIROVIA.Is_Zoomed = false;
                        MySoundBank.PlayCue("click");
                        MIROVIA.A_Pressed = true;
                    }
                }
            }
            else if (Control.Buttons.B == ButtonState.Pressed)
            {
                if (MIROVIA.B_Pressed == false)
                {
                    if (MIROVIA.Move_Duration == 0 && MIROVIA.Is_Zoomed == true) MIROVIA.Is_Zoomed = false;
                    else if (MIROVIA.Zoom_Timer == 0) FadeTo(state.Title);
                    MySoundBank.PlayCue("click");
                    MIROVIA.B_Pressed = true;
                }
            }
            // Zoom_Timer ramps one per frame up to Zoom_Timer_Max while zoomed, and back down to 0
            // otherwise; MIROVIA_Draw scales the big cover by their ratio.
            if (MIROVIA.Is_Zoomed == true)
            {
                if (MIROVIA.Zoom_Timer < MIROVIA.Zoom_Timer_Max) MIROVIA.Zoom_Timer++;
            }
            else if (MIROVIA.Zoom_Timer > 0) MIROVIA.Zoom_Timer--;
        }
        /// <summary>
        /// Lays the covers in a row Duration_Max px apart, centred on the current index and shifted
        /// by Move_Amount, so one full slide moves them exactly one slot. Each cover's scale is
        /// 0.25 less 0.0001 per px from the screen centre, so a cover 1000 px out is drawn at 0.15.
        /// On top come the caption, a thumbnail strip with an arrow under the current cover, and
        /// the zoomed cover.
        /// </summary>
        void MIROVIA_Draw()
        {
            int Pos_Y = 300;
            int Pos_Y_Bar = 154;

            spriteBatch.Draw(image_mirovia_back, Vector2.Zero, Color.White);
            spriteBatch.Draw(image_mirovia_coin, new Vector2(640, 467), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_mirovia_coin.Width / 2, image_mirovia_coin.Height / 2), 1.0f, SpriteEffects.None, 0);
            spriteBatch.Draw(image_mirovia_logo, new Vector2(640, 467), null, Color.White, 0, new Vector2(image_mirovia_logo.Width / 2, image_mirovia_logo.Height / 2), 1.0f, SpriteEffects.None, 0);

            spriteBatch.Draw(image_mirovia_bar, new Vector2(640 - (image_mirovia_bar.Width / 2), 72), Color.White);
            spriteBatch.DrawString(Font, Titles[MIROVIA.Image], new Vector2(640, 72 + (image_mirovia_bar.Height / 2)), Color.White, 0, new Vector2(Font.MeasureString(Titles[MIROVIA.Image]).X / 2, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);

            // Covers are drawn in index order, so later covers overlap earlier ones; the redraws
            // after this loop bring the covers in focus to the front.
            for (int a = 0; a < image_covers.Length; a++)
            {
                if (MIROVIA.Move_Duration > 0)
                {
                    if (a == MIROVIA.Image)
                    {
                        spriteBatch.Draw(image_covers[a], new Vector2(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, Pos_Y), null, Color.White, 0, new Vector2(image_covers[a].Width / 2, image_covers[a].Height / 2), MathHelper.Lerp((0.25f - 0.0001f * Math.Abs(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640)), 0.3f, (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0);
                    }
                    else if (MIROVIA.Move_Amount < 0 && a == MIROVIA.Image + 1)
                    {
                        spriteBatch.Draw(image_covers[a], new Vector2(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, Pos_Y), null, Color.White, 0, new Vector2(image_covers[a].Width / 2, image_covers[a].Height / 2), MathHelper.Lerp(0.3f, (0.25f - 0.0001f * Math.Abs(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640)), (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0);
                    }
                    else if (MIROVIA.Move_Amount > 0 && a == MIROVIA.Image - 1)
                    {
                        spriteBatch.Draw(image_covers[a], new Vector2(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, Pos_Y), null, Color.White, 0, new Vector2(image_covers[a].Width / 2, image_covers[a].Height / 2), MathHelper.Lerp(0.3f, (0.25f - 0.0001f * Math.Abs(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640)), (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0);
                    }
                    else spriteBatch.Draw(image_covers[a], new Vector2(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, Pos_Y), null, Color.White, 0, new Vector2(image_covers[a].Width / 2, image_covers[a].Height / 2), ((0.25f - 0.0001f * Math.Abs(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640))), SpriteEffects.None, 0);
                }
                else spriteBatch.Draw(image_covers[a], new Vector2(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, Pos_Y), null, Color.White, 0, new Vector2(image_covers[a].Width / 2, image_covers[a].Height / 2), (0.25f - 0.0001f * Math.Abs(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640)), SpriteEffects.None, 0);
            }
            // When idle, the centre cover is redrawn on top at 0.30. During a slide, the outgoing
            // and incoming covers blend between 0.30 and their distance scale by Move_Duration /
            // Duration_Max.
            if (MIROVIA.Move_Duration == 0)
            {
                spriteBatch.Draw(image_covers[MIROVIA.Image], new Vector2(640, Pos_Y), null, Color.White, 0, new Vector2(image_covers[MIROVIA.Image].Width / 2, image_covers[MIROVIA.Image].Height / 2), (0.30f), SpriteEffects.None, 0);
            }
            else
            {
                // The incoming cover is redrawn last. Num wraps at the ends, which the a == Image
                // ± 1 tests in the loop do not.
                int Num;
                if (MIROVIA.Move_Speed < 0) Num = MIROVIA.Image + 1;
                else Num = MIROVIA.Image - 1;
                if (Num < 0) Num = image_covers.Length - 1;
                if (Num > image_covers.Length - 1) Num = 0;
                spriteBatch.Draw(image_covers[Num], new Vector2(640 + (Num * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, Pos_Y), null, Color.White, 0, new Vector2(image_covers[Num].Width / 2, image_covers[Num].Height / 2), MathHelper.Lerp(0.3f, (0.25f - 0.0001f * Math.Abs(640 + (Num * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640)), (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0);
            }
            for (int a = 0; a < image_covers.Length; a++)
            {
                spriteBatch.Draw(image_covers[a], new Vector2(64 + (a * MIROVIA.Width), Pos_Y_Bar), null, Color.White, 0, new Vector2(0, image_covers[a].Height / 2), MIROVIA.Scale, SpriteEffects.None, 0);
            }
            // The arrow sits under the middle of thumbnail Image: 64 + Image × 32 plus half a
            // scaled cover width.
            spriteBatch.Draw(image_mirovia_arrow, new Vector2(64 + (image_covers[0].Width / 2 * MIROVIA.Scale) + (MIROVIA.Image * MIROVIA.Width), Pos_Y_Bar + (image_covers[0].Height / 2 * MIROVIA.Scale)), null, Color.LightGreen, 0, new Vector2(image_mirovia_arrow.Width / 2, 0), 1.0f, SpriteEffects.None, 0);
            spriteBatch.Draw(image_mirovia_controls, new Vector2(640, 648 - image_mirovia_controls.Height), null, Color.White, 0, new Vector2(image_mirovia_controls.Width / 2, 0), 1.0f, SpriteEffects.None, 0);
            spriteBatch.Draw(image_control_back, new Vector2(128, 648 - (image_control_back.Height / 2)), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "BACK", new Vector2(128 + image_control_back.Width + 5, 648 - (image_control_back.Height / 2) + 2), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            if (MIROVIA.Zoom_Timer > 0)
            {
                // The zoom moves the cover from the row at y 300 to the screen centre while its
                // scale grows from 0.30 to 1.00.
                spriteBatch.Draw(image_covers[MIROVIA.Image], Vector2.Lerp(new Vector2(640, Pos_Y), new Vector2(640, 360), MIROVIA.Zoom_Timer / MIROVIA.Zoom_Timer_Max), null, Color.White, 0, new Vector2(image_covers[MIROVIA.Image].Width / 2, image_covers[MIROVIA.Image].Height / 2), MathHelper.Lerp(0.30f, 1.00f, MIROVIA.Zoom_Timer / MIROVIA.Zoom_Timer_Max), SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Per-frame gameplay. It first handles pausing and the pause menu. When unpaused, it runs
        /// one branch in priority order: the buy prompt, tutorial popups, the post-win score tally,
        /// or normal play. Normal play covers the timer, the loss sequence and game-over input, kid
        /// and light movement, boogeyman movement, collisions and bed captures. Music and the quit
        /// prompt are handled whatever the pause state.
        /// </summary>
        void Play_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);
            // A disconnected pad raises a message box, and Update runs no logic until it is
            // dismissed.
            if (Control.IsConnected == false) Error_Call((PlayerIndex)Primary_Pad, "GAMEPAD " + (Primary_Pad + 1) + " DISCONNECTED", "Your Xbox 360 Gamepad has become disconnected!", new List<string> { "Ok" }, MessageBoxIcon.Alert);
            if (Pause == false)
            {
                if (Control.Buttons.Start == ButtonState.Released) Start_Pressed = false;
                if (Control.Buttons.Start == ButtonState.Pressed)
                {
                    if (Start_Pressed == false)
                    {
                        Pause_Game();
                        MySoundBank.PlayCue("click");
                        // The pause menu plays the video; UnPause_Game stops it.
                        player.Play(video);
                        Start_Pressed = true;
                    }
                }
            }
            else
            {
                if (Control.Buttons.Start == ButtonState.Released) Start_Pressed = false;
                if (Control.Buttons.B == ButtonState.Released) B_Pressed = false;
                if (Control.Buttons.A == ButtonState.Released) A_Pressed = false;
                // Start or B resumes only if both were released beforehand. Both are latched
                // afterwards, so the same press does not pause again on the next frame.
                if (Control.Buttons.Start == ButtonState.Pressed || Control.Buttons.B == ButtonState.Pressed)
                {
                    if (Start_Pressed == false && B_Pressed == false)
                    {
                        UnPause_Game();
                        MySoundBank.PlayCue("click");
                        Start_Pressed = true;
                        B_Pressed = true;
                    }
                }
                else if (Control.Buttons.A == ButtonState.Pressed)
                {
                    if (A_Pressed == false)
                    {
                        // A toggles the video's sound between full and off.
                        if (player.Volume == 1.0f) player.Volume = 0;
                        else player.Volume = 1.0f;
                        MySoundBank.PlayCue("click");
                        A_Pressed = true;
                    }
                }
                // Pause_Counter cycles through 31 values; Play_Draw shows PAUSE for the first 15
                // of them.
                Pause_Counter++;
                if (Pause_Counter > 30) Pause_Counter = 0;
            }
            if (Pause == false)
            {
                // The scare clock runs only during live play: no popup, no win or loss, the
                // darkness settled, the eyes faded in, and no buy prompt. It counts 3600 frames,
                // then shows the scare for 60 frames with a cue and a 60-frame rumble. In trial
                // mode, the end of a scare raises the buy prompt.
                if (Popup.Active == false && Win == false && Lose == false && Light_Delay == 0 && Boogey.Eye_Fade == 0 && Unlock_Game == false)
                {
                    if (Scare.Active == true)
                    {
                        Scare.Timer++;
                        if (Scare.Timer == 60)
                        {
                            Scare.Active = false;
                            Scare.Timer = 0;
                            if (Guide.IsTrialMode == true) Unlock_Game = true;
                        }
                    }
                    else
                    {
                        Scare.Timer++;
                        if (Scare.Timer == 3600)
                        {
                            Scare.Active = true;
                            Scare.Timer = 0;
                            MySoundBank.PlayCue("scare");
                            Vib_Counter = 60;
                        }
                    }
                }
                // Full rumble starts on the first of the 60 frames and is cut when the count
                // reaches 0; Pause_Game also stops it.
                if (Vib_Counter > 0)
                {
                    if (Vib_Counter == 60) GamePad.SetVibration((PlayerIndex)Primary_Pad, 1.0f, 1.0f);
                    Vib_Counter--;
                    if (Vib_Counter == 0) GamePad.SetVibration((PlayerIndex)Primary_Pad, 0, 0);
                }
                // The buy prompt halts play: while it is up, none of the branches below run. It
                // clears once the game is no longer in trial mode.
                if (Unlock_Game == true)
                {
                    if (Control.Buttons.A == ButtonState.Released) A_Pressed = false;
                    if (Control.Buttons.A == ButtonState.Pressed)
                    {
                        if (A_Pressed == false)
                        {
                            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive == true && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent == true)
                            {
                                MySoundBank.PlayCue("click");
                                Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                            }
                            else Error_Call((PlayerIndex)Primary_Pad, "MESSAGE FOR PLAYER " + (Primary_Pad + 1), "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.", new List<string> { "Ok" }, MessageBoxIcon.Alert);
                            A_Pressed = true;
                            MySoundBank.PlayCue("click");
                        }
                    }
                    if (Guide.IsTrialMode == false) Unlock_Game = false;
                }
                else if (Popup.Active == true)
                {
                    // A popup grows and settles in Popup_Move, then waits at Stage 2 for A. On
                    // level 0, dismissing the first popup chains the timer popup, so the hold
                    // popup is always followed by it.
                    Popup_Move();
                    if (Popup.Stage == 2)
                    {
                        if (Control.Buttons.A == ButtonState.Released) A_Pressed = false;
                        if (Control.Buttons.A == ButtonState.Pressed)
                        {
                            if (A_Pressed == false)
                            {
                                Popup.Active = false;
                                if (Level == 0 && Show_Time == false)
                                {
                                    Popup = new popup(image_help_time, new Vector2(640, 80 + image_help_time.Height / 2));
                                    Show_Time = true;
                                }
                                A_Pressed = true;
                                MySoundBank.PlayCue("click");
                            }
                        }
                    }
                    // While the timer popup is up, Time_Flash cycles from 0 to 9. Play_Draw blacks
                    // out the timer bar for values under 5, so the bar blinks every 5 frames.
                    if (Popup.Image == image_help_time)
                    {
                        Time_Flash++;
                        if (Time_Flash == 10) Time_Flash = 0;
                    }
                }
                else if (Scare.Active == false)
                {
                    // Tutorial popups appear once per run: on level 0 beside the kid's bed, on
                    // level 1 beside the teddy. Each goes on the side of its object that faces the
                    // screen centre, 5 px beyond half a bed's width.
                    if (Level == 0 && Show_Hold == false)
                    {
                        if (Kid[0].Position.X < 640) Popup = new popup(image_help_hold, new Vector2(Kid[0].Position.X + (image_bed.Width / 2) + 5 + (image_help_hold.Width / 2), Kid[0].Position.Y));
                        else Popup = new popup(image_help_hold, new Vector2(Kid[0].Position.X - (image_bed.Width / 2) - 5 - (image_help_hold.Width / 2), Kid[0].Position.Y));
                        Show_Hold = true;
                    }
                    if (Level == 1 && Show_Toys == false)
                    {
                        if (Teddy[0].Position.X < 640) Popup = new popup(image_help_toys, new Vector2(Teddy[0].Position.X + (image_bed.Width / 2) + 5 + (image_help_toys.Width / 2), Teddy[0].Position.Y));
                        else Popup = new popup(image_help_toys, new Vector2(Teddy[0].Position.X - (image_bed.Width / 2) - 5 - (image_help_toys.Width / 2), Teddy[0].Position.Y));
                        Show_Toys = true;
                    }
                    // After a win, the leftover time turns into points at 30 frames of Timer per
                    // point, so 900 frames left gives 30 points over 30 frames. Once the timer is
                    // empty and the capture animation has ended, fading to Play loads the next
                    // level through Init_Level.
                    if (Win == true)
                    {
                        if (Timer > 0)
                        {
                            Timer -= 30;
                            if (Timer < 0) Timer = 0;
                            Score++;
                            Update_Score_Display();
                        }
                        else if (Capture.Active == false) FadeTo(state.Play);
                        if (Capture.Active == true) Capture_Move();
                    }
                    else
                    {
                        // Time runs only during live play. Timer is a float lowered by exactly 1
                        // from 3600, so the test for 0 is met exactly.
                        if (Lose == false && Win == false && Light_Delay == 0) Timer--;
                        if (Timer == 0)
                        {
                            Lose = true;
                            Light_Delay_Max = 60;
                        }
                        // Loss sequence. Light_Delay climbs back up to its maximum of 60, lifting
                        // the darkness. Boogey.White rises, with a death cue at 30, and at
                        // White_Max sparks burst and a boom plays. Then Screen and Black count up
                        // to their maxima, for the white flash and the game-over fade.
                        if (Lose == true)
                        {
                            if (Light_Delay < Light_Delay_Max) Light_Delay++;
                            if (Boogey.White < Boogey.White_Max)
                            {
                                if (Boogey.White == 30) MySoundBank.PlayCue("death");
                                Boogey.White++;
                                if (Boogey.White == Boogey.White_Max)
                                {
                                    // The 500 sparks start at random points within half the
                                    // sprite's width of the boogeyman's centre.
                                    for (int a = 0; a < 500; a++) Star.Add(new Sparkle(Boogey.Position + (MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(0, 359))) * MyMath.GetRandomFloat(0, image_boogyman.Width / 2))));
                                    MySoundBank.PlayCue("boom");
                                }
                            }
                            else if (Boogey.Screen < Boogey.Screen_Max) Boogey.Screen++;
                            else if (Boogey.Black < Boogey.Black_Max) Boogey.Black++;
                            // Once the flash is over, A confirms. After that, the name entry runs
                            // each frame in the full game, while a trial goes back to the title
                            // without saving a score.
                            if (Boogey.Screen == Boogey.Screen_Max)
                            {
                                if (Enter_Highscores == false)
                                {
                                    if (Control.Buttons.A == ButtonState.Released) A_Pressed = false;
                                    if (Control.Buttons.A == ButtonState.Pressed)
                                    {
                                        if (A_Pressed == false)
                                        {
                                            Enter_Highscores = true;
                                            A_Pressed = true;
                                            MySoundBank.PlayCue("click");
                                        }
                                    }
                                }
                                else
                                {
                                    if (Guide.IsTrialMode == false) Highscores_Name_Entry();
                                    else FadeTo(state.Title);
                                }
                            }
                        }
                        // Kid_Move also finds Closest_Bed, which the capture test below uses in
                        // the same frame; it keeps running during a loss.
                        Kid_Move();
                        if (Lose == false)
                        {
                            // While Light_Delay is still counting, the lights hold still. On level
                            // 0, the light popup appears the moment the count reaches 0.
                            if (Light_Delay > 0)
                            {
                                Light_Delay--;
                                if (Level == 0 && Show_Light == false && Light_Delay == 0)
                                {
                                    Popup = new popup(image_help_light, new Vector2(640, 550));
                                    Show_Light = true;
                                }
                            }
                            else Light_Move();
                            if (Light_Delay == 0)
                            {
                                // Eye_Fade counts down while the glowing eyes fade in; while it is
                                // above 0, the scare clock is held.
                                if (Boogey.Eye_Fade > 0) Boogey.Eye_Fade--;
                                Boogey.Old_Position = Boogey.Position;
                                // Moves up to 5 px per frame; a full push right adds 5 to X. Stick
                                // Y is negated because screen Y grows downward. The clamp keeps
                                // the sprite inside the playfield and below the timer bar.
                                Boogey.Position += new Vector2(Control.ThumbSticks.Left.X, -Control.ThumbSticks.Left.Y) * 5;
                                Boogey.Position = new Vector2(MathHelper.Clamp(Boogey.Position.X, 128 + (image_boogyman.Width / 2), 1152 - (image_boogyman.Width / 2)), MathHelper.Clamp(Boogey.Position.Y, 72 + (image_boogyman.Height / 2) + Top_Margin, 648 - (image_boogyman.Height / 2)));
                                // The facing changes only for a firm push, over 0.25, that
                                // actually moved the boogeyman, so a resting stick or a push into
                                // a wall keeps the last facing. The rotation then turns toward it
                                // through MyMath.Turn, which is passed 15 degrees.
                                if (Control.ThumbSticks.Left.Length() > 0.25f && Boogey.Position != Boogey.Old_Position) Boogey.Rotation_Target = MyMath.GetAngle(MyMath.PointTo(Boogey.Old_Position, Boogey.Position));
                                Boogey.Rotation = MyMath.Turn(Boogey.Rotation, Boogey.Rotation_Target, MathHelper.ToRadians(15));
                                Boogey.Boundry.Center = new Vector3(Boogey.Position, 0);
                                // A footstep cue plays for each 75 px travelled.
                                Boogey.Distance += Vector2.Distance(Boogey.Position, Boogey.Old_Position);
                                if (Boogey.Distance >= 75)
                                {
                                    MySoundBank.PlayCue("foot");
                                    Boogey.Distance = 0;
                                }
                                // Touching any teddy loses the level, with a squeak.
                                for (int a = 0; a < Teddy.Count; a++)
                                {
                                    if (Boogey.Boundry.Intersects(Teddy[a].Boundry) == true)
                                    {
                                        Lose = true;
                                        Light_Delay_Max = 60;
                                        MySoundBank.PlayCue("squeak");
                                    }
                                }
                            }
                            // Capturing needs continuous contact with the nearest uncaptured bed.
                            // The first frame of contact loads Capture with Capture_Max, each
                            // later frame lowers it, and reaching 0 captures the kid; losing
                            // contact resets Capture to 0. The level is won when no kid is left
                            // uncaptured, which starts the capture animation. Each capture also
                            // takes 60 frames off the scare clock.
                            if (Closest_Bed > -1 && Boogey.Boundry.Intersects(Kid[Closest_Bed].Boundry) == true)
                            {
                                if (Boogey.Capture > 0)
                                {
                                    Boogey.Capture--;
                                    if (Boogey.Capture == 0)
                                    {
                                        Kid[Closest_Bed].Is_Captured = true;
                                        Win = true;
                                        for (int a = 0; a < Kid.Count; a++)
                                        {
                                            if (Kid[a].Is_Captured == false)
                                            {
                                                Win = false;
                                                break;
                                            }
                                        }
                                        if (Win == true) Capture = new capture(360);
                                        Scare.Timer -= 60;
                                        if (Scare.Timer < 0) Scare.Timer = 0;
                                        MySoundBank.PlayCue("hit");
                                    }
                                }
                                else Boogey.Capture = Boogey.Capture_Max;
                            }
                            else Boogey.Capture = 0;
                        }
                        // Sparks keep moving during a loss, so the burst can spread.
                        Star_Move();
                    }
                }
            }
            // Play_Music runs every frame of the Play state, paused or not.
            Play_Music();
            if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
            // Back opens the quit prompt. Error_Show relies on its title, "WARNING", to read the
            // answer as quit or keep playing.
            if (Control.Buttons.Back == ButtonState.Pressed)
            {
                if (Back_Pressed == false)
                {
                    Error_Call((PlayerIndex)Primary_Pad, "WARNING", "QUIT GAME?", new List<string> { "Keep Playing", "Return To Title Screen" }, MessageBoxIcon.Warning);
                    MySoundBank.PlayCue("click");
                    Back_Pressed = true;
                }
            }
        }
        /// <summary>
        /// Draws the play screen in one of three modes: the capture animation with the HUD after a
        /// win, the full level under its darkness mask, or the pause menu around the video after a
        /// Start pause. A pause caused by the Guide draws nothing here.
        /// </summary>
        void Play_Draw()
        {
            if (Pause == false)
            {
                if (Win == true)
                {
                    Capture_Draw();
                    // After a win, the capture animation covers the level, with only the draining
                    // timer bar and the HUD text over it.
                    spriteBatch.Draw(image_box, new Rectangle(128, 72, (int)MathHelper.Lerp(0, 1024, Timer / Timer_Max), Top_Margin), Color.Yellow);
                    spriteBatch.DrawString(Font, Score_Display, new Vector2(1152 - Font.MeasureString(Score_Display).X, 72 + Top_Margin - 7), Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "LEVEL " + (Level + 1), new Vector2(128, 72 + Top_Margin - 7), Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                }
                else
                {
                    // The mask is built in two passes into renderTarget: first a white screen with
                    // each light drawn as a half-transparent black disc at its Scale, then that
                    // texture drawn back through the effect shader. The batch must be ended before
                    // the render target changes, and begun again afterwards.
                    spriteBatch.End();



                    GraphicsDevice.SetRenderTarget(0, renderTarget);
                    spriteBatch.Begin();
                    spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), Color.White);
                    for (int a = 0; a < Light.Count; a++) spriteBatch.Draw(image_light, Light[a].Position, null, new Color(0, 0, 0, 128), 0, new Vector2(image_light.Width / 2, image_light.Height / 2), Light[a].Scale, SpriteEffects.None, 0);
                    spriteBatch.End();
                    GraphicsDevice.SetRenderTarget(0, null);
                    image_renderTarget = renderTarget.GetTexture();
                    spriteBatch.Begin();
                    spriteBatch.End();
                    GraphicsDevice.SetRenderTarget(0, renderTarget);
                    // SpriteBlendMode.None writes the shader's output as it is, rather than
                    // blending it over what is already there.
                    spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);
                    effect.Begin();
                    effect.CurrentTechnique.Passes[0].Begin();
                    spriteBatch.Draw(image_renderTarget, Vector2.Zero, null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                    spriteBatch.End();
                    effect.CurrentTechnique.Passes[0].End();
                    effect.End();
                    GraphicsDevice.SetRenderTarget(0, null);
                    image_renderTarget = renderTarget.GetTexture();
                    spriteBatch.Begin();

                    // The background, beds, teddies and boogeyman are drawn first, so the mask can
                    // cover them.
                    spriteBatch.Draw(image_level[Background[Back_Num]], Vector2.Zero, Color.White);

                    Kid_Draw();
                    for (int a = 0; a < Teddy.Count; a++) spriteBatch.Draw(image_teddy, Teddy[a].Position, null, Color.White, 0, new Vector2(image_teddy.Width / 2, image_teddy.Height / 2), 1.0f, SpriteEffects.None, 0);

                    // During a loss, the boogeyman shakes by up to 0 to 3 px, growing as White
                    // climbs to White_Max.
                    if (Lose == true && Boogey.White < Boogey.White_Max) Boogey.Shake = new Vector2(MyMath.GetRandomInteger(-(int)MathHelper.Lerp(0, 3, (Boogey.White / Boogey.White_Max)), (int)MathHelper.Lerp(0, 3, (Boogey.White / Boogey.White_Max))), MyMath.GetRandomInteger(-(int)MathHelper.Lerp(0, 3, (Boogey.White / Boogey.White_Max)), (int)MathHelper.Lerp(0, 3, (Boogey.White / Boogey.White_Max))));
                    else Boogey.Shake = Vector2.Zero;
                    // The body is drawn under the mask, so in the dark it shows only through the
                    // mask. While the room is still darkening, the eyes are drawn under the mask
                    // too; later they are drawn over it.
                    if ((Lose == false || Boogey.White < Boogey.White_Max) && (Lose == true || Light_Delay == 0))
                    {
                        spriteBatch.Draw(image_boogyman, Boogey.Position + Boogey.Shake, null, Color.White, Boogey.Rotation, new Vector2(image_boogyman.Width / 2, image_boogyman.Height / 2), 1.0f, SpriteEffects.None, 0);
                    }
                    else if ((Lose == false || Boogey.White < Boogey.White_Max) && Light_Delay > 0)
                    {
                        spriteBatch.Draw(image_boogyman, Boogey.Position, null, Color.White, Boogey.Rotation, new Vector2(image_boogyman.Width / 2, image_boogyman.Height / 2), 1.0f, SpriteEffects.None, 0);
                        spriteBatch.Draw(image_boogy_eyes, Boogey.Position, null, Color.White, Boogey.Rotation, new Vector2(image_boogy_eyes.Width / 2, image_boogy_eyes.Height / 2), 1.0f, SpriteEffects.None, 0);
                    }
                    // Tinting the mask black keeps only its alpha. During the opening delay, its
                    // alpha goes from 0 to 255 as Light_Delay falls: at 150 of 300 it is Lerp(255,
                    // 0, 0.5), stored as 127. After a loss, Light_Delay climbs to 60 and the mask
                    // fades out the same way.
                    if (Light_Delay > 0) spriteBatch.Draw(image_renderTarget, Vector2.Zero, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, Light_Delay / Light_Delay_Max)));
                    else spriteBatch.Draw(image_renderTarget, Vector2.Zero, Color.Black);
                    if ((Lose == true && Boogey.White < Boogey.White_Max) || Light_Delay == 0)
                    {
                        // Eyes drawn over the mask glow in the dark. They fade in as Eye_Fade
                        // falls, carry the shake once fully shown, and get the white overlay
                        // during a loss.
                        if (Boogey.Eye_Fade > 0) spriteBatch.Draw(image_boogy_eyes, Boogey.Position, null, new Color(255, 255, 255, (byte)MathHelper.Lerp(255, 0, Boogey.Eye_Fade / 60)), Boogey.Rotation, new Vector2(image_boogy_eyes.Width / 2, image_boogy_eyes.Height / 2), 1.0f, SpriteEffects.None, 0);
                        else spriteBatch.Draw(image_boogy_eyes, Boogey.Position + Boogey.Shake, null, Color.White, Boogey.Rotation, new Vector2(image_boogy_eyes.Width / 2, image_boogy_eyes.Height / 2), 1.0f, SpriteEffects.None, 0);
                        if (Lose == true && Boogey.White < Boogey.White_Max) spriteBatch.Draw(image_boogy_white, Boogey.Position + Boogey.Shake, null, new Color(255, 255, 255, (byte)MathHelper.Lerp(0, 255, (Boogey.White / Boogey.White_Max))), Boogey.Rotation, new Vector2(image_boogy_white.Width / 2, image_boogy_white.Height / 2), 1.0f, SpriteEffects.None, 0);
                    }
                    if (Boogey.Capture > 0 && Lose == false)
                    {
                        // A blue fill rises inside the bed as Capture falls. Its bottom stays 2 px
                        // above the bed's lower edge, its height is 0 at Capture_Max, and it
                        // covers half the bed at half. The bed frame is redrawn on top.
                        spriteBatch.Draw(image_box, new Rectangle((int)Kid[Closest_Bed].Position.X - (image_bed.Width / 2) + 2, (int)(Kid[Closest_Bed].Position.Y - (image_bed.Height / 2) + MathHelper.Lerp(0, image_bed.Height, Boogey.Capture / Boogey.Capture_Max) - 2), image_bed.Width - 4, (int)MathHelper.Lerp(image_bed.Height, 0, Boogey.Capture / Boogey.Capture_Max)), Color.Blue);
                        spriteBatch.Draw(image_bed_frame, Kid[Closest_Bed].Position, null, Color.White, 0, new Vector2(image_bed_frame.Width / 2, image_bed_frame.Height / 2), 1.0f, SpriteEffects.None, 0);
                    }

                    if (Lose == false)
                    {
                        // The timer bar spans 1024 px at full time and 512 px with 1800 frames
                        // left; it is hidden once the level is lost.
                        if (Popup.Active == true && Popup.Image == image_help_time && Time_Flash < 5) spriteBatch.Draw(image_box, new Rectangle(128, 72, (int)MathHelper.Lerp(0, 1024, Timer / Timer_Max), Top_Margin), Color.Black);
                        else spriteBatch.Draw(image_box, new Rectangle(128, 72, (int)MathHelper.Lerp(0, 1024, Timer / Timer_Max), Top_Margin), Color.Yellow);
                    }

                    spriteBatch.DrawString(Font, Score_Display, new Vector2(1152 - Font.MeasureString(Score_Display).X, 72 + Top_Margin - 7), Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "LEVEL " + (Level + 1), new Vector2(128, 72 + Top_Margin - 7), Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                    Star_Draw();

                    if (Lose == true)
                    {
                        // A full-strength white flash appears when White reaches its maximum and
                        // fades as Screen climbs. Then the black screen, the game-over image and
                        // the A prompt fade in together as Black climbs.
                        if (Boogey.White == Boogey.White_Max) spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), new Color(255, 255, 255, (byte)MathHelper.Lerp(255, 0, Boogey.Screen / Boogey.Screen_Max)));
                        if (Boogey.Screen == Boogey.Screen_Max)
                        {
                            spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), new Color(0, 0, 0, (byte)MathHelper.Lerp(0, 255, Boogey.Black / Boogey.Black_Max)));
                            spriteBatch.Draw(image_gameover, new Vector2(640, 360), null, new Color(255, 255, 255, (byte)MathHelper.Lerp(0, 255, Boogey.Black / Boogey.Black_Max)), 0, new Vector2(image_gameover.Width / 2, image_gameover.Height / 2), 1.0f, SpriteEffects.None, 0);
                            spriteBatch.Draw(image_control_a, new Vector2(640, 360 + (image_gameover.Height / 2) + 10 + image_control_a.Height / 2), null, new Color(255, 255, 255, (byte)MathHelper.Lerp(0, 255, Boogey.Black / Boogey.Black_Max)), 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1.0f, SpriteEffects.None, 0);
                            // The trial note fades in with the game-over image, since a trial
                            // skips name entry.
                            if (Guide.IsTrialMode == true)
                            {
                                spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 648 - (image_mirovia_bar.Height / 2)), null, new Color(255, 255, 255, (byte)MathHelper.Lerp(0, 255, Boogey.Black / Boogey.Black_Max)), 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1.0f, SpriteEffects.None, 0);
                                spriteBatch.DrawString(Font, "HIGH SCORES ARE NOT SAVED IN TRIAL MODE", new Vector2(640, 648 - (image_mirovia_bar.Height / 2)), new Color(255, 255, 0, (byte)MathHelper.Lerp(0, 255, Boogey.Black / Boogey.Black_Max)), 0, new Vector2(Font.MeasureString("HIGH SCORES ARE NOT SAVED IN TRIAL MODE").X / 2, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);
                            }
                        }
                    }
                }
                // The popup, scare image and buy prompt are drawn above everything, in both the
                // win branch and the normal one.
                if (Popup.Active == true)
                {
                    spriteBatch.Draw(Popup.Image, Popup.Position, null, Color.White, 0, new Vector2(Popup.Image.Width / 2, Popup.Image.Height / 2), Popup.Scale, SpriteEffects.None, 0);
                }
                // The scare image jitters by up to 2 px each frame.
                if (Scare.Active == true) spriteBatch.Draw(image_scare, Vector2.Zero + new Vector2(MyMath.GetRandomInteger(-2, 2), MyMath.GetRandomInteger(-2, 2)), Color.White);
                if (Unlock_Game == true)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "PRESS [A] TO BUY GAME", new Vector2(640, 360), Color.White, 0, new Vector2(Font.MeasureString("PRESS [A] TO BUY GAME").X / 2, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);
                }
            }
            else if (Guide_Paused == false)
            {
                // The last video frame stays in videoTexture, and the pause menu is laid out
                // around its size: the bar and buttons at its bottom edge, the title and volume
                // icon at its top.
                if (player.State != MediaState.Stopped) videoTexture = player.GetTexture();
                if (videoTexture != null)
                {
                    spriteBatch.Draw(videoTexture, new Vector2(640, 360), null, Color.White, 0, new Vector2(videoTexture.Width / 2, videoTexture.Height / 2), 1.0f, SpriteEffects.None, 0);
                }
                spriteBatch.Draw(image_mirovia_bar, new Vector2(640 - (image_mirovia_bar.Width / 2), 360 + (videoTexture.Height / 2) - (image_mirovia_bar.Height / 2)), Color.White);
                if (Pause_Counter < 15) spriteBatch.DrawString(Font, "PAUSE", new Vector2(640 - (Font.MeasureString("PAUSE").X / 2), 360 + (videoTexture.Height / 2) - (Font.MeasureString("0").Y / 2) + 2), Color.Yellow);
                spriteBatch.Draw(image_control_b, new Vector2(1152 - image_control_b.Width, 360 + (videoTexture.Height / 2) - (image_control_b.Height / 2)), Color.White);
                spriteBatch.DrawString(Font, "RETURN TO GAME", new Vector2(1152 - image_control_b.Width - 5 - Font.MeasureString("RETURN TO GAME").X, 360 + (videoTexture.Height / 2) - (Font.MeasureString("0").Y / 2) + 2), Color.White);
                spriteBatch.Draw(image_control_back, new Vector2(128, 360 + (videoTexture.Height / 2) - (image_control_back.Height / 2)), Color.White);
                spriteBatch.DrawString(Font, "QUIT GAME", new Vector2(128 + image_control_back.Width + 5, 360 + (videoTexture.Height / 2) - (Font.MeasureString("0").Y / 2) + 2), Color.White);
                spriteBatch.Draw(image_video_title, new Vector2(640, 360 - (videoTexture.Height / 2)), null, Color.White, 0, new Vector2(image_video_title.Width / 2, image_video_title.Height / 2), 1.0f, SpriteEffects.None, 0);
                spriteBatch.Draw(image_control_a, new Vector2(640 - (videoTexture.Width / 2), 360 - (videoTexture.Height / 2)), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1.0f, SpriteEffects.None, 0);
                if (player.Volume == 0) spriteBatch.Draw(image_volume0, new Vector2(640 - (videoTexture.Width / 2) + (image_control_a.Width / 2) + 5, 360 - (videoTexture.Height / 2)), null, Color.White, 0, new Vector2(0, image_volume0.Height / 2), 1.0f, SpriteEffects.None, 0);
                else spriteBatch.Draw(image_volume1, new Vector2(640 - (videoTexture.Width / 2) + (image_control_a.Width / 2) + 5, 360 - (videoTexture.Height / 2)), null, Color.White, 0, new Vector2(0, image_volume1.Height / 2), 1.0f, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Back or B returns to the title. Both latches must be clear, so a button still held from
        /// entering the screen does nothing.
        /// </summary>
        void Help_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);
            if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
            if (Control.Buttons.B == ButtonState.Released) B_Pressed = false;
            if (Control.Buttons.Back == ButtonState.Pressed || Control.Buttons.B == ButtonState.Pressed)
            {
                if (Back_Pressed == false && B_Pressed == false)
                {
                    FadeTo(state.Title);
                    MySoundBank.PlayCue("click");
                    Back_Pressed = true;
                    B_Pressed = true;
                }
            }
        }
        /// <summary>
        /// Draws the help image with the BACK hint at the bottom-left of the playfield.
        /// </summary>
        void Help_Draw()
        {
            spriteBatch.Draw(image_help, Vector2.Zero, Color.White);
            spriteBatch.Draw(image_control_back, new Vector2(128, 648 - (image_control_back.Height / 2)), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "BACK", new Vector2(128 + image_control_back.Width + 5, 648 - (image_control_back.Height / 2) + 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
        }
        /// <summary>
        /// Fills the text of each row: the score zero-padded to five digits, as
        /// Update_Score_Display does, and the name drawn at 0.75 like the other columns.
        /// </summary>
        void Highscores_Init()
        {
            for (int a = 0; a < Highscore.Score.Length; a++)
            {
                Highscore.Display[a] = Highscore.Score[a].Score.ToString("00000");
                Highscore.Scale[a] = 0.75f;
            }
        }
        /// <summary>
        /// Back or B returns to the title, but not while the save that brought the player here is
        /// still counting down.
        /// </summary>
        void Highscores_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);
            if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
            if (Control.Buttons.B == ButtonState.Released) B_Pressed = false;
            if (SaveGameRequested == 0 && ((Control.Buttons.Back == ButtonState.Pressed && Back_Pressed == false) || (Control.Buttons.B == ButtonState.Pressed && B_Pressed == false)))
            {
                FadeTo(state.Title);
                MySoundBank.PlayCue("click");
                Back_Pressed = true;
                B_Pressed = true;
            }
        }
        /// <summary>
        /// Lays out three columns: names right-aligned at x 540, scores centred at 640 and levels
        /// left-aligned at 740, in rows 42 px apart from y 255. A name's origin is its unscaled
        /// width, and scaling happens about the origin, so names end at 540 at any Scale. The level
        /// column shows the stored Level, which counts from 0, while the HUD shows Level + 1.
        /// </summary>
        void Highscores_Draw()
        {
            spriteBatch.Draw(image_title_back, Vector2.Zero, Color.White);
            spriteBatch.Draw(image_highscores, new Vector2(640 - (image_highscores.Width / 2), 100), Color.White);
            spriteBatch.DrawString(Font, "NAME", new Vector2(540, 213), Color.SkyBlue, 0, new Vector2(Font.MeasureString("NAME").X, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "SCORE", new Vector2(640, 213), Color.SkyBlue, 0, new Vector2(Font.MeasureString("SCORE").X / 2, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "LEVEL", new Vector2(740, 213), Color.SkyBlue, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);
            for (int a = 0; a < Highscore.Score.Length; a++)
            {
                spriteBatch.DrawString(Font, Highscore.Score[a].Name, new Vector2(540, (a * 42) + 255), Color.White, 0, new Vector2(Font.MeasureString(Highscore.Score[a].Name).X, Font.MeasureString("0").Y / 2), Highscore.Scale[a], SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, Highscore.Display[a], new Vector2(640, (a * 42) + 255), Color.White, 0, new Vector2(Font.MeasureString(Highscore.Display[a]).X / 2, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, Highscore.Score[a].Level.ToString(), new Vector2(740, (a * 42) + 255), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            }
            // The BACK hint is hidden while the save is in progress, matching Highscores_Nav.
            if (SaveGameRequested == 0)
            {
                spriteBatch.Draw(image_control_back, new Vector2(1152 - (image_control_back.Width), 648 - (image_control_back.Height / 2)), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1.0f, SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, "BACK", new Vector2(1152 - image_control_back.Width - 5 - Font.MeasureString("BACK").X * 0.75f, 648 - (image_control_back.Height / 2) + 2), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Runs every frame on the game-over screen after A in the full game, spread over several
        /// frames. A run that does not beat the last entry goes straight to the title fade. A
        /// qualifying run opens the keyboard with the gamertag, or "Player N", as the default. When
        /// the keyboard finishes, the name, score and level are inserted and the table re-sorted.
        /// The next frame requests a 30-frame save and fades to the high-score screen.
        /// </summary>
        void Highscores_Name_Entry()
        {
            if (Highscore.Keyboard_Result == null)
            {
                Highscore.New = false;
                // Entered stays true through the keyboard, so a finished entry is not offered
                // again on the next frame.
                if (Highscore.Entered == false && Score > Highscore.Score[Highscore.Score.Length - 1].Score)
                {
                    Highscore.Entered = true;
                    Highscore.New = true;
                }
            }
            if (Highscore.New == false && Highscore.Entered == true)
            {
                Highscore.Entered = false;
                // Reached on the frame after the keyboard finishes, with Entered still true and
                // New cleared above. FadeScreen holds the fade below until this save is written.
                SaveGameRequested = 30;
            }
            if (Highscore.New == true)
            {
                if (Highscore.Keyboard_Result == null)
                {
                    try
                    {
                        // If opening the keyboard throws, Entered is cleared while New stays true,
                        // so the next frame sets both again and retries.
                        if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null) Highscore.Keyboard_Result = Microsoft.Xna.Framework.GamerServices.Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", "Player " + (Primary_Pad + 1), null, null);
                        else Highscore.Keyboard_Result = Microsoft.Xna.Framework.GamerServices.Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag, null, null);
                    }
                    catch
                    {
                        Highscore.Entered = false;
                    }
                }
                else
                {
                    if (Highscore.Keyboard_Result.IsCompleted)
                    {
                        string Data = Microsoft.Xna.Framework.GamerServices.Guide.EndShowKeyboardInput(Highscore.Keyboard_Result);
                        // A cancelled keyboard returns null, and the default name is used instead.
                        if (Data == null)
                        {
                            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null) Data = "Player " + (Primary_Pad + 1);
                            else Data = Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag;
                        }
                        // Names are cut to 15 characters, so a 20-character entry loses its last
                        // 5.
                        if (Data.Length > 15) Data = Data.Remove(15, Data.Length - 15);
                        // The score is checked again because the table could have changed while
                        // the keyboard was open; the new entry overwrites the lowest slot.
                        if (Score > Highscore.Score[Highscore.Score.Length - 1].Score)
                        {
                            Highscore.Score[Highscore.Score.Length - 1].Name = Data;
                            Highscore.Score[Highscore.Score.Length - 1].Score = Score;
                            Highscore.Score[Highscore.Score.Length - 1].Level = Level;
                            List<score> Sort = new List<score>();
                            for (int a = 0; a < Highscore.Score.Length; a++) Sort.Add(Highscore.Score[a]);
                            // Comparing s2 to s1 sorts from high to low. List.Sort is not stable,
                            // so equal scores may trade places.
                            Sort.Sort(delegate(score s1, score s2) { return s2.Score.CompareTo(s1.Score); });
                            for (int a = 0; a < Highscore.Score.Length; a++) Highscore.Score[a] = Sort[a];
                        }
                        Highscore.Keyboard_Result = null;
                    }
                }
            }
            // A run that did not qualify goes to the title; a saved one goes to the high-score
            // table.
            if (Highscore.New == false || SaveGameRequested == 30)
            {
                if (SaveGameRequested == 30) FadeTo(state.Highscores);
                else FadeTo(state.Title);
            }
        }
        /// <summary>
        /// Animates every kid and finds the nearest uncaptured one. Eyes wait a random delay, pick
        /// a target between -3 and 3, and step 1 px per frame toward it. Closest_Bed ends as -1
        /// when every kid is captured or none is within 1280 px.
        /// </summary>
        void Kid_Move()
        {
            Closest_Bed = -1;
            float Distance = 1280;
            for (int a = 0; a < Kid.Count; a++)
            {
                if (Kid[a].Eye_Delay > 0)
                {
                    Kid[a].Eye_Delay--;
                    if (Kid[a].Eye_Delay == 0)
                    {
                        Kid[a].Eye_Target = MyMath.GetRandomInteger(-3, 3);
                    }
                }
                else
                {
                    if (Kid[a].Eye_X < Kid[a].Eye_Target) Kid[a].Eye_X++;
                    if (Kid[a].Eye_X > Kid[a].Eye_Target) Kid[a].Eye_X--;
                    if (Kid[a].Eye_X == Kid[a].Eye_Target) Kid[a].Eye_Delay = MyMath.GetRandomInteger(0, 150);
                }
                // Hands rise 2 px per frame to 20, which takes 10 frames, then hold and shake for
                // a random 60 to 300 frames. They sink 0.05 px per frame, which takes 400 frames
                // from 20, and rest for another random delay before rising again.
                if (Kid[a].Hand_Target == 0)
                {
                    if (Kid[a].Hand_Delay > 0)
                    {
                        Kid[a].Hand_Delay--;
                        if (Kid[a].Hand_Delay == 0) Kid[a].Hand_Target = 20;
                    }
                    else
                    {
                        Kid[a].Hands -= 0.05f;
                        if (Kid[a].Hands <= 0) Kid[a].Hand_Delay = MyMath.GetRandomInteger(60, 300);
                    }
                }
                else
                {
                    if (Kid[a].Hand_Delay > 0)
                    {
                        Kid[a].Hand_Delay--;
                        if (Kid[a].Hand_Delay == 0) Kid[a].Hand_Target = 0;
                    }
                    else
                    {
                        Kid[a].Hands += 2;
                        if (Kid[a].Hands >= 20) Kid[a].Hand_Delay = MyMath.GetRandomInteger(60, 300);
                    }
                }
                if (Kid[a].Hand_Target == 20 && Kid[a].Hand_Delay > 0) Kid[a].Shake = new Vector2(MyMath.GetRandomInteger(-1, 1), MyMath.GetRandomInteger(-1, 1));
                else Kid[a].Shake = Vector2.Zero;
                // Captured kids are skipped, so the capture test always aims at a bed still worth
                // taking.
                if (Kid[a].Is_Captured == false && Vector2.Distance(Kid[a].Position, Boogey.Position) < Distance)
                {
                    Distance = Vector2.Distance(Kid[a].Position, Boogey.Position);
                    Closest_Bed = a;
                }
            }
        }
        /// <summary>
        /// Draws each bed. For uncaptured kids, it adds the clothes, then the head and eyes 25 px
        /// above centre with the shake, then the sheet and hands. A captured kid leaves an empty
        /// bed.
        /// </summary>
        void Kid_Draw()
        {
            for (int a = 0; a < Kid.Count; a++)
            {
                spriteBatch.Draw(image_bed, Kid[a].Position, null, Color.White, 0, new Vector2(image_bed.Width / 2, image_bed.Height / 2), 1.0f, SpriteEffects.None, 0);
                if (Kid[a].Is_Captured == false)
                {
                    spriteBatch.Draw(image_clothes, Kid[a].Position, null, Kid[a].Shirt_Color, 0, new Vector2(image_clothes.Width / 2, image_clothes.Height / 2), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_head, new Vector2(Kid[a].Position.X, Kid[a].Position.Y - 25) + Kid[a].Shake, null, Color.White, 0, new Vector2(image_head.Width / 2, image_head.Height / 2), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_eyes, new Vector2(Kid[a].Position.X + Kid[a].Eye_X, Kid[a].Position.Y - 25) + Kid[a].Shake, null, Color.White, 0, new Vector2(image_eyes.Width / 2, image_eyes.Height / 2), 1.0f, SpriteEffects.None, 0);
                    // The sheet is inset 8 px from each side of the bed. Its top is Hands px above
                    // the bed centre, and its bottom stays fixed 10 px above the bed's lower edge,
                    // so raising the hands pulls the sheet up.
                    spriteBatch.Draw(image_box, new Rectangle((int)Kid[a].Position.X - (image_bed.Width / 2) + 8, (int)(Kid[a].Position.Y - Kid[a].Hands), image_bed.Width - 16, (int)((image_bed.Height / 2) + Kid[a].Hands - 10)), Kid[a].Sheet_Color);
                    spriteBatch.Draw(image_hands, new Vector2(Kid[a].Position.X, Kid[a].Position.Y - Kid[a].Hands), null, Color.White, 0, new Vector2(image_hands.Width / 2, image_hands.Height / 2), 1.0f, SpriteEffects.None, 0);
                }
            }
        }
        /// <summary>
        /// Each light moves Speed along MyMath.PointTo toward its target. When it is within twice
        /// its Speed, it picks a new random target in the playfield instead of moving that frame.
        /// Any light whose sphere touches the boogeyman loses the level.
        /// </summary>
        void Light_Move()
        {
            for (int a = 0; a < Light.Count; a++)
            {
                if (Vector2.Distance(Light[a].Position, Light[a].Target_Position) < Light[a].Speed * 2) Light[a].Target_Position = new Vector2(MyMath.GetRandomInteger(128, 1152), MyMath.GetRandomInteger(72, 648));
                else Light[a].Position += MyMath.PointTo(Light[a].Position, Light[a].Target_Position) * Light[a].Speed;
                Light[a].Boundry.Center = new Vector3(Light[a].Position, 0);
                if (Light[a].Boundry.Intersects(Boogey.Boundry) == true)
                {
                    Lose = true;
                    Light_Delay_Max = 60;
                    MySoundBank.PlayCue("light");
                }
            }
        }
        /// <summary>
        /// Steps the capture animation by one frame. The stages last 30, 5, 30, 5, 30, 5, 5, 30 and
        /// 60 frames. A laugh plays on the first frame; the scrape starts after stage 2, pauses
        /// halfway through stage 4 and resumes with a scream after stage 7; the animation ends
        /// after stage 8. Callers see Active turn false when it ends.
        /// </summary>
        void Capture_Move()
        {
            if (Capture.Active == true)
            {
                if (Capture.Stage == 0)
                {
                    Capture.Counter++;
                    if (Capture.Counter == 1) MySoundBank.PlayCue("laugh");
                    if (Capture.Counter == 30)
                    {
                        Capture.Stage += 1;
                        Capture.Counter = 0;
                    }
                }
                // Stage 1 is tested with a plain if, so the frame that ends stage 0 also counts
                // the first frame of stage 1.
                if (Capture.Stage == 1)
                {
                    Capture.Counter += 1;
                    if (Capture.Counter == 5)
                    {
                        Capture.Stage += 1;
                        Capture.Counter = 0;
                    }
                }
                else if (Capture.Stage == 2)
                {
                    Capture.Counter++;
                    if (Capture.Counter == 30)
                    {
                        Capture.Stage += 1;
                        Capture.Counter = 0;
                        Scrape.Play();
                    }
                }
                else if (Capture.Stage == 3)
                {
                    Capture.Counter += 1;
                    if (Capture.Counter == 5)
                    {
                        Capture.Stage += 1;
                        Capture.Counter = 0;
                    }
                }
                else if (Capture.Stage == 4)
                {
                    Capture.Counter++;
                    if (Capture.Counter == 15)
                    {
                        Scrape.Pause();
                        // Is_Paused keeps UnPause_Game from resuming the scrape during this quiet
                        // part.
                        Capture.Is_Paused = true;
                    }
                    if (Capture.Counter == 30)
                    {
                        Capture.Stage += 1;
                        Capture.Counter = 0;
                    }
                }
                else if (Capture.Stage == 5)
                {
                    Capture.Counter += 1;
                    if (Capture.Counter == 5)
                    {
                        Capture.Stage += 1;
                        Capture.Counter = 0;
                    }
                }
                else if (Capture.Stage == 6)
                {
                    Capture.Counter += 1;
                    if (Capture.Counter == 5)
                    {
                        Capture.Stage += 1;
                        Capture.Counter = 0;
                    }
                }
                else if (Capture.Stage == 7)
                {
                    Capture.Counter++;
                    if (Capture.Counter == 30)
                    {
                        Capture.Stage += 1;
                        Capture.Counter = 0;
                        MySoundBank.PlayCue("scream");
                        Scrape.Resume();
                        Capture.Is_Paused = false;
                    }
                }
                else if (Capture.Stage == 8)
                {
                    Capture.Counter++;
                    if (Capture.Counter == 60)
                    {
                        Capture.Active = false;
                        Scrape.Stop(AudioStopOptions.Immediate);
                        // A stopped cue cannot be replayed, so a fresh one is fetched for the next
                        // capture.
                        Scrape = MySoundBank.GetCue("scrape");
                    }
                }
                Capture.Rotation += 10;
            }
        }
        /// <summary>
        /// Draws the head and two hands for the current stage, each twice: once in white, and once
        /// as a black copy whose alpha is Lerp(255, 0, scale), so smaller parts look darker. At
        /// scale 0.75 that alpha is 63; at 1.0 it is 0. The hands' origin is 50 px above their top,
        /// so they hang below Capture.Y.
        /// </summary>
        void Capture_Draw()
        {
            if (Capture.Active == true)
            {
                if (Capture.Stage == 0)
                {
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, Color.White, 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(540, Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(740, Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                    // In stages 0 to 2 the hands are at full scale, so their black copies have
                    // alpha 0, and only the head darkens as it shrinks.
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 1.0f)), 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(540, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 1.0f)), 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(740, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 1.0f)), 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                }
                if (Capture.Stage == 1)
                {
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, Color.White, 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(540, Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(740, Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f))), 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(540, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 1.0f)), 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(740, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 1.0f)), 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                }
                if (Capture.Stage == 2)
                {
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, Color.White, 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(540, Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(740, Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 0.75f)), 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(540, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 1.0f)), 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(740, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 1.0f)), 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                }
                if (Capture.Stage == 3)
                {
                    // Stage 3 shrinks the head from 0.75 to 0.5 and pulls the jittering hands in
                    // toward the centre at 0.75 scale. At Counter 2, t = 0.4: the head is at 0.65,
                    // and the left hand's x is Lerp(640, 540, 0.9) = 550.
                    Vector2 Left = new Vector2(MyMath.GetRandomInteger(-1, 1), MyMath.GetRandomInteger(-3, 3));
                    Vector2 Right = new Vector2(MyMath.GetRandomInteger(-1, 1), MyMath.GetRandomInteger(-3, 3));
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, Color.White, 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), MathHelper.Lerp(0.75f, 0.5f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f)), Capture.Y) + Left, null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f)), Capture.Y) + Right, null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, MathHelper.Lerp(0.75f, 0.5f, Capture.Counter / 5.0f))), 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), MathHelper.Lerp(0.75f, 0.5f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f)), Capture.Y) + Left, null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f))), 0, new Vector2(image_hand_big.Width / 2, -50), MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f)), Capture.Y) + Right, null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f))), 0, new Vector2(image_hand_big.Width / 2, -50), MathHelper.Lerp(1.0f, 0.75f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                }
                if (Capture.Stage == 4)
                {
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, Color.White, 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), 0.5f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, 0.75f), Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, 0.75f), Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 0.5f)), 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), 0.5f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, 0.75f), Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 0.75f)), 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, 0.75f), Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 0.75f)), 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                }
                if (Capture.Stage == 5)
                {
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, Color.White, 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), MathHelper.Lerp(0.5f, 0.6f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, 0.75f), Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, 0.75f), Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, MathHelper.Lerp(0.5f, 0.6f, Capture.Counter / 5.0f))), 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), MathHelper.Lerp(0.5f, 0.6f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, 0.75f), Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 0.75f)), 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, 0.75f), Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 0.75f)), 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                }
                if (Capture.Stage == 6)
                {
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, Color.White, 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), 0.6f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, 0.75f), Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                    // Stage 6 swings the right hand back out to x 740 at full size.
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, MathHelper.Lerp(0.75f, 1.0f, Capture.Counter / 5.0f)), Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), MathHelper.Lerp(0.75f, 1.0f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 0.6f)), 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), 0.6f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, 0.75f), Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 0.75f)), 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, MathHelper.Lerp(0.75f, 1.0f, Capture.Counter / 5.0f)), Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, MathHelper.Lerp(0.75f, 1.0f, Capture.Counter / 5.0f))), 0, new Vector2(image_hand_big.Width / 2, -50), MathHelper.Lerp(0.75f, 1.0f, Capture.Counter / 5.0f), SpriteEffects.None, 0);
                }
                if (Capture.Stage == 7)
                {
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, Color.White, 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), 0.6f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, 0.75f), Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, 1.0f), Capture.Y), null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 0.6f)), 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), 0.6f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, 0.75f), Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 0.75f)), 0, new Vector2(image_hand_big.Width / 2, -50), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, 1.0f), Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, 1.0f)), 0, new Vector2(image_hand_big.Width / 2, -50), 1.0f, SpriteEffects.None, 0);
                }
                if (Capture.Stage == 8)
                {
                    Vector2 Left = new Vector2(MyMath.GetRandomInteger(-1, 1), MyMath.GetRandomInteger(-1, 1));
                    Vector2 Right = new Vector2(MyMath.GetRandomInteger(-1, 1), MyMath.GetRandomInteger(-1, 1));
                    // Stage 8 shrinks everything to nothing over 60 frames while the hands close
                    // in on x 640 and jitter.
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, Color.White, 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), MathHelper.Lerp(0.6f, 0f, Capture.Counter / 60.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, MathHelper.Lerp(0.75f, 0, Capture.Counter / 60.0f)), Capture.Y) + Left, null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), MathHelper.Lerp(0.75f, 0, Capture.Counter / 60.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, MathHelper.Lerp(1.0f, 0, Capture.Counter / 60.0f)), Capture.Y) + Right, null, Color.White, 0, new Vector2(image_hand_big.Width / 2, -50), MathHelper.Lerp(1.0f, 0, Capture.Counter / 60.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_head_big, new Vector2(640, Capture.Y), null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, MathHelper.Lerp(0.6f, 0, Capture.Counter / 60.0f))), 0, new Vector2(image_head_big.Width / 2, image_head_big.Height / 2), MathHelper.Lerp(0.6f, 0, Capture.Counter / 60.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 540, MathHelper.Lerp(0.75f, 0, Capture.Counter / 60.0f)), Capture.Y) + Left, null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, MathHelper.Lerp(0.75f, 0, Capture.Counter / 60.0f))), 0, new Vector2(image_hand_big.Width / 2, -50), MathHelper.Lerp(0.75f, 0, Capture.Counter / 60.0f), SpriteEffects.None, 0);
                    spriteBatch.Draw(image_hand_big, new Vector2(MathHelper.Lerp(640, 740, MathHelper.Lerp(1.0f, 0, Capture.Counter / 60.0f)), Capture.Y) + Right, null, new Color(0, 0, 0, (byte)MathHelper.Lerp(255, 0, MathHelper.Lerp(1.0f, 0, Capture.Counter / 60.0f))), 0, new Vector2(image_hand_big.Width / 2, -50), MathHelper.Lerp(1.0f, 0, Capture.Counter / 60.0f), SpriteEffects.None, 0);
                }
            }
        }
        /// <summary>
        /// Each spark moves by its direction, which loses 1 percent per frame, so a speed of 5
        /// takes about 389 frames to fall below 0.1. Only then does Life count up.
        /// </summary>
        void Star_Move()
        {
            for (int a = 0; a < Star.Count; a++)
            {
                Star[a].Position += Star[a].Direction;
                Star[a].Direction *= 0.99f;
                if (Star[a].Direction.Length() < 0.1f)
                {
                    Star[a].Life++;
                    if (Star[a].Life == Star[a].Life_Max)
                    {
                        // Stepping the index back keeps the spark shifted into this slot from
                        // being skipped.
                        Star.RemoveAt(a);
                        a--;
                    }
                }
            }
        }
        /// <summary>
        /// Sparks fade out as Life approaches Life_Max.
        /// </summary>
        void Star_Draw()
        {
            for (int a = 0; a < Star.Count; a++)
            {
                spriteBatch.Draw(image_glow, Star[a].Position, null, new Color(255, 255, 255, (byte)MathHelper.Lerp(255, 0, Star[a].Life / Star[a].Life_Max)), Star[a].Rotation, new Vector2(image_glow.Width / 2, image_glow.Height / 2), 1.0f, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Grows the popup by 0.1 per frame until it reaches 1.2 and plays a pop. It then shrinks
        /// the popup back to 1.0 and sets Stage 2, where Play_Nav waits for A.
        /// </summary>
        void Popup_Move()
        {
            if (Popup.Active == true)
            {
                if (Popup.Stage == 0)
                {
                    Popup.Scale += 0.1f;
                    if (Popup.Scale >= 1.2f)
                    {
                        Popup.Stage = 1;
                        MySoundBank.PlayCue("pop");
                    }
                }
                else if (Popup.Stage == 1)
                {
                    Popup.Scale -= 0.1f;
                    if (Popup.Scale <= 1.0f) Popup.Stage = 2;
                }
            }
        }
        /// <summary>
        /// Draws the five title menu rows 40 px apart from (x, y), with button icons at x and
        /// labels 30 px to their right. The order and buttons match Title_Nav: A to play, Y for the
        /// MIROVIA screen, B to toggle music, X to buy or view high scores, LB for help.
        /// </summary>
        void Draw_Main_Menu_Short(float x, float y)
        {
            float X_Button = x + 30;
            float Y_Increment = 40;

            spriteBatch.Draw(image_control_a, new Vector2(x, y), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "Play", new Vector2(X_Button, y), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);

            spriteBatch.Draw(image_control_y, new Vector2(x, y + Y_Increment), null, Color.White, 0, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "Lantern Bay Studio", new Vector2(X_Button, y + Y_Increment), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);

            spriteBatch.Draw(image_control_b, new Vector2(x, y + Y_Increment * 2), null, Color.White, 0, new Vector2(image_control_b.Width / 2, image_control_b.Height / 2), 1.0f, SpriteEffects.None, 0);
            if (Music_Is_On == true) spriteBatch.DrawString(Font, "Music (on)", new Vector2(X_Button, y + Y_Increment * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);
            else spriteBatch.DrawString(Font, "Music (off)", new Vector2(X_Button, y + Y_Increment * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);

            spriteBatch.Draw(image_control_x, new Vector2(x, y + Y_Increment * 3), null, Color.White, 0, new Vector2(image_control_x.Width / 2, image_control_lb.Height / 2), 1.0f, SpriteEffects.None, 0);

            if (Guide.IsTrialMode == true) spriteBatch.DrawString(Font, "Unlock Full Game", new Vector2(X_Button, y + Y_Increment * 3), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);
            else spriteBatch.DrawString(Font, "Highscores", new Vector2(X_Button, y + Y_Increment * 3), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);

            spriteBatch.Draw(image_control_lb, new Vector2(x, y + Y_Increment * 4), null, Color.White, 0, new Vector2(image_control_lb.Width / 2, image_control_lb.Height / 2), 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "How To Play", new Vector2(X_Button, y + Y_Increment * 4), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1.0f, SpriteEffects.None, 0);
        }
        /// <summary>
        /// Pads the score to five digits. For 42, Temp is "42"; removing two characters from
        /// "00000" leaves "000", and appending gives "00042".
        /// </summary>
        void Update_Score_Display()
        {
            string Temp = Score.ToString();
            int Length = Temp.Length;
            string Display = "00000";
            Display = Display.Remove(Display.Length - Length, Length);
            Display += Temp;
            Score_Display = Display;
        }
        /// <summary>
        /// Only records the destination; FadeScreen does the rest.
        /// </summary>
        void FadeTo(state next_state)
        {
            TargetState = next_state;
            FadeTarget = 255;
        }
        /// <summary>
        /// Runs once per Draw. The overlay rises 15 per frame until it reaches the FadeTarget of
        /// 255, which takes 17 frames. It then switches State, runs the new screen's init method
        /// and sets FadeTarget to 0, after which the overlay falls 15 per frame back to 0. Nothing
        /// moves while a save countdown is running.
        /// </summary>
        void FadeScreen()
        {
            if (SaveGameRequested == 0)
            {
                if (Fade < FadeTarget)
                {
                    Fade += 15;
                    if (Fade >= FadeTarget)
                    {
                        Fade = FadeTarget;
                        State = TargetState;
                        if (State == state.MIROVIA) MIROVIA_Init();
                        if (State == state.Title) Init_Title();
                        if (State == state.Play) Init_Level();
                        if (State == state.Highscores) Highscores_Init();
                        FadeTarget = 0;
                    }
                }
                // This also runs on the switching frame, so the fade-in starts at 240 straight
                // away. With both values at 0, it leaves Fade at 0.
                if (Fade >= FadeTarget)
                {
                    Fade -= 15;
                    if (Fade <= FadeTarget) Fade = FadeTarget;
                }
            }
        }
        /// <summary>
        /// Pauses all three cues and stops the rumble; UnPause_Game undoes both.
        /// </summary>
        void Pause_Game()
        {
            if (Music.IsPlaying == true) Music.Pause();
            if (Music_Box.IsPlaying == true) Music_Box.Pause();
            if (Scrape.IsPlaying == true) Scrape.Pause();
            GamePad.SetVibration((PlayerIndex)Primary_Pad, 0, 0);
            Pause = true;
        }
        /// <summary>
        /// Resumes only while the session is still valid: a connected storage device and the same
        /// gamertag on the primary pad, or Uses_Data off. Otherwise, the game stays paused and
        /// Check_Profile's messages take over.
        /// </summary>
        void UnPause_Game()
        {
            if (Uses_Data == false || (storagedevice != null && storagedevice.IsConnected == true && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag == Primary_Player_Name))
            {
                if (Music.IsPaused == true) Music.Resume();
                if (Music_Box.IsPaused == true) Music_Box.Resume();
                // The scrape stays paused if the capture animation is in its quiet part.
                if (Capture.Is_Paused == false)
                {
                    if (Scrape.IsPaused == true) Scrape.Resume();
                }
                Pause = false;
                Guide_Paused = false;
                player.Stop();
            }
        }
        /// <summary>
        /// Shuffles Tracks into Playlist by drawing without replacement, then starts again at the
        /// first entry.
        /// </summary>
        void Create_Playlist()
        {
            List<string> Temp = new List<string>();
            for (int a = 0; a < Tracks.Length; a++) Temp.Add(Tracks[a]);
            Playlist = new List<string>();
            for (int a = 0; a < Tracks.Length; a++)
            {
                int Num = MyMath.GetRandomInteger(0, Temp.Count - 1);
                Playlist.Add(Temp[Num]);
                Temp.RemoveAt(Num);
            }
            Track = 0;
        }
        /// <summary>
        /// Whenever the current track is not playing and music is on, starts the next playlist cue,
        /// fetched fresh, wrapping to the start of the list. The music box always loops.
        /// </summary>
        void Play_Music()
        {
            if (!Music.IsPlaying && Music_Is_On == true)
            {
                Music = MySoundBank.GetCue(Playlist[Track]);
                Music.Play();
                Track++;
                if (Track > Playlist.Count - 1) Track = 0;
            }
            if (!Music_Box.IsPlaying) Music_Box.Play();
            // The music box volume rises 0.001 per frame from 0 to 1 over 1000 frames and falls
            // back to 0 over another 1000. It then waits Box.Wait_Max frames before rising again.
            if (Box.Increasing == true)
            {
                if (Box.Wait > 0) Box.Wait--;
                else
                {
                    Box.Volume += 0.001f;
                    if (Box.Volume >= 1)
                    {
                        Box.Volume = 1;
                        Box.Increasing = false;
                    }
                }
            }
            else
            {
                Box.Volume -= 0.001f;
                if (Box.Volume <= 0)
                {
                    Box.Volume = 0;
                    Box.Increasing = true;
                    Box.Wait = Box.Wait_Max;
                }
            }
            Volume_Music_Box.SetVolume(Box.Volume);
        }
        /// <summary>
        /// Queues a message box for Error_Show to open. Only one can be queued, and a later call
        /// overwrites one not yet shown.
        /// </summary>
        void Error_Call(PlayerIndex player, string title, string text, List<string> buttons, MessageBoxIcon alert)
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
        /// Opens the queued box once the Guide is free. If opening throws, Requested stays true and
        /// the box is tried again next frame. Clearing Show at the end lets Update run screen logic
        /// again.
        /// </summary>
        void Error_Show()
        {
            if (Error.Show == true)
            {
                if (!Guide.IsVisible && Error.Requested == true)
                {
                    try
                    {
                        Error.Result = Guide.BeginShowMessageBox(Error.Player, Error.Title, Error.Text, Error.Buttons, 0, MessageBoxIcon.Alert, null, null);
                        Error.Requested = false;
                    }
                    catch
                    {

                    }
                }
                if (Error.Requested == false && Error.Result.IsCompleted == true)
                {
                    int? selection = null;
                    if (Error.Title == "WARNING")
                    {
                        selection = Guide.EndShowMessageBox(Error.Result);
                        // Button 1, "Return To Title Screen", quits; button 0 or a cancelled box,
                        // which gives null, keeps playing.
                        if (selection != null)
                        {
                            if (selection == 1)
                            {
                                player.Stop();
                                FadeTo(state.Title);
                            }
                        }
                    }
                    else if (Error.Title == "Select Storage Device" || Error.Title == "Memory Unit Removed")
                    {
                        // Clearing these flags makes Check_Profile open the device selector again.
                        // After a removed memory unit, No_Load makes the next selection skip
                        // reading the file.
                        if (Error.Title == "Memory Unit Removed") Error.No_Load = true;
                        DataLoaded = false;
                        StorageDeviceSelected = false;
                    }
                    else Guide.EndShowMessageBox(Error.Result);
                    Error.Show = false;
                }
            }
        }
        #region Save Game
        /// <summary>
        /// Runs over several frames, driven by Check_Profile. The first call opens the storage
        /// device selector, and later calls wait for it. With a connected device, it opens the
        /// container and either creates an empty save file, resets the table and requests a save,
        /// or reads the XML into savegamedata and copies it into the high scores. Any failure
        /// resets to PRESS START with a message.
        /// </summary>
        void LoadData(SaveGameData data)
        {
            if (Guide.IsVisible == false)
            {
                if (StorageDeviceSelected == false)
                {
                    try
                    {
                        iasyncresult = Microsoft.Xna.Framework.GamerServices.Guide.BeginShowStorageDeviceSelector((PlayerIndex)Primary_Pad, null, null);
                        StorageDeviceSelected = true;
                    }
                    catch
                    {
                        Signed_In = false;
                        DataLoaded = false;
                        StorageDeviceSelected = false;
                        Press_Start = true;
                    }
                }
                // Polled each frame until the selector closes; a missing or disconnected device
                // skips the file entirely.
                if (StorageDeviceSelected == true && iasyncresult.IsCompleted == true)
                {
                    storagedevice = Microsoft.Xna.Framework.GamerServices.Guide.EndShowStorageDeviceSelector(iasyncresult);
                    if (storagedevice != null && storagedevice.IsConnected == true)
                    {
                        // After a removed memory unit, the new device is accepted without reading
                        // it, so the table in memory is kept.
                        if (Error.No_Load == false)
                        {
                            try
                            {
                                container = storagedevice.OpenContainer(File_Name);
                            }
                            catch
                            {
                                Create_Set();
                                Signed_In = false;
                                DataLoaded = false;
                                StorageDeviceSelected = false;
                                Press_Start = true;
                                Error_Call((PlayerIndex)Primary_Pad, "FILE LOAD ERROR", "The SAVE file may have become corrupted.  Restarting the game may correct this.  If that fails, use the Dashboard to remove the file named '" + File_Name + "' from the Storage Device.", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                            }
                            if (StorageDeviceSelected == true)
                            {
                                string filename = Path.Combine(container.Path, File_Name + ".sav");
                                if (!File.Exists(filename))
                                {
                                    // An empty file is created here and closed below. The table is
                                    // reset, and the requested save fills the file 30 frames
                                    // later.
                                    filestream = File.Open(filename, FileMode.CreateNew);
                                    Create_Set();
                                    SaveGameRequested = 30;
                                }
                                else
                                {
                                    try
                                    {
                                        filestream = File.Open(filename, FileMode.Open);
                                        XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                                        savegamedata = (SaveGameData)serializer.Deserialize(filestream);
                                        Load_Set();
                                    }
                                    catch
                                    {
                                        Create_Set();
                                        Signed_In = false;
                                        DataLoaded = false;
                                        StorageDeviceSelected = false;
                                        Press_Start = true;
                                        Error_Call((PlayerIndex)Primary_Pad, "FILE LOAD ERROR", "The SAVE file may have become corrupted.  Restarting the game may correct this.  If that fails, use the Dashboard to remove the file named '" + File_Name + "' from the Storage Device.", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                                    }
                                }
                                filestream.Close();
                                container.Dispose();
                            }
                        }
                        // No_Load applies to one selection only.
                        Error.No_Load = false;
                    }
                    // StorageDeviceSelected is still true unless a failure above reset it.
                    // DataLoaded is set even when no device was chosen; Check_Profile then asks
                    // for one.
                    if (StorageDeviceSelected == true)
                    {
                        DataLoaded = true;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the high scores only if the primary pad is signed in, the selector has finished
        /// and the device is still connected; otherwise it does nothing.
        /// </summary>
        void SaveData()
        {
            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null)
            {
                if (iasyncresult.IsCompleted == true)
                {
                    if (storagedevice != null)
                    {
                        if (storagedevice.IsConnected == true)
                        {
                            StorageContainer container = null;
                            try
                            {
                                container = storagedevice.OpenContainer(File_Name);
                                string filename = Path.Combine(container.Path, File_Name + ".sav");
                                // The XML is written in full to a new file, which then takes the
                                // old file's place, so a failed write leaves the old file.
                                filestream = File.Open(filename + ".tmp", FileMode.Create);
                                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                                Save_Set();
                                serializer.Serialize(filestream, savegamedata);
                                filestream.Close();
                                File.Move(filename + ".tmp", filename, true);
                                container.Dispose();
                            }
                            catch
                            {
                                // Closed here too, so a later open of the container still works.
                                if (filestream != null) filestream.Close();
                                if (container != null) container.Dispose();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resets every entry to the placeholder name with score and level 0. The display strings
        /// are rebuilt only when the high-score screen is entered.
        /// </summary>
        void Create_Set()
        {
            for (int a = 0; a < Highscore.Score.Length; a++)
            {
                Highscore.Score[a].Name = "........";
                Highscore.Score[a].Score = 0;
                Highscore.Score[a].Level = 0;
            }
        }
        /// <summary>
        /// Copies the loaded entries into the live table field by field, so Highscore keeps its own
        /// score objects.
        /// </summary>
        void Load_Set()
        {
            for (int a = 0; a < Highscore.Score.Length; a++)
            {
                Highscore.Score[a].Name = savegamedata.Scores[a].Name;
                Highscore.Score[a].Score = savegamedata.Scores[a].Score;
                Highscore.Score[a].Level = savegamedata.Scores[a].Level;
            }
            // Rebuilds the padded score strings for the loaded values.
            Highscores_Init();
        }
        /// <summary>
        /// Copies the live table into savegamedata just before SaveData serializes it.
        /// </summary>
        void Save_Set()
        {
            for (int a = 0; a < Highscore.Score.Length; a++)
            {
                savegamedata.Scores[a].Name = Highscore.Score[a].Name;
                savegamedata.Scores[a].Score = Highscore.Score[a].Score;
                savegamedata.Scores[a].Level = Highscore.Score[a].Level;
            }
        }
        /// <summary>
        /// Runs every frame once a pad has pressed Start, outside the loading and splash screens.
        /// If the pad has no gamer, or the session's gamer has changed or is a guest, it first
        /// shows a message, and on the next pass opens the sign-in pane. Otherwise, it records the
        /// gamer on the first pass, drives LoadData until the data is in, then watches for the
        /// storage device going missing or being unplugged.
        /// </summary>
        void Check_Profile()
        {
            if (Uses_Data == true && Press_Start == false && State != state.Load && State != state.Splash)
            {
                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null || (Signed_In == true && (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag != Primary_Player_Name || Is_Guest == true)))
                {
                    if (Error.Warned == false)
                    {
                        Error.Warned = true;
                        if (Signed_In == true)
                        {
                            if (Is_Guest == true)
                            {
                                // A profile that was a guest but is now a local profile is adopted
                                // as the new session owner; a guest, or no one, is asked for one.
                                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null || Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest == true)
                                {
                                    Error_Call((PlayerIndex)Primary_Pad, "Sign In", "GUEST Profiles are NOT supported in this game.  Please Sign In to a LOCAL Profile.  You can create a new LOCAL profile by pressing [Y] at the Sign In screen.", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                                }
                                else
                                {
                                    Is_Guest = false;
                                    Primary_Player_Name = Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag;
                                    Error.Warned = false;
                                }
                            }
                            else Error_Call((PlayerIndex)Primary_Pad, "Sign In", "You must Sign In to the Profile '" + Primary_Player_Name + "' to continue", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                        }
                        else Error_Call((PlayerIndex)Primary_Pad, "Sign In", "You must Sign In to continue.  You can create a new profile by pressing [Y] at the Sign In screen.", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        try
                        {
                            Error.Warned = false;
                            // ShowSignIn(1, false) asks for one profile and does not require a
                            // LIVE one. At the title, play returns to PRESS START so the session
                            // can be claimed again.
                            Microsoft.Xna.Framework.GamerServices.Guide.ShowSignIn(1, false);
                            if (State == state.Title) Press_Start = true;
                        }
                        catch
                        {

                        }
                    }
                }
                else
                {
                    // On the first pass with a valid gamer, the session takes this gamer's tag and
                    // guest status; loading starts on the next frame.
                    if (Signed_In == false)
                    {
                        Signed_In = true;
                        if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest == true) Is_Guest = true;
                        Primary_Player_Name = Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag;
                    }
                    else
                    {
                        if (DataLoaded == false) LoadData(savegamedata);
                        else
                        {
                            // A missing or unplugged device raises a message. When it closes,
                            // Error_Show clears DataLoaded, so LoadData asks for a device again.
                            if (storagedevice == null)
                            {
                                Error_Call((PlayerIndex)Primary_Pad, "Select Storage Device", "You must select a Storage Device to continue.", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                                if (State == state.Title) Press_Start = true;
                            }
                            else if (storagedevice.IsConnected == false)
                            {
                                Error_Call((PlayerIndex)Primary_Pad, "Memory Unit Removed", "The Memory Unit was removed.  You must select a Storage Device to continue.  Please replace the Memory Unit or the Hard Drive will automatically be selected as the new Storage Device.", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                                if (State == state.Title) Press_Start = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Notices the switch from trial to full game once: I_Bought_The_Game latches true and the
        /// menu selection resets.
        /// </summary>
        void Check_Trial_Mode()
        {
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == false && I_Bought_The_Game == false)
            {
                Menu_Selection = 0;
                I_Bought_The_Game = true;
            }
        }
    }
}

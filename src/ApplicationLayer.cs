using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace SquadHero
{
    /// <summary>
    /// This is the main application layer containing all game state control
    /// and application flow information. The responsibility of this class is to
    /// handle all user input, state updates, and change game state updating the actual
    /// rendering of the game. All game specific logic is handled in the
    /// Logic class.
    /// </summary>
    public class ApplicationLayer : Game
    {
        //provides access/ownership to main game classes
        private Logic prv_logic;
        /// <summary>
        /// Every component and asset field below stays null until LoadContent runs.
        /// </summary>
        private MessageManager prv_msg_manager;
        private InputManager prv_input_manager;
        private GameRenderer prv_game_renderer;
        private HUDRenderer prv_hud_renderer;

        //graphics members
        private GraphicsDeviceManager graphics;
        private SpriteBatch prv_sprite_batch;
        private SpriteFont prv_sprite_font;
        private SpriteFont prv_western_font;
        private SpriteFont prv_title_font;
        private SpriteFont prv_tips_font;

        private Texture2D prv_background;
        private Texture2D prv_help_screen;
        private Texture2D[] prv_ship_list;
        private Texture2D[] prv_green_ship_list;
        private Texture2D[] prv_red_ship_list;
        private Texture2D[] prv_yellow_ship_list;
        private Texture2D[] prv_blue_ship_list;
        private Texture2D[] prv_orange_ship_list;

        private Texture2D[] prv_explosion_list;
        private Texture2D[] prv_radial_list;
        private Texture2D prv_lightning;
        private Texture2D[] prv_green_enemy;
        private Texture2D[] prv_red_enemy;
        private Texture2D[] prv_yellow_enemy;
        private Texture2D[] prv_blue_enemy;
        private Texture2D[] prv_orange_enemy;
        private Texture2D[] prv_lane_textures;
        private Texture2D prv_bullet;
        private Texture2D prv_en_shield_green;
        private Texture2D prv_en_shield_red;
        private Texture2D prv_en_shield_yellow;
        private Texture2D prv_en_shield_blue;
        private Texture2D prv_en_shield_orange;
        
        private Texture2D prv_powerbarActive;
        private Texture2D prv_powerbarInactive;
        private Texture2D prv_dash;
        private Texture2D prv_radiusColor;
        private Texture2D prv_radiusWhite;
        private Texture2D prv_columnColor;
        private Texture2D prv_columnWhite;
        private Texture2D prv_rowColor;
        private Texture2D prv_rowWhite;
        private Texture2D prv_splash;
        private Texture2D prv_icon;

        //sound members
        private SoundEffect prv_background_music;
        private SoundEffect prv_laser_shot;
        private SoundEffect prv_explosion_sound;
        private SoundEffect prv_powerup_sound;
        private SoundEffect prv_powerdown_sound;

        //screen size, taken from the current display mode

        private int SCREEN_WIDTH;
        /// <summary>
        /// Fixed in the constructor and never updated after startup.
        /// </summary>
        private int SCREEN_HEIGHT;
        
        
        //Getter objects, provide clients with limited scope access to the entire object.

        /// <summary>
        /// Logic layer access for the input layer component
        /// </summary>
        public Logic logic
        {
            get
            {
                return this.prv_logic;
            }
        }

        /// <summary>
        /// Intra-Layer communication pipeline
        /// </summary>
        public MessageManager msg_manager
        {
            get
            {
                return this.prv_msg_manager;
            }
        }

        /// <summary>
        /// //accessor for the input manager for access outside of the 
        /// applicationlayer.
        /// </summary>
        public InputManager input_manager
        {
            get
            {
                return this.prv_input_manager;
            }
        }

        /// <summary>
        /// Game renderer access
        /// </summary>
        public GameRenderer game_renderer
        {
            get
            {
                return this.prv_game_renderer;
            }
        }

        /// <summary>
        /// HUD renderer access
        /// </summary>
        public HUDRenderer hud_renderer
        {
            get
            {
                return this.prv_hud_renderer;
            }
        }

        /// <summary>
        /// Sprite_Batch Getter Method, for drawing
        /// </summary>
        public SpriteBatch sprite_batch
        {
            get
            {
                return prv_sprite_batch;
            }
        }

        /// <summary>
        /// Sprite_Font Getter Method, for drawing
        /// </summary>
        public SpriteFont sprite_font
        {
            get
            {
                return prv_sprite_font;
            }
        }

        /// <summary>
        /// Western_Font getter method, for title screen font usage
        /// </summary>
        public SpriteFont western_font
        {
            get
            {
                return prv_western_font;
            }
        }

        /// <summary>
        /// Titlie_Font getter method, title screen font usage
        /// </summary>
        public SpriteFont title_font
        {
            get
            {
                return prv_title_font;
            }
        }
        /// <summary>
        /// Tips_Font getter method
        /// </summary>
        public SpriteFont tips_font
        {
            get
            {
                return prv_tips_font;
            }
        }

        /// <summary>
        /// Background_2D Getter Method
        /// </summary>
        public Texture2D background2D
        {
            get
            {
                return prv_background;
            }
        }

        /// <summary>
        /// HelpScreen_2D Getter Method
        /// </summary>
        public Texture2D helpScreen2D
        {
            get
            {
                return prv_help_screen;
            }
        }

        /// <summary>
        /// Ship_2D Getter Method
        /// </summary>
        public Texture2D[] ship2D
        {
            get
            {
                return prv_ship_list;
            }
        }

        /// <summary>
        /// GreenShip_2D Getter Method
        /// </summary>
        public Texture2D[] greenship2D
        {
            get
            {
                return prv_green_ship_list;
            }
        }

        /// <summary>
        /// RedShip_2D Getter Method
        /// </summary>
        public Texture2D[] redship2D
        {
            get
            {
                return prv_red_ship_list;
            }
        }

        /// <summary>
        /// YellowShip_2D Getter Method
        /// </summary>
        public Texture2D[] yellowship2D
        {
            get
            {
                return prv_yellow_ship_list;
            }
        }

        /// <summary>
        /// BlueShip_2D Getter Method
        /// </summary>
        public Texture2D[] blueship2D
        {
            get
            {
                return prv_blue_ship_list;
            }
        }

        /// <summary>
        /// OrangeShip_2D Getter Method
        /// </summary>
        public Texture2D[] orangeship2D
        {
            get
            {
                return prv_orange_ship_list;
            }
        }

        /// <summary>
        /// Explosion_2D Getter Method
        /// </summary>
        public Texture2D[] explosion2D
        {
            get
            {
                return prv_explosion_list;
            }
        }

        /// <summary>
        /// Radial_2D Getter Method
        /// </summary>
        public Texture2D[] radial2D
        {
            get
            {
                return prv_radial_list;
            }
        }

        /// <summary>
        /// Arc texture used for lightning. It is null until LoadContent has run, like every asset
        /// accessor here.
        /// </summary>
        public Texture2D lightning2D
        {
            get
            {
                return prv_lightning;
            }
        }

        /// <summary>
        /// GreenEnemy_2D Getter Method
        /// </summary>
        public Texture2D[] greenenemy2D
        {
            get
            {
                return prv_green_enemy;
            }
        }

        /// <summary>
        /// RedEnemy_2D Getter Method
        /// </summary>
        public Texture2D[] redenemy2D
        {
            get
            {
                return prv_red_enemy;
            }
        }

        /// <summary>
        /// YellowEnemy_2D Getter Method
        /// </summary>
        public Texture2D[] yellowenemy2D
        {
            get
            {
                return prv_yellow_enemy;
            }
        }

        /// <summary>
        /// BlueEnemy_2D Getter Method
        /// </summary>
        public Texture2D[] blueenemy2D
        {
            get
            {
                return prv_blue_enemy;
            }
        }

        /// <summary>
        /// OrangeEnemy_2D Getter Method
        /// </summary>
        public Texture2D[] orangeenemy2D
        {
            get
            {
                return prv_orange_enemy;
            }
        }

        /// <summary>
        /// Lane_Textures Getter Method
        /// </summary>
        public Texture2D[] lane_textures
        {
            get
            {
                return prv_lane_textures;
            }
        }

        /// <summary>
        /// Bullet_2D Getter Method
        /// </summary>
        public Texture2D bullet2D
        {
            get
            {
                return prv_bullet;
            }
        }

        /// <summary>
        /// EnShield_2D Getter Method
        /// </summary>
        public Texture2D en_shield2D_green
        {
            get
            {
                return prv_en_shield_green;
            }
        }

        /// <summary>
        /// EnShield_2D_Red Getter Method
        /// </summary>
        public Texture2D en_shield2D_red
        {
            get
            {
                return prv_en_shield_red;
            }
        }

        /// <summary>
        /// EnShield_2D_Yellow Getter Method
        /// </summary>
        public Texture2D en_shield2D_yellow
        {
            get
            {
                return prv_en_shield_yellow;
            }
        }

        /// <summary>
        /// EnShield_2D_Blue Getter Method
        /// </summary>
        public Texture2D en_shield2D_blue
        {
            get
            {
                return prv_en_shield_blue;
            }
        }

        /// <summary>
        /// EnShield_2D_Orange Getter Method
        /// </summary>
        public Texture2D en_shield2D_orange
        {
            get
            {
                return prv_en_shield_orange;
            }
        }

        /// <summary>
        /// Powerbar_Active Getter Method
        /// </summary>
        public Texture2D powerbarActive
        {
            get
            {
                return prv_powerbarActive;
            }
        }
        
        /// <summary>
        /// Powerbar_Inactive Getter Method
        /// </summary>
        public Texture2D powerbarInactive
        {
            get
            {
                return prv_powerbarInactive;
            }
        }
        
        /// <summary>
        /// Dash_2D Getter Method
        /// </summary>
        public Texture2D dash2D
        {
            get
            {
                return prv_dash;
            }
        }

        /// <summary>
        /// LongRangeWeaponColor_2D Getter Method
        /// </summary>
        public Texture2D radiusColor
        {
            get
            {
                return prv_radiusColor;
            }
        }

        /// <summary>
        /// LongRangeWeaponWhite_2D Getter Method
        /// </summary>
        public Texture2D radiusWhite
        {
            get
            {
                return prv_radiusWhite;
            }
        }

        /// <summary>
        /// ColumnColor_2D Getter Method
        /// </summary>
        public Texture2D columnColor
        {
            get
            {
                return prv_columnColor;
            }
        }

        /// <summary>
        /// ColumnWhite_2D Getter Method
        /// </summary>
        public Texture2D columnWhite
        {
            get
            {
                return prv_columnWhite;
            }
        }

        /// <summary>
        /// RowColor_2D Getter Method
        /// </summary>
        public Texture2D rowColor
        {
            get
            {
                return prv_rowColor;
            }
        }

        /// <summary>
        /// RowWhite_2D Getter Method
        /// </summary>
        public Texture2D rowWhite
        {
            get
            {
                return prv_rowWhite;
            }
        }

        /// <summary>
        /// Splash_2D Getter Method
        /// </summary>
        public Texture2D splash2D
        {
            get
            {
                return prv_splash;
            }
        }

        /// <summary>
        /// Icon_2D Getter Method
        /// </summary>
        public Texture2D icon2D
        {
            get
            {
                return prv_icon;
            }
        }

        /// <summary>
        /// Background_Music Getter Method
        /// </summary>
        public SoundEffect background_music
        {
            get
            {
                return prv_background_music;
            }
        }
        
        /// <summary>
        /// LaserShot_Sound Getter Method
        /// </summary>
        public SoundEffect laser_shot
        {
            get
            {
                return prv_laser_shot;
            }
        }
        
        /// <summary>
        /// Explosion_Sound Getter Method
        /// </summary>
        public SoundEffect explosion_sound
        {
            get
            {
                return prv_explosion_sound;
            }
        }
        
        /// <summary>
        /// PowerUp_Sound Getter Method
        /// </summary>
        public SoundEffect powerup_sound
        {
            get
            {
                return prv_powerup_sound;
            }
        }
        
        /// <summary>
        /// PowerDown_Sound Getter Method
        /// </summary>
        public SoundEffect powerdown_sound
        {
            get
            {
                return prv_powerdown_sound;
            }
        }

        /// <summary>
        /// SCREENW Getter Method
        /// </summary>
        public int SCREENW
        {
            get
            {
                return SCREEN_WIDTH;
            }
        }
        
        /// <summary>
        /// SCREENH Getter Method
        /// </summary>
        public int SCREENH
        {
            get
            {
                return SCREEN_HEIGHT;
            }
        }
        
        
        /// <summary>
        /// Constructor for ApplicationLayer, a game server like class providing the data for
        /// a logic class which provides intel to a game renderer.
        /// </summary>
        public ApplicationLayer() : base()
        {
            //set up our graphic manager
            graphics = new GraphicsDeviceManager(this);
            //our game runs fullscreen
            graphics.IsFullScreen = true;
            //set our screen size
            SCREEN_HEIGHT = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
            // The size is read from the adapter's current display mode before the device exists,
            // so the back buffer matches the desktop resolution and fullscreen needs no mode
            // change.
            SCREEN_WIDTH = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;

            // These widths are also what SCREENW and SCREENH report to the components and to the
            // lane builder.
            graphics.PreferredBackBufferWidth = SCREEN_WIDTH;
            graphics.PreferredBackBufferHeight = SCREEN_HEIGHT;
            //we got to tell it where our content folder is if
            //this program is run from the source code rather
            //than being installed
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Runs before LoadContent, while no components exist yet. The components are created and
        /// initialized in LoadContent.
        /// </summary>
        protected override void Initialize()
        {
            //Can be used for some initialization. NOT the load content function
            base.Initialize();
        }

        /// <summary>
        /// Loads every asset first, then creates the components that read those assets through the
        /// accessors.
        /// </summary>
        protected override void LoadContent()
        {
            //generate our sprite_batch
            prv_sprite_batch = new SpriteBatch(GraphicsDevice);
            //load our backgrounds and sprite animations
            prv_sprite_font = Content.Load<SpriteFont>("SpriteFont1");
            // The title font loads the same asset as the sprite font, so both fields refer to one
            // font.
            prv_title_font = Content.Load<SpriteFont>("SpriteFont1");
            prv_western_font = Content.Load<SpriteFont>("western");
            prv_tips_font = Content.Load<SpriteFont>("tips");
            prv_background = Content.Load<Texture2D>("imagesv2/SpaceBlack");
            prv_help_screen = Content.Load<Texture2D>("SquadHero_Pause");
            prv_splash = Content.Load<Texture2D>("GARVARIX-Logo-Splash");
            prv_icon = Content.Load<Texture2D>("icon-alpha");
            prv_ship_list = AnimationLoader(9, "Ships/GrayShip/GrayShip0");
            prv_green_ship_list = AnimationLoader(9, "Ships/Green Ship/GreenShip0");
            prv_red_ship_list = AnimationLoader(9, "Ships/Red Ship/RedShip0");
            prv_yellow_ship_list = AnimationLoader(9, "Ships/Yellow Ship/YellowShip0");
            prv_blue_ship_list = AnimationLoader(9, "Ships/Blue Ship/BlueShip0");
            prv_orange_ship_list = AnimationLoader(9, "Ships/Orange Ship/OrangeShip0");
            prv_green_enemy = AnimationLoader(17, "Missiles/Green Missile/GreenMissile0");
            prv_red_enemy = AnimationLoader(17, "Missiles/Red Missile/RedMissile0");
            prv_yellow_enemy = AnimationLoader(17, "Missiles/Yellow Missile/YellowMissile0");
            prv_blue_enemy = AnimationLoader(17, "Missiles/Blue Missile/BlueMissile0");
            prv_orange_enemy = AnimationLoader(17, "Missiles/Orange Missile/OrangeMissile0");

            prv_powerbarInactive = Content.Load<Texture2D>("imagesv2/PowerBar-Inactive");
            prv_powerbarActive = Content.Load<Texture2D>("imagesv2/PowerBar-Active");
            prv_explosion_list = AnimationLoader(91, "explosion/explosion00");
            prv_radial_list = AnimationLoader(91, "radial/ring00");
            // Must run after the gray ship frames are loaded, because the lane height is taken
            // from ship2D[0].
            prv_lane_textures = LaneTextureBuilder();
            prv_lightning = Content.Load<Texture2D>("arc");
            prv_bullet = Content.Load<Texture2D>("bullet");
            prv_en_shield_green = Content.Load<Texture2D>("shields/green_shield");
            prv_en_shield_red = Content.Load<Texture2D>("shields/red_shield");
            prv_en_shield_yellow = Content.Load<Texture2D>("shields/yellow_shield");
            prv_en_shield_blue = Content.Load<Texture2D>("shields/blue_shield");
            prv_en_shield_orange = Content.Load<Texture2D>("shields/orange_shield");

            prv_dash = Content.Load<Texture2D>("dash");

            prv_radiusColor = Content.Load<Texture2D>("imagesv2/Widget_RadiusColor");
            prv_radiusWhite = Content.Load<Texture2D>("imagesv2/Widget_Radius");
            prv_columnColor = Content.Load<Texture2D>("imagesv2/Widget_ColumnColor");
            prv_columnWhite = Content.Load<Texture2D>("imagesv2/Widget_Column");
            prv_rowColor = Content.Load<Texture2D>("imagesv2/Widget_RowColor");
            prv_rowWhite = Content.Load<Texture2D>("imagesv2/Widget_Row");
            // Background music is loaded as a SoundEffect, not a Song, so it plays through the
            // sound effect API.
            prv_background_music = Content.Load<SoundEffect>("Stoned_Monkeys");
            prv_laser_shot = Content.Load<SoundEffect>("pulse_shot");
            prv_explosion_sound = Content.Load<SoundEffect>("boom");
            prv_powerup_sound = Content.Load<SoundEffect>("gotitem");
            prv_powerdown_sound = Content.Load<SoundEffect>("powerdown");

            //start to build our components, game renderer first. Tired of adding missing
            //services, and since the first thing we add is our renderer, might as well
            //throw the game object at it, where the renderer will add it later when it
            //gets to it
            prv_game_renderer = new GameRenderer(this);
            // Each component is initialized here by hand before it is added. Components added
            // inside LoadContent have already missed the framework's own Initialize pass.
            prv_game_renderer.Initialize();
            // Components with equal update and draw order run in the order they were added, so the
            // game renderer draws before the HUD and the HUD draws on top.
            Components.Add(prv_game_renderer);

            prv_hud_renderer = new HUDRenderer(this);
            prv_hud_renderer.Initialize();
            Components.Add(prv_hud_renderer);

            //Now we need to initialize our message handling network
            prv_msg_manager = new MessageManager(this);
            // The message manager is created before Logic, so it has no logic to route to until
            // SetLogic runs below.
            prv_msg_manager.Initialize();
            this.Components.Add(prv_msg_manager);

            //Now initialize our input manager
            prv_input_manager = new InputManager(this);
            prv_input_manager.Initialize();
            this.Components.Add(prv_input_manager);

            //Now our game logic
            prv_logic = new Logic(this);
            prv_logic.Initialize();
            this.Components.Add(prv_logic);

            //wire up our message handlers
            prv_msg_manager.SetLogic(prv_logic);
        }

        protected override void Update(GameTime gameTime)
        {
            //update is immaterial for our implementation, all logic is handled
            //by the logic class, all graphics by the renderer
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Clears before base.Draw, because base.Draw is what lets the components draw over the
            // cleared frame.
            GraphicsDevice.Clear(Color.Black);

            // All drawing happens in the registered components. This call is what runs them.
            base.Draw(gameTime);
        }
        
        protected override void UnloadContent()
        {
        }

        
        /// <summary>
        /// This function expects the textures to be numbered starting at 01
        /// </summary>
        /// <param name="images">
        /// The int amount of sprite that are being loaded into memory
        /// </param>
        /// <param name="path">
        /// This parameter expects the bareminimum path name, followed by trailing '0' character
        /// ex: "Sprite/Ship_0" must be the textures on disk for loading the sprites properly.
        /// </param>
        /// <returns></returns>
        private Texture2D[] AnimationLoader(int images, string path)
        {
            // Files 01 through images fill slots 0 through images-1. For example, 9 loads
            // GrayShip001 to GrayShip009 into slots 0 to 8.
            Texture2D[] frames = new Texture2D[images];
            for (int i = 1; i <= images; i++)
            {
                // Content.Load throws if a numbered file is missing, so every index in the range
                // must exist on disk.
                frames[i-1] = Content.Load<Texture2D>(path + i.ToString("D2"));
            }
            return frames;
        }

        /// <summary>
        /// Builds five lane strips, each as wide as the screen and as tall as the first gray ship
        /// frame.
        /// </summary>
        private Texture2D[] LaneTextureBuilder()
        {
            Texture2D[] lanes = new Texture2D[5];

            for (int i = 0; i < lanes.Length; i++)
            {
                // Depends on ship2D being loaded and its slot 0 being non-null.
                Texture2D new_tex = new Texture2D(GraphicsDevice, SCREENW, ship2D[0].Height);

                // The data is laid out row-major, one Color per pixel, so its length must equal
                // width times height or SetData throws.
                Color[] dat = new Color[ship2D[0].Height * SCREENW];

                int color = 0;
                for (int j = 0; j < ship2D[0].Height; j++)
                {
                    for (int k = 0; k < SCREENW; k++)
                    {
                        // The value depends only on the lane index i and is the same for every
                        // pixel in a lane. The Color(int, int, int) constructor clamps each
                        // channel to 0 to 255, so large results saturate. For example, a width of
                        // 1920 gives 30720 for lane 0 and 15360 for lane 1.
                        color = SCREENW * (16) / ((i % SCREENW)+1);
                        // Index j * SCREENW + k walks row j from left to right, matching the
                        // row-major layout SetData expects.
                        dat[(j * (SCREENW)) + k] = new Color(color, color, color);
                    }
                }
                new_tex.SetData(dat);
                lanes[i] = new_tex;
            }


            return lanes;
        }
    }

}

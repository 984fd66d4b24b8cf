using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Diplomatie
{
    /// <summary>
    /// Game object that owns the Data, Draw, UI and Sound parts and drives them from the Update and
    /// Draw loop.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        private Data _D;
        private Draw _Draw;
        private UI _UI;
        private Sound _Sound;
        private GraphicsDeviceManager _Graphic;
        private SpriteBatch _spriteBatch;
        public Microsoft.Xna.Framework.Rectangle _ScreenSize;
        
        public string gameName = "Evolvorous";
        private int _Slow = 0;
        private int _Time = 0;
        private float _Scale = 1;
        public bool _Fog = true;
        
        public int _Start = 100;
        public bool _Pause = true;
        
        public Game1()
        {
            Content.RootDirectory = "Content";
            Window.Title = gameName;
            _Graphic = new GraphicsDeviceManager(this);
        }
        
        internal Point getScreenSize()
        {
            return new Point(_ScreenSize.Width, _ScreenSize.Height);
        }

        internal UI getUI()
        {
            return _UI;
        }

        internal int getTime()
        {
            return _Time;
        }

        /// <summary>
        /// LoadContent dereferences _Draw and _Sound, so this must have run before content is
        /// loaded.
        /// </summary>
        internal void FirstInit()
        {
            _D = new Data(this);
            _Draw = new Draw(this, _D);
            _UI = new UI(this, _D);
            _Sound = new Sound(this, _D);
            setScreenSize();
        }
        
        /// <summary>
        /// Picks the widest supported mode with an aspect ratio near 4:3 that fits inside the
        /// current desktop mode, and keeps 800x600 if none qualifies.
        /// </summary>
        private void setScreenSize()
        {
            _ScreenSize = new Rectangle(0, 0, 800, 600);
            foreach (DisplayMode mode in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
            {
                if (mode.AspectRatio > 1.3f && mode.AspectRatio < 1.35f && 
                    mode.Width > _ScreenSize.Width &&
                    mode.Width <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width &&
                    mode.Height <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height)
                {
                    _ScreenSize.Width = mode.Width;
                    _ScreenSize.Height = mode.Height;
                }
            }
            _Graphic.PreferredBackBufferWidth = _ScreenSize.Width;
            _Graphic.PreferredBackBufferHeight = _ScreenSize.Height;
            _Graphic.ApplyChanges();
            _Graphic.GraphicsDevice.Viewport = new Viewport(_ScreenSize);
            // Layout is based on a height of 600, so a 1200 pixel high screen gives a scale of 2.
            _Scale = (float)_ScreenSize.Height / 600;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            _spriteBatch = new SpriteBatch(GraphicsDevice);
            _Draw.Load(Content);
            _Sound.load(Content);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// game-specific content.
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
            // Input is read before the pause check so that a click can still leave the pause.
            _UI.checkControl();

            // _Slow counts Update calls and wraps at 60. With the default fixed step of 1/60 s,
            // _Time therefore advances about once per second.
            _Slow++;
            if (_Slow % 60 == 0)
            {
                _Slow %= 60;
                _Time++;
            }

            if (getPause() == false)
            {
                // _Slow is reset to 0 before this test, so checkEndTurn receives only the values 0
                // to 5, six times per wrap.
                if(_Slow % 10 == 0)
                {
                    _D.checkEndTurn(_Slow / 10);
                    _D.checkDamage();
                }
            }

            base.Update(gameTime);
        }

        public void setPause(bool pause)
        {
            _Pause = pause;
        }

        public bool getPause()
        {
            return _Pause;
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            _Draw.DrawGame(_spriteBatch);
            
            base.Draw(gameTime);
        }

        /// <summary>
        /// Extra factor on top of the height ratio: at 600 pixels high this returns 1.35.
        /// </summary>
        internal float getScale()
        {
            return _Scale * 1.35f;
        }

        internal int getSlow()
        {
            return _Slow;
        }

        internal Sound getSound()
        {
            return _Sound;
        }
    }
}

/*
 * Draws the on-screen overlay for each game state: the splash image, the menu title and
 * lane-choice prompts, the in-play score readouts, widgets and powerup bars, the pause prompt and
 * the game-over summary. The constructor gathers widget textures from the game object. Initialize
 * measures the fixed prompt strings once and caches their screen positions, so it must run before
 * the first Draw. Update copies score, highscore and multiplier from main.logic, and UpdateWidgets
 * receives widget positions pushed in from outside. Draw picks what to show by reading
 * main.logic.gameState inside one sprite batch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SquadHero
{
    public class HUDRenderer : DrawableGameComponent
    {

        /// <summary>
        /// Game object that supplies the fonts, sprite batch, textures and the Logic instance read
        /// in Update and Draw.
        /// </summary>
        private ApplicationLayer main;

        // Texture Resources
        private Texture2D radiusColor;
        private Texture2D radiusWhite;
        private Texture2D columnColor;
        private Texture2D columnWhite;
        private Texture2D rowColor;
        private Texture2D rowWhite;
        
        // Measurements
        private string exitString;
        private string gameOverExitString;
        private string titleString;
        private string revolverString;
        private string rookieString;
        private string leaderString;
        private string heroString;

        private Vector2 exitStringSize;
        private Vector2 exitPosn;

        private Vector2 goeStringSize;
        private Vector2 goePosn;

        private Vector2 titleStringSize;
        private Vector2 revolverStringSize;
        private Vector2 titlePosn;
        private Vector2 revolverPosn;

        private Vector2 rookieStringSize;
        private Vector2 rookiePosn;

        private Vector2 leaderStringSize;
        private Vector2 leaderPosn;

        private Vector2 heroStringSize;
        private Vector2 heroPosn;

        // Render Instructions
        private double score;
        private double highscore;
        private double multiplier;

        // Receive Instructions
        private Vector2[] widgets;

        /// <summary>
        /// Indexed by Utils.WidgetEnum alongside widgets, so slot i pairs a texture with the
        /// position received for the same widget.
        /// </summary>
        private Texture2D[] widgetTextures;

        public HUDRenderer(ApplicationLayer game)
            : base(game)
        {
            main = game;
            radiusColor = main.radiusColor;
            radiusWhite = main.radiusWhite;
            columnColor = main.columnColor;
            columnWhite = main.columnWhite;
            rowColor = main.rowColor;
            rowWhite = main.rowWhite;
            // An array initializer with an explicit length only compiles when the element count
            // matches, so WidgetEnum.LENGTH has to equal these six entries. Their order decides
            // which texture each enum value draws.
            widgetTextures = new Texture2D[(int)Utils.WidgetEnum.LENGTH] { radiusColor, radiusWhite, columnColor, columnWhite, rowColor, rowWhite };
        }

        public override void Initialize()
        {

            // The positions below read GraphicsDevice.Viewport here, so they are fixed at the
            // viewport size of this call and are not recomputed later.
            base.Initialize();

            exitString = "Press Start (Enter) to Resume, Orange (G) to Restart, or Back (Esc) to Quit.";
            exitStringSize = main.tips_font.MeasureString(exitString);
            // Centers horizontally and sits 80 pixels above the bottom. For a 1280 by 720 viewport
            // and a 600 by 30 string that gives (340, 610).
            exitPosn = new Vector2(base.GraphicsDevice.Viewport.Width / 2 - exitStringSize.X / 2, base.GraphicsDevice.Viewport.Height - exitStringSize.Y - 80.0f);

            gameOverExitString = "Press Start (Enter) to Restart, or Back (Esc) to Quit.";
            goeStringSize = main.tips_font.MeasureString(gameOverExitString);
            goePosn = new Vector2(base.GraphicsDevice.Viewport.Width / 2 - goeStringSize.X / 2, base.GraphicsDevice.Viewport.Height - goeStringSize.Y - 80.0f);

            titleString = "";
            titleStringSize = main.title_font.MeasureString(titleString);

            revolverString = "SQUADHERO : Revolver";
            revolverStringSize = main.western_font.MeasureString(revolverString);

            // Starts from the x that centerStringX returns and shifts left by half the revolver
            // text width. revolverPosn then begins at the title's measured right edge, 20 pixels
            // higher.
            titlePosn = new Vector2(centerStringX(titleString) - revolverStringSize.X / 2, base.GraphicsDevice.Viewport.Height - titleStringSize.Y - 480.0f);
            revolverPosn = new Vector2(titlePosn.X + titleStringSize.X, base.GraphicsDevice.Viewport.Height - titleStringSize.Y - 500.0f);

            rookieString = "Press Green (A) for some Squad Training!";
            rookieStringSize = main.tips_font.MeasureString(rookieString);
            // The three menu prompts share one centering rule and step up the screen 100 pixels
            // apart (offsets 300, 200 and 100 from the bottom), with the green prompt on top.
            rookiePosn = new Vector2(base.GraphicsDevice.Viewport.Width / 2 - rookieStringSize.X / 2, base.GraphicsDevice.Viewport.Height - rookieStringSize.Y - 300.0f);

            leaderString = "Press Red (S) to become a Squad Leader!";
            leaderStringSize = main.tips_font.MeasureString(leaderString);
            leaderPosn = new Vector2(base.GraphicsDevice.Viewport.Width / 2 - leaderStringSize.X / 2, base.GraphicsDevice.Viewport.Height - leaderStringSize.Y - 200.0f);

            heroString = "Press Yellow (D) to become a Squad Hero!";
            heroStringSize = main.tips_font.MeasureString(heroString);
            heroPosn = new Vector2(base.GraphicsDevice.Viewport.Width / 2 - heroStringSize.X / 2, base.GraphicsDevice.Viewport.Height - heroStringSize.Y - 100.0f);

        }

        public override void Update(GameTime gameTime)
        {
            // The play and pause display in Draw uses these copies, so it shows the values from
            // the latest Update.
            score = main.logic.score;
            highscore = main.logic.highscore;
            multiplier = main.logic.multiplier;
            base.Update(gameTime);
        }

        public void UpdateWidgets(Vector2[] posns)
        {
            // Keeps the caller's array reference, so later writes to that array show up in the
            // next draw. DrawWidgets indexes it up to WidgetEnum.LENGTH.
            widgets = posns;
        }

        public override void Draw(GameTime gameTime)
        {

            // A single Begin/End pair wraps every state's drawing, so each branch below only
            // queues sprites and the End at the bottom must be reached.
            main.sprite_batch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            // Draw Splash Screen 
            if (main.logic.gameState == (int)state.splash)
            {
                int splashW = main.splash2D.Width;
                int splashH = main.splash2D.Height;
                // Draws the splash image at its native size, centered by subtracting half its size
                // from the viewport center.
                main.sprite_batch.Draw(
                    main.splash2D,
                    new Rectangle(base.GraphicsDevice.Viewport.Width / 2 - splashW / 2, base.GraphicsDevice.Viewport.Height / 2 - splashH / 2, splashW, splashH),
                    Color.White
                    );

            }

            // Draw HUD stats (score, highscore, multiplier)
            if (main.logic.gameState == (int)state.play || main.logic.gameState == (int)state.pause)
            {
                // Score
                String scoreString = "Score: " + score.ToString();
                main.sprite_batch.DrawString(main.sprite_font, scoreString, new Vector2(0, 0), Color.White);
                
                // Highscore
                String highscoreString = "Highscore: " + highscore.ToString();
                Vector2 hsStringSize = main.sprite_font.MeasureString(highscoreString);
                // Aligned to the bottom-right by subtracting the measured text size from the
                // viewport size. The score sits at the top-left corner and the multiplier at the
                // top-right.
                main.sprite_batch.DrawString(main.sprite_font, highscoreString, new Vector2(base.GraphicsDevice.Viewport.Width - hsStringSize.X, base.GraphicsDevice.Viewport.Height - hsStringSize.Y - 0), Color.White);

                // Multiplier
                String multiplierString = multiplier.ToString() + "x";
                Vector2 multStringSize = main.sprite_font.MeasureString(multiplierString);
                main.sprite_batch.DrawString(main.sprite_font, multiplierString, new Vector2(base.GraphicsDevice.Viewport.Width - multStringSize.X, 0), Color.White);

                // Widgets
                DrawWidgets(main.logic.activeWidgets);

                // Powerup Counter
                DrawPowerupCounter();
            }

            // Draw Menu Title
            if (main.logic.gameState == (int)state.menu)
            {
                int size = 400;
                // A 400 by 400 icon, centered horizontally and 50 pixels from the top.
                main.sprite_batch.Draw(
                    main.icon2D,
                    new Rectangle(base.GraphicsDevice.Viewport.Width / 2 - size/2, 50, size, size),
                    Color.White
                    );
                main.sprite_batch.DrawString(main.title_font, titleString, titlePosn, Color.White);
                main.sprite_batch.DrawString(main.western_font, revolverString, revolverPosn, Color.White);
                // Each prompt is tinted with the color of the button it names, via
                // Utils.typeToColor.
                main.sprite_batch.DrawString(main.tips_font, rookieString, rookiePosn, Utils.typeToColor(Utils.Green));
                main.sprite_batch.DrawString(main.tips_font, leaderString, leaderPosn, Utils.typeToColor(Utils.Red));
                main.sprite_batch.DrawString(main.tips_font, heroString, heroPosn, Utils.typeToColor(Utils.Yellow));
            }

            // Draw GameState Specific Text (such as Pause, Gameover, etc.)
            if (main.logic.gameState == (int)state.pause)
            {
                main.sprite_batch.DrawString(main.tips_font, exitString, exitPosn, Color.White);
            }
            else if (main.logic.gameState == (int)state.end)
            {

                String gameOverString = "GAME OVER";
                // The game-over lines stack down from y 50: the title, the score 150 below it,
                // then the kill count 50 below that. Each line is centered by centerStringX using
                // sprite_font, the font it is drawn with.
                Vector2 gameOverPosn = new Vector2(centerStringX(gameOverString), 50);
                main.sprite_batch.DrawString(main.sprite_font, gameOverString, gameOverPosn, Color.White);

                // Reads the score from Logic directly instead of the copy taken in Update.
                String gameScoreString = "Score: " + main.logic.score.ToString();
                Vector2 gameOverScorePosn = new Vector2(centerStringX(gameScoreString), gameOverPosn.Y + 150);
                main.sprite_batch.DrawString(main.sprite_font, gameScoreString, gameOverScorePosn, Color.White);

                String gameOverEnemiesKills = "Enemies Killed: " + main.logic.enemiesKilled.ToString();
                Vector2 gameOverEnemiesKillsPosn = new Vector2(centerStringX(gameOverEnemiesKills), gameOverScorePosn.Y + 50);
                main.sprite_batch.DrawString(main.sprite_font, gameOverEnemiesKills, gameOverEnemiesKillsPosn, Color.White);

                main.sprite_batch.DrawString(main.tips_font, gameOverExitString, goePosn, Color.White);
            }

            main.sprite_batch.End();

            base.Draw(gameTime);

        }

        /// <summary>
        /// Draws ten bar slots and lights one per unit in the ones digit of the multiplier: 23
        /// lights 3, 30 lights none, and 60 or more lights all ten.
        /// </summary>
        private void DrawPowerupCounter()
        {

            int mult = (int)main.logic.multiplier % 10;
            if ((int)main.logic.multiplier >= 60)
            {
                mult = 10;
            }

            // k runs from 1 to 10, so the first bar's left edge is at -5 + (width + 30). With a
            // 20-pixel bar, the bars start at 45, 95, 145 and so on, 150 pixels above the bottom
            // of SCREENH.
            for (int k = 1; k < 11; k++)
            {

                if (k <= mult)
                {
                    main.sprite_batch.Draw(
                        main.powerbarActive,
                        new Rectangle(-5 + (main.powerbarActive.Width + 30) * k, main.SCREENH - 150, main.powerbarActive.Width, main.powerbarActive.Height),
                        Color.White
                        );
                }
                else
                {

                    main.sprite_batch.Draw(
                        main.powerbarInactive,
                        new Rectangle(-5 + (main.powerbarInactive.Width + 30) * k, main.SCREENH - 150, main.powerbarInactive.Width, main.powerbarInactive.Height),
                        Color.White
                        );
                }
            }

        }

        /// <summary>
        /// Draws every widget at its received position, fully opaque when Logic marks it active and
        /// at 20 percent otherwise. Multiplying Color.White by alpha scales all four channels,
        /// which fades the texture under the premultiplied AlphaBlend state.
        /// </summary>
        private void DrawWidgets(bool[] activeWidgets)
        {

            for (int i = 0; i < (int)Utils.WidgetEnum.LENGTH; i++)
            {

                float alpha = 0.2f;
                if (main.logic.activeWidgets[i]) { alpha = 1.0f; }

                // active state
                main.sprite_batch.Draw(
                    widgetTextures[i],
                    widgets[i],
                    Color.White * alpha
                    );

            }
        }

        /// <summary>
        /// Returns the left x that centers s in the viewport, as measured with sprite_font. For a
        /// 1280-wide viewport and a 300-pixel string it gives 490.
        /// </summary>
        private float centerStringX(string s)
        {
            return base.GraphicsDevice.Viewport.Width / 2 - main.sprite_font.MeasureString(s).X / 2;
        }

    }
}

/*
 * Draws each frame of the game through the application's shared sprite batch. Textures are copied
 * from the ApplicationLayer once at construction, the logic layer hands over its squad, bullet and
 * enemy lists by reference through the Update methods, and explosions, lightning, background
 * position and game state are read from main.logic on every Draw. Draw opens one deferred batch,
 * picks what to draw from the int game state, and closes the batch. One millisecond timer, zeroed
 * each time it reaches the interval, paces the squad and enemy animation, and lightning drawn in
 * one frame leaves the logic lists at the start of the next play frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SquadHero {
    public class GameRenderer : DrawableGameComponent {
        /// <summary>
        /// Source of the textures, the sprite batch, the logic layer and the screen width.
        /// </summary>
        private ApplicationLayer main;

        // Logic components
        private Squad squad; // From main.logic.squad
        private List<Bullet> player_bullets; // From main.logic.squad_bullets
        /// <summary>
        /// Shared frame index for every player ship, kept in 0..7, so it cycles through the first
        /// eight frames of the ship arrays.
        /// </summary>
        private int player_animation = 0;
        /// <summary>
        /// Milliseconds gathered since the last animation tick; a frame on which it is 0 after the
        /// reset counts as a tick. With 16.7 ms frames it reaches 83.5 on the fifth frame, so the
        /// animation steps about every fifth frame.
        /// </summary>
        private double timer = 0;
        private float interval = 80;

        private List<Enemy> enemies; //From main.logic.enemies;
        /// <summary>
        /// Bolts drawn this frame; they are pulled from the logic lists at the start of the next
        /// play frame, so each bolt shows for one frame while playing.
        /// </summary>
        private List<Lightning> removeLightning; // Remove after drawn

        // Textures
        private Texture2D background2D;
        /// <summary>
        /// Fallback ship frames for a type equal to none of the five Utils colours; DrawPlayer
        /// passes 100 when health is 50 or less.
        /// </summary>
        private Texture2D[] ship2D;
        private Texture2D[] greenship2D;
        private Texture2D[] redship2D;
        private Texture2D[] yellowship2D;
        private Texture2D[] blueship2D;
        private Texture2D[] orangeship2D;
        private Texture2D[] greenenemy2D;
        private Texture2D[] redenemy2D;
        private Texture2D[] yellowenemy2D;
        private Texture2D[] blueenemy2D;
        private Texture2D[] orangeenemy2D;
        private Texture2D[] explosion2D;
        private Texture2D[] radial2D;
        private Texture2D lightning2D;
        private Texture2D bullet2D;
        private Texture2D enShield2D_green;
        private Texture2D enShield2D_red;
        private Texture2D enShield2D_yellow;
        private Texture2D enShield2D_blue;
        private Texture2D enShield2D_orange;
        private Texture2D dash2D;

        /// <summary>
        /// Texture references are read from the application only here, so they must be loaded
        /// before this runs, and later reassignment there is not seen; lane textures, the help
        /// screen and sizes used for offsets are still read from main at draw time.
        /// </summary>
        public GameRenderer(ApplicationLayer game)
            : base(game) {
            main = game;

            background2D = main.background2D;
            player_animation = 0;

            ship2D = main.ship2D;
            greenship2D = main.greenship2D;
            redship2D = main.redship2D;
            yellowship2D = main.yellowship2D;
            blueship2D = main.blueship2D;
            orangeship2D = main.orangeship2D;

            greenenemy2D = main.greenenemy2D;
            redenemy2D = main.redenemy2D;
            yellowenemy2D = main.yellowenemy2D;
            blueenemy2D = main.blueenemy2D;
            orangeenemy2D = main.orangeenemy2D;

            explosion2D = main.explosion2D;
            radial2D = main.radial2D;

            bullet2D = main.bullet2D;

            lightning2D = main.lightning2D;
            removeLightning = new List<Lightning>();

            enShield2D_green = main.en_shield2D_green;
            enShield2D_red = main.en_shield2D_red;
            enShield2D_yellow = main.en_shield2D_yellow;
            enShield2D_blue = main.en_shield2D_blue;
            enShield2D_orange = main.en_shield2D_orange;

            dash2D = main.dash2D;
        }

        public override void Initialize() {
            base.Initialize();
        }

        // Called from logic layer with objects to draw
        public void UpdatePlayerBullets (List<Bullet> bullets) {
            this.player_bullets = bullets;
        }

        public void UpdateSquad(Squad squad) {
            this.squad = squad;
        }

        public void UpdateEnemies(List<Enemy> enemies) {
            this.enemies = enemies;
        }

        public override void Draw(GameTime gameTime) {
            // Display depending on State
            // Deferred keeps the call order (background first); every sprite has depth 0, and a
            // depth sort does not keep the order of equal depths, so the background hid the rest.
            main.sprite_batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // Read from the logic afresh each frame, so newly added explosions and bolts appear
            // without any call into this class.
            List<Explosion> enExplosions = main.logic.explosions;
            List<Explosion> enRadialExplosions = main.logic.radialExplosions;
            List<Lightning> Columns = main.logic.lightningCols;
            List<Lightning> Rows = main.logic.lightningRows;

            // State.Splash or State.Menu: background only
            switch (main.logic.gameState) {

                case (int)state.splash: DrawBackground();
                break;

                case (int)state.menu:
                    DrawBackground();
                    
                break;

                case (int)state.play:
                    // Removal happens here, before drawing, because LightItUp cannot change the
                    // lists it is looping over.
                    foreach (Lightning l in removeLightning) {
                        if (main.logic.lightningRows.Contains(l)) {
                            main.logic.lightningRows.Remove(l);
                        } else if (main.logic.lightningCols.Contains(l)) {
                            main.logic.lightningCols.Remove(l);
                        }
                    }
                    removeLightning.Clear();

                    // Only the play state advances the timer, so pause freezes both the squad and
                    // enemy animation.
                    timer += gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (timer >= interval) {
                        timer = 0;
                    }

                    DrawBackground();
                    DrawSquad();
                    DrawBullets();
                    DrawEnemies();

                    // Explosions and lightning come after the enemies so, with deferred order,
                    // they are drawn on top.
                    Explode(enExplosions);
                    Explode(enRadialExplosions);
                    LightItUp(Columns, false);
                    LightItUp(Rows, true);
                    
                    break;

                // Draws the frozen scene plus the help screen; lightning is not removed here, so
                // bolts stay visible while paused, and explosions and lightning are drawn over the
                // help screen.
                case (int)state.pause: DrawBackground();
                    DrawSquad();
                    DrawBullets();
                    DrawEnemies();
                    DrawPause();

                    Explode(enExplosions);
                    Explode(enRadialExplosions);
                    LightItUp(Columns, false);
                    LightItUp(Rows, true);
                    break;
                    
                // State.End
                case (int)state.end: break;
            }

            main.sprite_batch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// With backgroundPosn.X at -300 and a 1280-wide texture, the copies cover -300 to 980 and
        /// 980 to 2260, so a moving background leaves no gap.
        /// </summary>
        private void DrawBackground() {
            
                main.sprite_batch.Draw(background2D, main.logic.backgroundPosn, Color.White);
                main.sprite_batch.Draw(background2D, (main.logic.backgroundPosn + new Vector2(main.background2D.Width, 0)), Color.White);

            
        }

        // Draw the squad of blocks, if there is a squad
        private void DrawSquad() {
            // The frame step comes after every player is drawn, so the whole squad shares one
            // frame per Draw.
            if (squad != null) {
                foreach (Player p in squad.formation) {
                    DrawPlayer(p);
                }
                // One step per tick for the whole squad, and none while paused.
                if (timer == 0 && main.logic.gameState == (int)state.play) {
                    // Wraps 7 to 0, so only indices 0 to 7 ever reach the ship arrays.
                    player_animation = (player_animation >= 7) ? 0 : player_animation + 1;
                }
            }  
        }

        private void DrawPlayer(Player p) {
            // Empty slots in the formation are skipped.
            if (p != null) {

                Color color = Utils.typeToColor(p.type);
                Texture2D tex;
                
                if (p.health <= 50) {
                    tex = playerTypeToTexture(100);
                } else {
                    tex = playerTypeToTexture(p.type);
                }

                // draw lanes
                Texture2D lane_tex = main.lane_textures[p.type];
                Rectangle top_lane = new Rectangle(0, (int)p.posn.Y + 15, main.SCREENW, 8);
                Rectangle bottom_lane = new Rectangle(0, (int)p.posn.Y + 67, main.SCREENW, 8);
                main.sprite_batch.Draw(lane_tex, top_lane, color);
                main.sprite_batch.Draw(lane_tex, bottom_lane, color);

                // The grey tint slightly darkens the ship texture.
                main.sprite_batch.Draw(tex, p.posn, new Color(200, 200, 200));
            }
        }

        // Draw Explosions 
        private void Explode(List<Explosion> enExplosions) {
            foreach (Explosion e in enExplosions) {
                // getImageNum must stay below the length of the matching frame array.
                if (!e.isRadial()) {
                    // Exact center point
                    main.sprite_batch.Draw(explosion2D[e.getImageNum()], e.getPosn() - new Vector2(45, 47), e.color);
                } else {
                    main.sprite_batch.Draw(radial2D[e.getImageNum()], e.getPosn() - new Vector2(105, 105), e.color);
                }
            }
        }

        // Draw row/col lightning
        private void LightItUp(List<Lightning> lights, bool row) {

            foreach (Lightning l in lights) {
                // True if row lightning - Needs to be rotated
                if (row) {
                    // Turns the vertical texture three quarters of a turn about its top-left
                    // corner so row bolts lie horizontally.
                    main.sprite_batch.Draw(lightning2D, l.getPosn(), null, l.color, (float) (Math.PI * 1.5), Vector2.Zero, 1f, SpriteEffects.None, 0f); 
                } else {
                    main.sprite_batch.Draw(lightning2D, l.getPosn(), l.color);
                }

                // Every drawn bolt is queued, so a bolt is drawn at most once per play frame
                // before removal.
                removeLightning.Add(l);
           }
        }


        private void DrawBullets() {
            if (player_bullets != null) {
                Vector2 pos;
                foreach (Bullet b in player_bullets) {
                    // Raising the sprite by half its height (integer division) centres the bullet
                    // vertically on its position.
                    pos = new Vector2(b.posn.X, b.posn.Y - bullet2D.Height / 2);
                    main.sprite_batch.Draw(bullet2D, pos, Utils.typeToColor(b.type));
                }
            }
        }

        private void DrawEnemies() {
            if (enemies != null) {
                foreach (Enemy en in enemies) {

                    // hit counts down by one on every drawn frame, paused frames included.
                    if (en.hit > 0) { 
                        Color c = Color.White; // white flash
                        en.hit--;
                    } else {
                        Color c = Utils.typeToColor(en.type);

                        // New enemy - start anim at 0
                        if (en.anim_spot > 7) {
                            en.anim_spot = 0;
                        }

                        Texture2D enTex = enemyTypeToTexture(en.type, en.anim_spot);

                        if (timer == 0 && main.logic.gameState == (int)state.play) {
                            en.anim_spot++;
                        }

                
                        // Centres the shorter enemy sprite on the ship height: ships 90 and
                        // enemies 70 pixels tall put it 10 pixels lower.
                        main.sprite_batch.Draw(enTex, new Vector2(en.posn.X, en.posn.Y + (main.greenship2D[0].Height - main.greenenemy2D[0].Height) / 2), new Color(200, 200, 200));
                        

                        // Each shield colour gets its own texture, drawn 6 more pixels to the left
                        // than the last, at the enemy's unshifted Y and over its sprite.
                        for (int j = 0; j < en.shields.Count; j++) {
                            int offset = j * 6;

                            Vector2 shield_pos = new Vector2(en.posn.X - offset, en.posn.Y);
                            Texture2D shield = getEnemyShieldTexture(en.shields[j]);
                            main.sprite_batch.Draw(shield, shield_pos, Color.White);
                        }

                        
                    }
                }
            }
        }


        private void DrawPause() {
            // Integer halves of the viewport and texture sizes place the help screen at the
            // centre.
            main.sprite_batch.Draw(main.helpScreen2D, new Vector2(this.GraphicsDevice.Viewport.Width / 2 - main.helpScreen2D.Width / 2,
                    this.GraphicsDevice.Viewport.Height / 2 - main.helpScreen2D.Height / 2), Color.White);
        }

        private String typeToString(int type) {
            String typename = "";
            if (type == Utils.Green) { typename = "green"; }
            if (type == Utils.Red) { typename = "red"; }
            if (type == Utils.Yellow) { typename = "yellow"; }
            if (type == Utils.Blue) { typename = "blue"; }
            if (type == Utils.Orange) { typename = "orange"; }
            return typename;
        }

        private Texture2D playerTypeToTexture(int type) {
            // All five coloured arrays share the squad frame index, so each needs at least eight
            // frames.
            Texture2D tex = ship2D[player_animation];
            if (type == Utils.Green) { tex = greenship2D[player_animation]; }
            if (type == Utils.Red) { tex = redship2D[player_animation];}
            if (type == Utils.Yellow) { tex = yellowship2D[player_animation];}
            if (type == Utils.Blue) { tex = blueship2D[player_animation];}
            if (type == Utils.Orange) { tex = orangeship2D[player_animation];}
            return tex;
        }

        private Texture2D enemyTypeToTexture(int type, int anim_spot) {
            // A type matching no colour falls back to the green frames.
            Texture2D tex = greenenemy2D[anim_spot];
            if (type == Utils.Green) { tex = greenenemy2D[anim_spot];}
            if (type == Utils.Red) { tex = redenemy2D[anim_spot];}
            if (type == Utils.Yellow) { tex = yellowenemy2D[anim_spot];}
            if (type == Utils.Blue) { tex = blueenemy2D[anim_spot];}
            if (type == Utils.Orange) { tex = orangeenemy2D[anim_spot];}
            return tex;
        }

        private Texture2D getEnemyShieldTexture(int shield) {
            // A shield value matching no colour falls back to the green texture.
            Texture2D tex = enShield2D_green;
            if (shield == Utils.Green) {
                tex = enShield2D_green;
            } else if (shield == Utils.Red) {
                tex = enShield2D_red;
            } else if (shield == Utils.Yellow) {
                tex = enShield2D_yellow;
            } else if (shield == Utils.Blue) {
                tex = enShield2D_blue;
            } else if (shield == Utils.Orange) {
                tex = enShield2D_orange;
            }
            return tex;
        }
    }
}

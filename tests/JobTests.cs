/*
 * Drives whole games through the Play helper, one test for each behaviour a player meets: splash
 * and menu, lane changes, firing, spawning, hits, pause, game over, HUD drawing and input. Each
 * test starts its own game, advances simulated time with Tick (16 ms by default) and feeds button
 * codes through Send. It then reads Logic's public fields, or its private ones through reflection.
 * Game states are compared as plain integers; the transitions checked here show 0 on the splash, 1
 * on the menu, 2 in play, 3 paused and 4 at game over.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace SquadHero.Tests
{
    /// <summary>One test for each job in the game's notes, through the game as the program joins it.</summary>
    public class JobTests
    {
        [Fact]
        public void Start_is_fullscreen_plays_looping_music_and_leaves_the_splash_after_5_s()
        {
            Play play = new Play();
            PresentationParameters screen = play.game.GraphicsDevice.PresentationParameters;
            Assert.True(screen.IsFullScreen);
            // Fullscreen alone is not enough: the back buffer must also match the width of the
            // display's current mode.
            Assert.Equal(GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width, screen.BackBufferWidth);
            SoundEffectInstance music = play.Field<SoundEffectInstance>("background_music");
            Assert.True(music.IsLooped);
            Assert.Equal(SoundState.Playing, music.State);
            // Every animation slot holds a loaded frame.
            Assert.All(new[] { play.game.ship2D, play.game.greenenemy2D, play.game.explosion2D, play.game.radial2D },
                frames => Assert.DoesNotContain(null, frames));

            // 4990 ms keeps the splash (state 0); 11 ms more makes 5001, just past five seconds,
            // and the menu (state 1) follows.
            play.Tick(4990);
            Assert.Equal(0, play.logic.gameState);
            play.Tick(11);
            Assert.Equal(1, play.logic.gameState);
        }

        /// <summary>
        /// Each menu colour code picks a lane count, green 2, red 3 and yellow 5, with one ship per
        /// lane.
        /// </summary>
        [Theory]
        [InlineData(Utils.Green, 2)]
        [InlineData(Utils.Red, 3)]
        [InlineData(Utils.Yellow, 5)]
        public void Menu_colour_starts_a_game_with_its_lane_count(int colour, int lanes)
        {
            Play play = Play.InGame(colour);
            Assert.Equal(2, play.logic.gameState);
            Assert.Equal(lanes, play.logic.squad.formation.Length);
        }

        [Fact]
        public void Back_on_the_menu_quits()
        {
            Play play = new Play();
            play.Tick(5001);
            bool exiting = false;
            // The exit is seen only through the Exiting event, so the handler goes on before Back
            // is sent and a frame runs before the check.
            play.game.Exiting += (sender, args) => exiting = true;
            play.Send(Utils.Back);
            play.game.RunOneFrame();
            Assert.True(exiting);
        }

        [Fact]
        public void Up_and_down_tween_the_squad_then_change_lanes_with_wrapping()
        {
            Play play = Play.InGame(Utils.Yellow);
            Player green = play.Ship(0);
            play.Send(Utils.Up);
            // Up from the top lane wraps: after 100 ms green is halfway between lane 0 and lane 4,
            // yet its lane field still reads 0 until the move completes.
            play.Tick(100);
            Assert.Equal(0, green.lane);
            Assert.Equal((Logic.LaneToPosn(0) + Logic.LaneToPosn(4)) / 2f, green.posn.Y, 1);
            play.Tick(120);
            // By 220 ms every ship has committed one lane up with wrapping, so the lanes read 4,
            // 0, 1, 2, 3.
            Assert.Equal(new[] { 4, 0, 1, 2, 3 }, play.logic.squad.formation.Select(p => p.lane));
            Assert.Equal(Logic.LaneToPosn(4), green.posn.Y);

            play.Send(Utils.Down);
            play.Tick(250);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, play.logic.squad.formation.Select(p => p.lane));
        }

        [Fact]
        public void Fire_shoots_that_colour_from_its_ship_with_a_delay_and_not_while_rotating()
        {
            Play play = Play.InGame(Utils.Yellow);
            Player blue = play.Ship(3);
            // The blue code (type 3) fires from the blue ship only, from its right edge at half
            // its height.
            play.Send(Utils.Blue);
            Bullet bullet = Assert.Single(play.bullets);
            Assert.Equal(3, bullet.type);
            Assert.Equal(blue.posn + new Vector2(blue.width, blue.height / 2), bullet.posn);

            // A second blue shot 199 ms later is ignored and one at 200 ms goes out, so one colour
            // needs 200 ms between shots.
            play.Tick(199);
            play.Send(Utils.Blue);
            Assert.Single(play.bullets);
            play.Tick(1);
            play.Send(Utils.Blue);
            Assert.Equal(2, play.bullets.Count);

            // Once the delay has passed, Down starts a rotation, and a blue shot sent during it is
            // dropped.
            play.Tick(200);
            play.Send(Utils.Down);
            play.Send(Utils.Blue);
            Assert.Equal(2, play.bullets.Count);
        }

        [Fact]
        public void Enemies_spawn_off_screen_right_and_fly_left_at_the_multiplier_speed()
        {
            Play play = Play.InGame(Utils.Yellow);
            // The 100 kills are set before the first spawn, giving 6 enemies per spawn and an
            // interval of 3000 − 5 lanes × 2 × 100 = 2000 ms.
            play.logic.enemiesKilled = 100;
            play.TickUntil(() => play.enemies.Count > 0);
            Enemy enemy = play.enemies[0];
            Assert.True(enemy.posn.X > play.game.SCREENW);
            Assert.InRange(enemy.lane, 0, 4);
            Assert.InRange(enemy.type, 0, 4);
            Assert.Equal(6, play.Field<int>("enemiesPerSpawn"));
            Assert.Equal(3000 - 5 * 2 * 100, play.Field<double>("spawnInterval"));

            play.logic.multiplier = 11;
            float x = enemy.posn.X;
            play.Tick();
            Assert.Equal(2.2f, play.logic.enemySpeed, 3);
            play.Tick();
            // The two ticks move the enemy 1.2 then 2.2 pixels left, so the speed from multiplier
            // 11 counts only from the tick after it is taken up.
            Assert.Equal(x - 1.2f - 2.2f, enemy.posn.X, 3);
        }

        [Fact]
        public void A_matching_bullet_kills_and_scores_another_colour_shields_and_resets()
        {
            Play play = Play.InGame(Utils.Yellow);
            Enemy red = play.AddEnemy(1, 975, 1);
            play.logic.multiplier = 5;
            // Green goes out 16 ms before Red and the red shot still fires, so the delay between
            // shots does not block another colour.
            play.Send(Utils.Green);
            play.Tick();
            play.Send(Utils.Red);
            play.TickUntil(() => play.enemies.Count == 0);

            Explosion boom = Assert.Single(play.logic.explosions);
            Assert.Equal(6, play.logic.multiplier);
            Assert.Equal(1, play.logic.enemiesKilled);
            // Score uses the multiplier before the kill and the explosion's share of screen width:
            // at x 960 on a 1920-wide screen, 5 × (int)(0.5 × 200) = 500.
            Assert.Equal(5 * (int)(boom.getPosn().X / play.game.SCREENW * 200), play.logic.score);
            Assert.True(play.logic.score > 0);
            Assert.Equal(play.logic.score, play.logic.highscore);

            Enemy yellow = play.AddEnemy(0, 975, 2);
            play.Tick(200);
            play.Send(Utils.Green);
            play.TickUntil(() => play.bullets.Count == 0);
            // A wrong-colour hit adds that colour as a shield, uses up the bullet and resets the
            // multiplier to 1.
            Assert.Equal(new[] { 0 }, yellow.shields);
            Assert.Equal(1, play.logic.multiplier);

            play.Tick(200);
            play.Send(Utils.Green);
            play.TickUntil(() => play.bullets.Count == 0);
            // A second green shot strips the shield, but the enemy lives on.
            Assert.Empty(yellow.shields);
            Assert.Contains(yellow, play.enemies);

            // A bullet stops at the first of two overlapping enemies, and the bullet after it is
            // still checked in the same frame.
            play.enemies.Remove(yellow);
            play.AddEnemy(3, 975, 3);
            Enemy overlapping = play.AddEnemy(3, 975, 3);
            // The orange enemy sits as far right of the blue pair as the orange ship is right of
            // the blue ship, so both bullets arrive in the same frame.
            play.AddEnemy(4, 975 + play.Ship(4).posn.X - play.Ship(3).posn.X, 4);
            play.Tick(200);
            play.Send(Utils.Blue, Utils.Orange);
            play.TickUntil(() => play.enemies.Count < 3);
            // TickUntil stops once fewer than three remain, so the lone survivor proves the blue
            // bullet stopped at the first blue enemy and the orange kill came in that same frame.
            Assert.Equal(new[] { overlapping }, play.enemies);
        }

        [Fact]
        public void From_multiplier_10_a_kill_blasts_same_colour_enemies_nearby_and_lights_its_widget()
        {
            Play play = Play.InGame(Utils.Yellow);
            play.logic.multiplier = 10;
            play.AddEnemy(0, 975, 0);
            // nearGreen is 100 px behind the target in its lane and colour; nearRed is 120 px
            // behind but red.
            Enemy nearGreen = play.AddEnemy(0, 1075, 0);
            Enemy nearRed = play.AddEnemy(0, 1095, 1);
            play.Send(Utils.Green);
            play.TickUntil(() => !play.enemies.Contains(nearGreen));

            // The blast kills same-colour enemies only, draws one green radial explosion and
            // lights the first of six widgets.
            Assert.Equal(new[] { nearRed }, play.enemies);
            Explosion blast = Assert.Single(play.logic.radialExplosions);
            Assert.Equal(Utils.typeToColor(0), blast.color);
            Assert.Equal(new[] { true, false, false, false, false, false }, play.logic.activeWidgets);
        }

        [Fact]
        public void An_enemy_hitting_a_ship_damages_it_and_a_ship_at_0_health_ends_the_game()
        {
            Play play = Play.InGame(Utils.Yellow);
            Player green = play.Ship(0);
            play.logic.multiplier = 7;
            play.AddEnemy(0, green.posn.X + 10, 3);
            play.Tick();
            // One contact leaves the ship at 50 health, removes the enemy and drops the multiplier
            // from 7 to 1 while play goes on; a second identical hit ends the game.
            Assert.Equal(50, green.health);
            Assert.Empty(play.enemies);
            Assert.Equal(1, play.logic.multiplier);
            Assert.Equal(2, play.logic.gameState);

            play.AddEnemy(0, green.posn.X + 10, 3);
            play.Tick();
            Assert.Equal(4, play.logic.gameState);
        }

        [Fact]
        public void An_enemy_reaching_the_left_edge_ends_the_game()
        {
            Play play = Play.InGame(Utils.Yellow);
            play.AddEnemy(0, 1, 0);
            play.Tick();
            Assert.Equal(4, play.logic.gameState);
        }

        [Fact]
        public void Pause_resumes_restarts_with_the_same_lanes_or_goes_back_to_the_menu()
        {
            Play play = Play.InGame(Utils.Red);
            // Start and Back are 300 ms apart throughout: a Start 299 ms after the last one does
            // nothing, and at 300 ms it resumes play.
            play.Tick(300);
            play.Send(Utils.Start);
            Assert.Equal(3, play.logic.gameState);
            play.Tick(299);
            play.Send(Utils.Start);
            Assert.Equal(3, play.logic.gameState);
            play.Tick(1);
            play.Send(Utils.Start);
            Assert.Equal(2, play.logic.gameState);

            play.Tick(300);
            play.Send(Utils.Back);
            Assert.Equal(3, play.logic.gameState);
            play.logic.score = 40;
            // Orange on the pause screen restarts with score 0 and the same three lanes.
            play.Send(Utils.Orange);
            Assert.Equal(2, play.logic.gameState);
            Assert.Equal(0, play.logic.score);
            Assert.Equal(3, play.logic.squad.formation.Length);

            play.Tick(300);
            play.Send(Utils.Back);
            play.Tick(300);
            play.Send(Utils.Back);
            Assert.Equal(1, play.logic.gameState);
        }

        [Fact]
        public void Game_over_start_gives_a_fresh_game_on_the_menu_and_keeps_the_highscore()
        {
            Play play = Play.InGame(Utils.Yellow);
            play.logic.score = play.logic.highscore = 500;
            play.logic.enemiesKilled = 3;
            play.AddEnemy(0, 1, 0);
            play.Tick(300);
            Assert.Equal(4, play.logic.gameState);

            // Back on game over returns to the menu but keeps the score.
            play.Send(Utils.Back);
            Assert.Equal(1, play.logic.gameState);
            Assert.Equal(500, play.logic.score);

            play.Send(Utils.Green);
            play.logic.score = 70;
            play.logic.enemiesKilled = 2;
            play.AddEnemy(0, 1, 0);
            play.Tick(300);
            // Start on game over also returns to the menu, yet resets score and kills; the
            // highscore stays at 500 because 70 is lower.
            play.Send(Utils.Start);
            Assert.Equal(1, play.logic.gameState);
            Assert.Equal(0, play.logic.score);
            Assert.Equal(0, play.logic.enemiesKilled);
            Assert.Equal(500, play.logic.highscore);
        }

        [Fact]
        public void HUD_draws_the_score_the_lit_widgets_and_the_power_bar()
        {
            Play play = Play.InGame(Utils.Yellow);
            play.logic.multiplier = 21;
            play.Tick();
            int w = play.game.SCREENW, h = play.game.SCREENH;
            RenderTarget2D target = new RenderTarget2D(play.game.GraphicsDevice, w, h);
            play.game.GraphicsDevice.SetRenderTarget(target);
            play.game.GraphicsDevice.Clear(Color.Black);
            play.game.hud_renderer.Draw(new GameTime());
            play.game.GraphicsDevice.SetRenderTarget(null);
            Color[] pixels = new Color[w * h];
            target.GetData(pixels);
            // Pixels come back row by row, so (x, y) is at y × w + x; only the red channel is
            // compared.
            System.Func<int, int, byte> at = (x, y) => pixels[y * w + x].R;

            Assert.Contains(Enumerable.Range(0, 40 * 200), i => at(i % 200, i / 200) > 0);
            Assert.InRange(at(100, h - 70), 40, 60);    // radius colour widget: dim
            Assert.Equal(255, at(210, h - 70));         // radius widget: lit at 20 and up
            Assert.Equal(255, at(50, h - 140));         // power bar: one of ten
            Assert.True(at(100, h - 140) < 255);
        }

        [Fact]
        public void Pad_and_keyboard_codes_reach_the_logic_several_in_one_list()
        {
            Play play = Play.InGame(Utils.Yellow);
            play.game.input_manager.Update(new GameTime());
            Assert.Equal(2, play.logic.gameState);
            // Two codes in one list fire a green and an orange shot; bullet types are sorted so
            // their order does not matter.
            play.Send(Utils.Green, Utils.Orange);
            Assert.Equal(new[] { 0, 4 }, play.bullets.Select(b => b.type).OrderBy(t => t));
        }
    }
}

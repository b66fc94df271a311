/*
 * Checks the rule classes one at a time with fixed inputs and seeded random numbers: Enemy hits,
 * EnemyDirector's kill tiers and spawn formulas, Squad's lane tween, Logic's lane maths and
 * Explosion's frame count. A game is started through Play only where a rule reads the running
 * game's screen, textures or message manager, or leaves results in its Logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace SquadHero.Tests
{
    /// <summary>The rules that the jobs rest on, part by part.</summary>
    public class RuleTests
    {
        static Bullet Shot(int type)
        {
            return new Bullet(Vector2.Zero, 20, 8, type, 1920);
        }

        [Fact]
        public void Enemy_TakeHit_bullets_kill_shield_and_unshield_once_each()
        {
            // TakeHit returns 0 for a kill, 2 for a new shield and 1 otherwise, including when a
            // shield is removed.
            Enemy green = new Enemy(0, Vector2.Zero, 60, 40, 0);
            Bullet greenShot = Shot(0);
            Assert.Equal(0, green.TakeHit(greenShot, 50));
            Assert.Equal(0, green.health);
            Assert.True(green.shot);
            Assert.Equal(1, green.TakeHit(greenShot, 50));

            Enemy red = new Enemy(0, Vector2.Zero, 60, 40, 1);
            Bullet blueShot = Shot(3);
            // Blue then orange each add a shield; the same blue bullet again returns 1 and changes
            // nothing, so one bullet acts on an enemy once.
            Assert.Equal(2, red.TakeHit(blueShot, 50));
            Assert.Equal(2, red.TakeHit(Shot(4), 50));
            Assert.Equal(1, red.TakeHit(blueShot, 50));
            Assert.Equal(new[] { 3, 4 }, red.shields);
            // The enemy's own colour cannot kill it while shielded; a fresh blue bullet then
            // strips the blue shield, and health stays at 100.
            Assert.Equal(1, red.TakeHit(Shot(1), 50));
            Assert.Equal(1, red.TakeHit(Shot(3), 50));
            Assert.Equal(new[] { 4 }, red.shields);
            Assert.Equal(100, red.health);
        }

        [Fact]
        public void Enemy_TakeHit_from_an_enemy_kills_both_once_and_only_the_hit_one_is_shot()
        {
            Enemy first = new Enemy(0, Vector2.Zero, 60, 40, 0);
            Enemy second = new Enemy(0, Vector2.Zero, 60, 40, 1);
            // A collision between enemies kills both, but only the one TakeHit is called on is
            // marked shot, and a repeat collision does not raise hit again.
            first.TakeHit(second, 50);
            Assert.Equal(0, first.health);
            Assert.Equal(0, second.health);
            Assert.True(first.shot);
            Assert.False(second.shot);
            first.hit = 0;
            first.TakeHit(second, 50);
            Assert.Equal(0, first.hit);
        }

        // dead: which of nearGreen, nearRed, columnGreen, columnRed, rowGreen, rowRed die (1)
        [Theory]
        [InlineData(5, "000000", "000000", 0, 0, 0)]
        [InlineData(15, "100000", "100000", 1, 0, 0)]
        [InlineData(25, "110000", "010000", 1, 0, 0)]
        [InlineData(35, "111000", "011000", 1, 1, 0)]
        [InlineData(45, "111100", "010100", 1, 1, 0)]
        [InlineData(55, "111110", "010110", 1, 1, 1)]
        [InlineData(65, "111111", "010101", 1, 1, 1)]
        public void EnemyDirector_KillEnemies_power_tiers(double power, string dead, string widgets, int blasts, int columns, int rows)
        {
            // Widgets 0–1 belong to the blast, 2–3 to the column and 4–5 to the row, a higher tier
            // replacing the lower: at 25 widget 1 replaces 0 and near enemies of any colour die,
            // at 45 widget 3 replaces 2, at 65 widget 5 replaces 4.
            Play play = Play.InGame(Utils.Yellow);
            EnemyDirector director = new EnemyDirector(play.game.msg_manager, play.game.SCREENW, play.game.greenenemy2D, new Random(1), 5);
            // The target is already dead at x 1000 in lane 2; the others are 100 and 120 px behind
            // it, in lanes 0 and 4 near its column, and 600 and 700 px behind in its row.
            Enemy target = new Enemy(2, new Vector2(1000, Logic.LaneToPosn(2)), 60, 40, 0) { health = 0, shot = true };
            Enemy[] others = {
                new Enemy(2, new Vector2(1100, Logic.LaneToPosn(2)), 60, 40, 0),
                new Enemy(2, new Vector2(1120, Logic.LaneToPosn(2)), 60, 40, 1),
                new Enemy(0, new Vector2(1010, Logic.LaneToPosn(0)), 60, 40, 0),
                new Enemy(4, new Vector2(990, Logic.LaneToPosn(4)), 60, 40, 1),
                new Enemy(2, new Vector2(1600, Logic.LaneToPosn(2)), 60, 40, 0),
                new Enemy(2, new Vector2(1700, Logic.LaneToPosn(2)), 60, 40, 1),
            };
            List<Enemy> enemies = new List<Enemy> { target };
            enemies.AddRange(others);

            director.KillEnemies(0, power, enemies);

            Assert.Equal(dead, string.Concat(others.Select(e => e.health == 0 ? "1" : "0")));
            Assert.Equal(widgets, string.Concat(play.logic.activeWidgets.Select(w => w ? "1" : "0")));
            Assert.Equal(blasts, play.logic.radialExplosions.Count);
            Assert.Equal(columns, play.logic.lightningCols.Count);
            Assert.Equal(rows, play.logic.lightningRows.Count);
        }

        [Fact]
        public void EnemyDirector_speed_and_spawn_interval_rules()
        {
            EnemyDirector three = new EnemyDirector(null, 1920, null, new Random(1), 3);
            EnemyDirector five = new EnemyDirector(null, 1920, null, new Random(1), 5);
            Assert.Equal(1.1f, three.CalcEnemySpeed(2), 4);
            Assert.Equal(1.3f, five.CalcEnemySpeed(2), 4);

            Assert.Equal(2000, five.CalcSpawnInterval(3000, 100));
            Assert.Equal(250, five.CalcSpawnInterval(3000, 270));
            // 269 kills give 3000 − 10 × 269 = 310 ms, but 270 gives 250 rather than 300.
            Assert.Equal(310, five.CalcSpawnInterval(3000, 269));

            // Up to 50 kills the base interval gains 100 ms; from 51 it stays at 3000.
            Assert.Equal(3100, five.CalcBaseSpawnInterval(3000, 50));
            Assert.Equal(3000, five.CalcBaseSpawnInterval(3000, 51));
        }

        [Theory]
        [InlineData(2, 2)]
        [InlineData(3, 3)]
        [InlineData(20, 3)]
        [InlineData(21, 4)]
        [InlineData(50, 4)]
        [InlineData(51, 5)]
        [InlineData(70, 5)]
        [InlineData(71, 6)]
        public void EnemyDirector_CalcEnemiesPerSpawn_rises_with_kills(int killed, int perSpawn)
        {
            Assert.Equal(perSpawn, new EnemyDirector(null, 1920, null, new Random(1), 5).CalcEnemiesPerSpawn(killed));
        }

        [Fact]
        public void EnemyDirector_SpawnEnemies_off_screen_in_the_lanes_and_never_over_another()
        {
            Play play = Play.InGame(Utils.Red);
            EnemyDirector director = new EnemyDirector(play.game.msg_manager, 1920, play.game.greenenemy2D, new Random(1), 1);
            // With one lane and seed 1, one spawn gives a green enemy in lane 0 at one of four
            // spots 120 px apart, the first 90 px past the 1920 px edge.
            List<Enemy> enemies = director.SpawnEnemies(new List<Enemy>(), 1);
            Enemy spawned = Assert.Single(enemies);
            Assert.Equal(0, spawned.lane);
            Assert.Equal(0, spawned.type);
            Assert.Contains(spawned.posn.X, new float[] { 2010, 2130, 2250, 2370 });
            Assert.Equal(Logic.LaneToPosn(0), spawned.posn.Y);

            // Every spawn spot of the one lane is taken: nothing more spawns.
            enemies.Clear();
            foreach (float x in new float[] { 2010, 2130, 2250, 2370 })
            {
                // These blockers sit at y 0, yet being in lane 0 at every spot they stop all
                // spawning and the list stays at four.
                enemies.Add(new Enemy(0, new Vector2(x, 0), 60, 40, 0));
            }
            Assert.Equal(4, director.SpawnEnemies(enemies, 3).Count);
        }

        [Fact]
        public void Squad_tweens_to_the_next_lanes_and_commits_them_once_the_time_is_up()
        {
            Play play = Play.InGame(Utils.Red);
            // The tween runs from 1000 to 1200 ms, and SetDestDown sends the last ship from lane 2
            // round to lane 0.
            Squad squad = new Squad(3, 100, 82);
            squad.start_lerp = 1000;
            squad.end_lerp = 1200;
            squad.rotating = true;
            squad.SetDestDown();
            Player last = squad.formation[2];
            Assert.Equal(0, last.dest_lane);

            squad.Lerp(1050);
            // At 1050 ms, a quarter through, the ship's height mixes three quarters of lane 2 and
            // one quarter of lane 0, while its lane still reads 2.
            Assert.Equal(Logic.LaneToPosn(2) * 0.75f + Logic.LaneToPosn(0) * 0.25f, last.posn.Y, 1);
            Assert.Equal(2, last.lane);

            // Past 1200 ms the lanes commit as 1, 2, 0 and the ship snaps to lane 0's displacement
            // and height.
            squad.Lerp(1201);
            Assert.Equal(new[] { 1, 2, 0 }, squad.formation.Select(p => p.lane));
            Assert.Equal(new Vector2(Logic.LaneToDisplacement(0, 3), Logic.LaneToPosn(0)), last.posn);
            Assert.False(squad.rotating || last.traveling);

            last.SetDestUp(3);
            Assert.Equal(2, last.dest_lane);
        }

        [Fact]
        public void Logic_lanes_to_pixels_on_a_1080_screen()
        {
            Play play = Play.InGame(Utils.Yellow);
            Assert.Equal(1080, play.game.SCREENH);
            // Lane 0 is at 100 and lane 2 at 452, so lanes are 176 px apart.
            Assert.Equal(100, Logic.LaneToPosn(0));
            Assert.Equal(452, Logic.LaneToPosn(2));
            Assert.Equal(2f, Logic.PosnToLane(new Vector2(0, 452)));
            Assert.Equal(120, Logic.LaneToDisplacement(2, 5));
            Assert.Equal(50, Logic.LaneToDisplacement(4, 5));
            Assert.Equal(85, Logic.LaneToDisplacement(0, 3));
        }

        [Fact]
        public void Explosion_shows_89_frames_then_is_destroyed()
        {
            Explosion boom = new Explosion(Vector2.Zero, 0, false, 1);
            Assert.Equal(Color.White, boom.color);
            // After 88 steps image 88 still shows; the 89th step destroys it, so frames 0 to 88
            // are shown.
            for (int i = 0; i < 88; i++)
            {
                boom.incrementImage();
            }
            Assert.Equal(88, boom.getImageNum());
            Assert.False(boom.getDestroy());
            boom.incrementImage();
            Assert.True(boom.getDestroy());
            Assert.Equal(Utils.typeToColor(1), new Explosion(Vector2.Zero, 0, true, 1).color);
        }
    }
}

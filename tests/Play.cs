using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

// One game at a time: every test starts its own ApplicationLayer on the one screen and sound device.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SquadHero.Tests
{
    /// <summary>
    /// A game as the program joins it (RunOneFrame loads the content and the components), driven the
    /// way InputManager drives it: button codes through the message manager, time through Logic.Update.
    /// </summary>
    class Play
    {
        // Games are never disposed or collected: disposing one shuts MonoGame's audio down for the
        // process, and finalizing one tears its window and GL context down from another thread.
        static readonly List<ApplicationLayer> started = new List<ApplicationLayer>();

        public readonly ApplicationLayer game = new ApplicationLayer();
        public double now;

        public Play()
        {
            started.Add(game);
            game.RunOneFrame();
        }

        /// <summary>Waits out the splash, then picks the difficulty on the menu with a colour code.</summary>
        public static Play InGame(int choice)
        {
            Play play = new Play();
            play.Tick(5001);
            play.Send(choice);
            return play;
        }

        public Logic logic { get { return game.logic; } }
        public List<Enemy> enemies { get { return Field<List<Enemy>>("enemies"); } }
        public List<Bullet> bullets { get { return Field<List<Bullet>>("squad_bullets"); } }

        public T Field<T>(string name)
        {
            return (T)typeof(Logic).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(logic);
        }

        public void Send(params int[] codes)
        {
            game.msg_manager.AcceptMessage(new List<int>(codes), new Stack<float>());
        }

        public void Tick(double ms = 16)
        {
            now += ms;
            logic.Update(new GameTime(TimeSpan.FromMilliseconds(now), TimeSpan.FromMilliseconds(ms)));
        }

        public void TickUntil(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Tick();
            }
            Assert.True(done());
        }

        public Player Ship(int type)
        {
            return Array.Find(logic.squad.formation, p => p.type == type);
        }

        /// <summary>Puts an enemy into Logic's own list, at x in a lane.</summary>
        public Enemy AddEnemy(int lane, float x, int type)
        {
            Enemy enemy = new Enemy(lane, new Vector2(x, Logic.LaneToPosn(lane)), game.greenenemy2D[0].Width, game.greenenemy2D[0].Height, type);
            enemies.Add(enemy);
            return enemy;
        }
    }
}

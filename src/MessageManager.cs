/*
 * Relays calls between the game's components: input messages go to Logic, and Logic's bullets,
 * squad, enemies and widget positions go to the two renderers. Effect requests become new entries
 * in Logic's explosion and lightning lists. The renderers are read from the game object in the
 * constructor, so they must already exist there. Logic is attached later through SetLogic, and
 * until then AcceptMessage drops every message.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SquadHero
{
    public class MessageManager : GameComponent
    {

        private ApplicationLayer main;

        private GameRenderer game_renderer;
        private HUDRenderer hud_renderer;
        private Logic logic;

        public MessageManager(ApplicationLayer game)
            : base(game)
        {
            main = game;
            game_renderer = main.game_renderer;
            hud_renderer = main.hud_renderer;
        }

        public void SetLogic(Logic log)
        {
            this.logic = log;
        }

        public void AcceptMessage(List<int> msgs, Stack<float> values)
        {
            if (logic != null) {
                logic.AcceptMessage(msgs, values);
            }
        }

        public void UpdatePlayerBullets(List<Bullet> bullets)
        {
            game_renderer.UpdatePlayerBullets(bullets);
        }

        public void UpdateWidgets(Vector2[] posns)
        {
            hud_renderer.UpdateWidgets(posns);
        }

        /// <summary>
        /// Stores the caller's array itself in Logic, so Logic and the caller share it afterwards.
        /// </summary>
        public void UpdateWidgetStates(bool[] states)
        {
            logic.activeWidgets = states;
        }

        public void UpdateSquad(Squad squad)
        {
            game_renderer.UpdateSquad(squad);
        }

        public void UpdateEnemies(List<Enemy> enemies)
        {
            game_renderer.UpdateEnemies(enemies);
        }

        public void CreateRadialExplosion(Vector2 posn, int type) {
            logic.radialExplosions.Add(new Explosion(posn,0,true,type));
        }

        /// <summary>
        /// Starts the lightning just past the right edge of the first squad ship, at the lane's y
        /// position offset by the lightning texture's width.
        /// </summary>
        public void LightningRow(int lane, int type){
            logic.lightningRows.Add(new Lightning(new Vector2(main.logic.squad.formation[0].posn.X+ main.greenship2D[0].Width, Logic.LaneToPosn(lane)+main.lightning2D.Width),type));
        }
        public void LightningColumn(float x, int type){
            logic.lightningCols.Add(new Lightning(new Vector2(x, 0),type));
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

    }


}

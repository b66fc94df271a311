/*
 * Holds one Player per lane in formation and animates the whole squad changing lanes together.
 * Logic sets rotating, start_lerp and end_lerp, calls SetDestUp or SetDestDown, and then calls
 * Lerp every update with the game time in milliseconds. Construction places ships with
 * Logic.LaneToPosn and LaneToDisplacement, which read Logic's static lane sizes, so those must be
 * set before a Squad is built.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SquadHero
{
    public class Squad
    {

        const int START_HEALTH = 100;

        private int prv_size;
        private int prv_lane;
        private int prv_type;
        private Player[] prv_formation;
        private int prv_health;
        private Vector2 prv_posn;
        private List<Vector2> prv_path;
        private int prv_width;
        private int prv_height;
        private double prv_start_lerp;
        private double prv_end_lerp;
        private bool prv_rotating;

        public int size { get { return this.prv_size; } set { this.prv_size = value; } }
        public int lane { get { return this.prv_lane; } set { this.prv_lane = value; } }
        public int type { get { return this.prv_type; } set { this.prv_type = value; } }
        public Player[] formation { get { return this.prv_formation; } set { this.prv_formation = value; } }
        public int health { get { return this.prv_health; } set { this.prv_health = value; } }
        public Vector2 posn { get { return this.prv_posn; } set { this.prv_posn = value; } }
        public List<Vector2> path { get { return this.prv_path; } set { this.prv_path = value; } }
        public int width { get { return this.prv_width; } set { this.prv_width = value; } }
        public int height { get { return this.prv_height; } set { this.prv_height = value; } }
        public double start_lerp { get { return this.prv_start_lerp; } set { this.prv_start_lerp = value; } }
        public double end_lerp { get { return this.prv_end_lerp; } set { this.prv_end_lerp = value; } }
        public bool rotating { get { return this.prv_rotating; } set { this.prv_rotating = value; } }

        public Squad(int size, int shipW, int shipH)
        {
            this.size = size;
            formation = new Player[this.size];
            width = shipW;
            height = shipH;
            rotating = false;
            fillSquad(this.size);
        }

        private void fillSquad(int size)
        {

            for (int i = 0; i < size; i++)
            {
                // Player i starts in lane i, and its x comes from LaneToDisplacement, which peaks
                // at the middle lane. With 5 lanes the middle index is 2, so lanes 0 to 4 get x
                // values of 50, 85, 120, 85 and 50.
                formation[i] = new Player(i, new Vector2(Logic.LaneToDisplacement(i, size), Logic.LaneToPosn(i)), i, width, height);
            }

        }

        public void SetDestUp()
        {
            foreach (Player p in formation)
            {
                p.SetDestUp(size);
            }
        }

        public void SetDestDown()
        {
            foreach (Player p in formation)
            {
                p.SetDestDown(size);
            }
        }

        public void Lerp(double gameTime)
        {

            float l = 1.0f;
            // The end check runs before interpolation, so a time past end_lerp, whose fraction
            // would exceed 1, instead clears rotating and lets each player take its new lane.
            if (gameTime > end_lerp && rotating)
            {
                rotating = false;
                foreach (Player p in formation)
                {
                    p.SetLane(size);
                }
            }

            if (rotating)
            {
                // Fraction of the move done: a start of 1000, an end of 1200 and a time of 1100
                // give 0.5.
                l = Math.Abs((float)((gameTime - start_lerp) / (end_lerp - start_lerp)));
                foreach (Player p in formation)
                {
                    p.Lerp(l);
                }
            }
        }   

    }

}

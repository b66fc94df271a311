using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SquadHero
{
	/// <summary>
	/// Handles attributes, methods
	/// </summary>
	public class Player : Collidable
	{
		/// <summary>
		/// Applied in the constructor only; TakeHit can drive health below zero since it is never
		/// clamped.
		/// </summary>
		private const int START_HEALTH = 100;
		private int prv_lane;
		private int prv_dest_lane;
		private int prv_type;
		private int prv_health;
		private Vector2 prv_posn;
		private Vector2 prv_origin;
		private Vector2 prv_dest;
		private bool prv_traveling;
		private List<Vector2> prv_path;
		private int prv_width;
		private int prv_height;

	    #region Properties
		public int lane
		{
			get { return prv_lane; }
			set { prv_lane = value; }
		}
		
		public int dest_lane
		{
			get { return prv_dest_lane; }
			set { prv_dest_lane = value; }
		}
		
		public int type
		{
			get { return prv_type; }
			set { prv_type = value; }
		}

		public int health
		{
			get { return prv_health; }
			set { prv_health = value; }
		}

		public Vector2 posn
		{
			get { return prv_posn; }
			set { prv_posn = value; }
		}

		public Vector2 origin
		{
			get { return prv_origin; }
			set { prv_origin = value; }
		}

		public Vector2 destination
		{
			get { return prv_dest; }
			set { prv_dest = value; }
		}

		public bool traveling
		{
			get { return prv_traveling; }
			set { prv_traveling = value; }
		}

		public List<Vector2> path
		{
			get { return prv_path; }
			set { prv_path = value; }
		}

		public int width
		{
			get { return prv_width; }
			set { prv_width = value; }
		}

		public int height
		{
			get { return prv_height; }
			set { prv_height = value; }
		}
		#endregion

		/// <summary>
		/// Constructor, sets up the player object. 
		/// </summary>
		/// <param name="lane"></param>
		/// <param name="posn"></param>
		/// <param name="type"></param>
		/// <param name="spriteW"></param>
		/// <param name="spriteH"></param>
		public Player(int lane, Vector2 posn, int type, int spriteW, int spriteH)
		{
			this.posn = posn;
			this.lane = lane;
			this.type = type;
			width = spriteW;
			height = spriteH;
			health = START_HEALTH;
		}

		/// <summary>
		/// Move the player to x y coordinates.
		/// </summary>
		/// <param name="x">X coordinate</param>
		/// <param name="y">Y coordinate</param>
		public void Move(float x, float y)
		{
			prv_posn = new Vector2(x, y);
		}


		/// <summary>
		///	For the go up function, since it needs this logic. 
		/// </summary>
		/// <param name="size">Number of lanes available</param>
		public void SetDestUp(int size)
		{
			// Lanes wrap: moving up from lane 0 goes to the last lane, e.g. with size 4 it goes to
			// lane 3.
			this.traveling = true;
			origin = posn;
			if (lane == 0)
			{
				dest_lane = size - 1;	
			}
			else
			{
				dest_lane = lane - 1;
			}
			// Only sets the target; lane stays unchanged until SetLane commits dest_lane.
			destination = new Vector2(Logic.LaneToDisplacement(dest_lane, size), Logic.LaneToPosn(dest_lane));

		}
		
		/// <summary>
		///	For the go down function, since it needs this logic. 
		/// </summary>
		/// <param name="size">Number of lanes available</param>
		public void SetDestDown(int size)
		{
			this.traveling = true;
			this.origin = this.posn;
			// Wraps to lane 0 past the last lane, e.g. lane 3 with size 4 gives 0. Size must be
			// positive or the modulo throws.
			this.dest_lane= (lane + 1) % size;
			this.destination = new Vector2(Logic.LaneToDisplacement(dest_lane, size), Logic.LaneToPosn(dest_lane));
			
		}

		/// <summary>
		/// Sets the player to a lane, and moves them there. 
		/// </summary>
		/// <param name="size">Number of lanes available</param>
		public void SetLane(int size)
	    {
			// Snaps to the exact lane position to drop any error left by the tween, and ends
			// travel.
			this.lane = dest_lane;
			Move(Logic.LaneToDisplacement(dest_lane, size), Logic.LaneToPosn(lane));
			this.traveling = false;
	    }

		/// <summary>
		/// Lerp, a smooth interpolation between two points. 
		/// Start is a point to begin at, end is where to go, ratio is how far to travel. 
		/// </summary>
		/// <param name="start">Starting point</param>
		/// <param name="end">Destination point</param>
		/// <param name="ratio">Travel ratio</param>
		/// <returns>Tween between two points</returns>
		public float Lerp(float start, float end, float ratio)
		{
			float dis = end - start;
			return start + (dis * ratio);
		}

		/// <summary>
		/// Starts the tween movement. 
		/// </summary>
		/// <param name="ratio">A percentage to tween by.</param>
		public void Lerp(float ratio)
		{
			// Does nothing unless a SetDest call started travel; ratio 0 is the origin, 1 the
			// destination.
			if (this.traveling)
			{
				Move(MathHelper.Lerp(origin.X, destination.X, ratio), MathHelper.Lerp(origin.Y, destination.Y, ratio));
			}
		}

		/// <summary>
		/// Take damage.
		/// </summary>
		/// <param name="col"></param>
		/// <param name="damage"></param>
		/// <returns>0 if sucessful</returns>
		public int TakeHit(Collidable col, int damage)
		{
			// Ignores the collider and always reports 0.
			health -= damage;
			

			return 0;
		}
	}
}

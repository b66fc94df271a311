using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SquadHero
{
	/// <summary>
	/// Defines a bullet, which is fired on fire inputs. 
	/// </summary>
	public class Bullet : Collidable
	{
		/// <summary>
		/// Unused here; the constructor takes the endpoint as a parameter.
		/// </summary>
		private const float START_ENDPOINT = 1200f;

		
		private Vector2 prv_origin;
		private Vector2 prv_posn;
		private int prv_width;
		private int prv_height;
		
		private int prv_type;
		//for special shields
		private List<int> prv_shields;

		private float prv_endpoint;

		private List<Vector2> prv_path;

	    #region Properties
		public Vector2 origin
		{
			// Read-only, fixed at the spawn point, unlike posn.
			get { return this.prv_origin; }
		}
		
		public Vector2 posn
		{
			get { return this.prv_posn; }
			set { this.prv_posn = value; }
		}
		
		public int width
		{
			get { return this.prv_width; }
			set { this.prv_width = value; }
		}
		
		public int height
		{
			get { return this.prv_height; }
			set { this.prv_height = value; }
		}
		
		public int type
		{
			get { return this.prv_type; }
			set { this.prv_type = value; }
		}
		
		public List<int> shields
		{
			get { return this.prv_shields; }
			set { this.prv_shields = value; }
		}
		
		public float endpoint
		{
			get { return this.prv_endpoint; }
			set { this.prv_endpoint = value; }
		}
		
		public List<Vector2> path
		{
			get { return this.prv_path; }
			set { this.prv_path = value; }
		}
		#endregion

		/// <summary>
		/// Constructor, for the bullet. 
		/// </summary>
		/// <param name="position">Spawn Point. </param>
		/// <param name="spriteW">Sprite Width</param>
		/// <param name="spriteH">Sprite Height</param>
		/// <param name="bulletType">Bullet Type</param>
		/// <param name="endpoint">Endlength of screen</param>
		public Bullet(Vector2 position, int spriteW, int spriteH, int bulletType, float endpoint)
		{
			this.prv_origin = position;
			this.posn = position;
			this.width = spriteW;
			this.height = spriteH;
			this.type= bulletType;
			// Always starts empty; Enemy.TakeHit treats an empty list as a plain single-colour
			// shot.
			this.shields = new List<int>();
			this.endpoint = endpoint;
		}

		/// <summary>
		/// Move, what do you think?
		/// </summary>
		/// <param name="x">X Position</param>
		/// <param name="y">Y Position</param>
		public void Move(float x, float y)
		{
			prv_posn = new Vector2(x, y);
		}

		/// <summary>
		/// Take damage. 
		/// </summary>
		/// <param name="col"></param>
		/// <param name="damage"></param>
		/// <returns>Return Code</returns>
		public int TakeHit(Collidable col, int damage)
		{
			// Bullets take no damage; the caller decides removal from the enemy's return code.
			return 0;
		}
	}
}

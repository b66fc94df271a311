using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SquadHero
{
	/// <summary>
	/// Defines an Enemy.
	/// </summary>
	public class Enemy : Collidable
	{
		/// <summary>
		/// Any kill sets health to exactly 0; the director checks health == 0 with shot == true to
		/// trigger power effects.
		/// </summary>
		private const int START_HEALTH = 100;
		/// <summary>
		/// Frames of hit display set on each kill.
		/// </summary>
		private const int HIT_LENGTH = 5;

		public int anim_spot;
		
		private int prv_lane;
		private Vector2 prv_posn;
		private int prv_health;
		private bool prv_shot;
		private List<int> prv_shields;
		private int prv_type;
		private List<Bullet> prv_bullet_collisions;
		private List<Enemy> prv_enemy_collisions;
		private int prv_hit;
		private int prv_width;
		private int prv_height;

	    #region Properties
		public int lane
		{
			get { return this.prv_lane; }
			set { this.prv_lane = value; }
		}
		
		public Vector2 posn
		{
			get { return this.prv_posn; }
			set { this.prv_posn = value; }
		}

		public int health
		{
			get { return this.prv_health; }
			set { this.prv_health = value; }
		}

		public bool shot
		{
			get { return this.prv_shot; }
			set { this.prv_shot = value; }
		}

		public List<int> shields
		{
			get { return this.prv_shields; }
			set { this.prv_shields = value; }
		}
		
		public int type
		{
			get { return this.prv_type; }
			set { this.prv_type = value; }
		}
		
		public List<Bullet> bulletCollisions
		{
			get { return this.prv_bullet_collisions; }
			set { this.prv_bullet_collisions = value; }
		}
		
		public List<Enemy> enemyCollisions
		{
			get { return this.prv_enemy_collisions; }
			set { this.prv_enemy_collisions = value; }
		}
		
		public int hit
		{
			get { return this.prv_hit; }
			set { this.prv_hit = value; }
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
		/// The Enemy constructor
		/// </summary>
		/// <param name="lane"></param>
		/// <param name="posn"></param>
		/// <param name="spriteW"></param>
		/// <param name="spriteH"></param>
		/// <param name="type"></param>
		public Enemy(int lane, Vector2 posn, int spriteW, int spriteH, int type)
		{
			prv_lane = lane;
			prv_posn = posn;
			width = spriteW;
			height = spriteH;
			prv_type = type;

			prv_health = START_HEALTH;
			
			prv_bullet_collisions = new List<Bullet>();
			prv_enemy_collisions = new List<Enemy>();
			prv_shields = new List<int>();
			prv_hit = 0;
			prv_shot = false;
			anim_spot = 0;
		}

		/// <summary>
		/// Moves the enemy to x y coordinates.
		/// </summary>
		/// <param name="x">X position</param>
		/// <param name="y">Y position</param>
		public void Move(float x, float y)
		{
			prv_posn = new Vector2(x,y);
		}


		/// <summary>
		/// Take damage.
		/// </summary>
		/// <param name="col"></param>
		/// <param name="damage"></param>
		/// <returns>Return code</returns>
		public int TakeHit(Collidable col, int damage)
		{
			// Return codes: increase when killed by a matching bullet, reset when a shield is added,
			// same otherwise.
			int retCode = (int)streak_state.same;

			if (col is Enemy)
			{
				Enemy enemy = (Enemy)col;
				// Each pair collides once; the other enemy dies too but does not get shot set, so
				// only this one can trigger power effects.
				if (!enemyCollisions.Contains(enemy))
				{
					health = 0;
					enemy.health = 0;
					hit = HIT_LENGTH;
					shot = true;
					enemy.hit = HIT_LENGTH;
					React();
					enemyCollisions.Add(enemy);
				}
			}
			else if (col is Bullet)
			{
				Bullet bullet = (Bullet)col;
				// A bullet is counted once per enemy however many frames it overlaps.
				if (!bulletCollisions.Contains(bullet))
				{
					//use shield logic
					if (bullet.shields.Count == 0 && shields.Count == 0)
					{
						if (bullet.type == this.type)
						{
							health = 0;
							hit = HIT_LENGTH;
							shot = true;
							retCode = (int)streak_state.increase;
							React();
						}
						else
						{
							shields.Add(bullet.type);
							retCode = (int)streak_state.reset;
						}
					}
					else if (ShieldDecider(bullet))
					{
						retCode = (int)streak_state.reset;	
					}
				
					bulletCollisions.Add(bullet);
				}
				
			}
			return retCode;
		}
		
		#region Shield_Crowd
		/// <summary>
		/// Decides the shield change when a single bullet hits a shielded enemy.
		/// A bullet matching a shield removes it, otherwise a new shield is added
		/// unless the bullet matches the enemy's own type.
		/// </summary>
		/// <param name="bullet"></param>
		/// <returns>True if a shield was added</returns>
		private bool ShieldDecider(Bullet bullet)
		{
			//------ single bullet on single enemy
			if (bullet.shields.Count == 0 && this.shields.Count != 0)
			{
				if (shields.Contains(bullet.type))
				{
					// Removes one matching shield; a matching-type bullet on a shielded enemy
					// neither kills nor shields it.
					shields.Remove(bullet.type);
					return false;
				}
				else
				{
					if (bullet.type != this.type)
					{
						shields.Add(bullet.type);
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			return false;
			
		}

		/// <summary>
		/// This is where you have multiple bullets hit the enemy.
		/// </summary>
		/// <param name="bullet"></param>
		/// <returns>Always false</returns>
		private bool MultiShieldDecider(Bullet bullet)
		{
			if (this.shields.Contains(bullet.type))
				{
					//remove old shields
					this.shields.Remove(bullet.type);
				}
				else
				{
					//add new shields
					if (this.type != bullet.type)
					{
						this.shields.Add(bullet.type);
					}
				}
				int index = 0;
				// index only advances when nothing is removed, so removals shift later items into
				// the same slot; the loop bound, though, reads the shrinking Count each pass.
				for (int x = 0; x < bullet.shields.Count; x++)
				{
					int type = bullet.shields[index];
					if (this.shields.Contains(type))
					{
						bullet.shields.Remove(type);
						this.shields.Remove(type);
					}
					else
					{
						if (this.type != type)
						{
							this.shields.Add(type);
							index++;
						}
						else
						{
							index++;
						}
					}
				}
			return false;
		}
		#endregion

		/// <summary>
		/// Reacts to a hit according to the enemy type.
		/// </summary>
		private void React()
		{
			// Every case is empty, so a reaction currently has no effect.
			switch (prv_type)
			{
					case Utils.Green:
						break;
					case Utils.Red:
						break;
					case Utils.Yellow:
						break;
					case Utils.Blue:
						break;
					case Utils.Orange:
						break;
			}
		}
	}
}

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SquadHero
{
	/// <summary>
	/// Sends messages reports on the status of the games' enemy generation
	/// It connects to the MessageManager
	/// </summary>
	public class EnemyDirector
	{
		private MessageManager msg_manager;

		//the positions it can pop in
		private int screenW;

		//the sprite to get width and height from
		private Texture2D[] enemy2D;

		//randomize your enemies and their lanes
		private Random randomizer;

		private int laneCount;
	
		public EnemyDirector(MessageManager msg_manager, int sW, Texture2D[] e2D, Random rd, int lanecount)
		{
			this.msg_manager = msg_manager;
			this.screenW = sW;
			this.enemy2D = e2D;
			this.randomizer = rd;
			laneCount = lanecount;
		}

		/// <summary>
		/// This is the method that puts power-ups into effect. 
		/// </summary>
		/// <param name="score"></param>
		/// <param name="powerlevel"></param>
		/// <param name="current_enemies"></param>
		/// <returns></returns>
		public List<Enemy> KillEnemies(double score, double powerlevel, List<Enemy> current_enemies)
		{
			// Tiers by power level: below 10 no radius, so only widgets update; 10-19 same-colour
			// blast radius 150; 20-29 any-colour blast; 30 and up adds column strikes, 50 and up
			// row strikes.
			if (powerlevel < 10)
			{
				return GeneralPower(current_enemies, -1, true, false, false, false, false);
			}
			else if (powerlevel >= 10 && powerlevel < 20)
			{
				return GeneralPower(current_enemies, 150, true, false, false, false, false);
			}
			else if (powerlevel >= 20 && powerlevel < 30)
			{
				return GeneralPower(current_enemies, 150, false, false, false, false, false);
			}
			else if (powerlevel >= 30 && powerlevel < 40)
			{
				return GeneralPower(current_enemies, 150, false, true, true, false, false);
			}
			else if (powerlevel >= 40 && powerlevel < 50)
			{
				return GeneralPower(current_enemies, 150, false, true, false, false, false);
			}
			else if (powerlevel >= 50 && powerlevel < 60)
			{
				return GeneralPower(current_enemies, 150, false, true, false, true, true);
			}
			else if (powerlevel >= 60)
			{
				return GeneralPower(current_enemies, 150, false, true, false, true, false);
			}
			
			// Reached only for NaN, which fails every comparison.
			return current_enemies;
		}

		/// <summary>
		/// Kills same-type enemies anywhere plus all enemies in the shot enemy's column (within 35
		/// px in x) and lane.
		/// </summary>
		private List<Enemy> FinalPower(List<Enemy> enemies)
		{
			foreach (Enemy targeted in enemies)
			{
				if (targeted.health == 0 && targeted.shot == true)
				{
					foreach (Enemy cur in enemies)
					{
						int columnRadius = 35;
						//Determining coordinates to kill
						bool columnSame = (targeted.posn.X <= cur.posn.X + columnRadius && targeted.posn.X >= cur.posn.X - columnRadius);
						bool rowSame = (targeted.lane == cur.lane);

						if (cur.health > 0 && cur.type == targeted.type && !targeted.Equals(cur))
						{
							cur.health = 0;
						}
						
						//killing all enemies in the same column, including the original enemy
						if (cur.health > 0)
						{
							if (columnSame == true)
							{
								cur.health = 0;
							}
						}
						
						//Killing all of the enemies in the same row
						if (cur.health > 0) {
							if (rowSame == true)
							{
								cur.health = 0;
							}
						}
					}
				}
			}
			
			return enemies; //Returning enemies
		}

		private List<Enemy> GeneralPower(List<Enemy> enemies, int radius_range, bool radius_color, bool column, bool column_color, bool row, bool row_color)
		{
			//Widget logic
			msg_manager.UpdateWidgetStates(new bool[] { (radius_range > 0) && radius_color, (radius_range > 0) && !radius_color,
											column_color && column,	(column && !column_color), row_color && row, row && !row_color });

			foreach (Enemy targeted in enemies)
			{
				if (targeted.health == 0 && targeted.shot == true)
				{
					
					if (radius_range > 0 && radius_color == true) {
						msg_manager.CreateRadialExplosion(targeted.posn, targeted.type);
					} else if (radius_range > 0 && !radius_color) {
						// Type -1 marks an uncoloured effect, which typeToColor renders white.
						msg_manager.CreateRadialExplosion(targeted.posn, -1);
					}
					
					if (column_color && column == true) {
						msg_manager.LightningColumn(targeted.posn.X, targeted.type);
					} else if ((!column_color) && column) {
						msg_manager.LightningColumn(targeted.posn.X, -1);
					}
					
					if (row_color && row == true) {
						msg_manager.LightningRow(targeted.lane, targeted.type);
					}
					else if (row) {
						msg_manager.LightningRow(targeted.lane, -1);
					}
					
					
					// Kills made here are not shot, so they never chain further effects; the
					// targeted enemy itself is included but already at 0.
					foreach (Enemy cur in enemies)
					{
						//Determining coordinates to kill
						bool columnSame = (targeted.posn.X <= cur.posn.X + 35 && targeted.posn.X >= cur.posn.X - 35);
						bool rowSame = (targeted.lane == cur.lane);
						float distance = Vector2.Distance(targeted.posn, cur.posn);
					
						// kill enemies of the same type on the screen!
						if (radius_color && (targeted.type == cur.type)) {
							// Strict less-than: an enemy exactly 150 px away survives.
							if (cur.health > 0 && distance < radius_range) {
								cur.health = 0;
							}
						// bomb, kills all enemies radially!
						}else if (!radius_color){
							if (cur.health > 0 && distance < radius_range) {
									cur.health = 0;
							}
						}


						//killing all (or same type of) enemies in the same column, including the original enemy
						if (column_color && (targeted.type == cur.type)) {
							if (cur.health > 0) {
								if (column == true) {
									if (columnSame) {
										cur.health = 0;
									}
								}
							}
						// kills all enemies in the same column
						}else if (!column_color) {
							if (cur.health > 0) {
								if (column == true) {
									if (columnSame) {
										cur.health = 0;
									}
								}
							}
						}


						//Killing all of the (or same type of) enemies in the same row
						if (row_color && (targeted.type == cur.type)) {
							if (cur.health > 0) {
								if (row == true) {
									if (rowSame == true) {
										cur.health = 0;
									}
								}
							}
						}else if (!row_color) {
							if (cur.health > 0) {
								if (row == true) {
									if (rowSame == true) {
										cur.health = 0;
									}
								}
							}
						}
					}
				}
			}
			
			return enemies; //Returning enemies
		}

		public List<Enemy> SpawnEnemies(List<Enemy> currEnemies, int enemiesPerSpawn)
		{
			//Defines how much each spawn spot moves back by to ensure they're offscreen
			int screenBound = screenW/4;
			float baseWidth = screenBound / 4;
			float modWidth = (baseWidth / 2) -  enemy2D[0].Width / 2;
			
			//The spawn spots are correct coordinates on the x-axis relative to the monitor's width.
			//There are 4 spots to arrange along the x-axis
			float[] enemySpawnSpots = new float[4];
			int anchor;
			// Twenty passes write each of the 4 spots five times with the same value; spots are
			// baseWidth times 1 to 4 minus modWidth.
			for (int i = 0; i < 20; i++) {
				anchor = i % 4;
				enemySpawnSpots[anchor] = (baseWidth * (anchor + 1)) - modWidth;
			}

			//Generate number of enemies
			int numEnemies = 1;
			if (enemiesPerSpawn > 1) {
				numEnemies = enemiesPerSpawn - 1;	
			}

			// Upper bound is exclusive, so 2-6 per spawn gives enemiesPerSpawn-1 to
			// enemiesPerSpawn; input 1 or less gives exactly 1 or 1-2.
			int loopNum = randomizer.Next(numEnemies, enemiesPerSpawn + 1);

			int counter = 0;
			
			while (loopNum > 0) {
				//this is the spawn spot!
				int spawnCol = (int)enemySpawnSpots[randomizer.Next(0, enemySpawnSpots.Length)];
				// Spawns beyond the right edge so enemies enter from off-screen.
				int widthCoord = screenW + spawnCol;
			
				int spawnLane = randomizer.Next(0, laneCount);
				int yCoord = Logic.LaneToPosn(spawnLane);

				// Type is drawn from the lane count, so types only reach 0-4 when there are 5
				// lanes.
				int type = randomizer.Next(0, laneCount);
				bool spawn = true;
				
				Console.Out.WriteLine("Lane@Col: " + spawnLane + "@" + spawnCol);

				Console.Out.WriteLine("***********************************************************" + currEnemies.Count);
				foreach (Enemy en in currEnemies)
				{
					// Rejects a spot overlapping an enemy in the same lane within one enemy width
					// on either side.
					if (spawnLane == en.lane && widthCoord <= en.posn.X + en.width && widthCoord >= en.posn.X - en.width)
					{
						spawn = false;
					}
				}
				
				if (spawn) {
					var pos = new Vector2(widthCoord, yCoord);

					Console.Out.WriteLine("Spawned an enemy in lane " + spawnLane + " with x " + widthCoord);

					currEnemies.Add(new Enemy(spawnLane, pos, enemy2D[0].Width, enemy2D[0].Height, type));
					loopNum--;
					counter = 0;
				}else if (counter > 2) {
					loopNum--;
					counter = 0;
				}else {
					counter++;
					Console.WriteLine("Retry spawn");
				}
			}
			return currEnemies;
		}


		public float CalcEnemySpeed(double multi)
		{
			// Fewer than 5 lanes start slower; e.g. 4 lanes with multi 2 gives 0.8 + 0.3 = 1.1.
			float spd = (laneCount < 5) ? .8f : 1f;
			return spd + ((float)multi + 1) * (.1f);
		}

		public double CalcSpawnInterval(double basespawn, int killed)
		{
			// Each kill shortens the interval by 2 per lane, e.g. 4 lanes and 10 kills cut 80.
			double retValue = basespawn - (laneCount * 2 * killed);
			// Anything at or below 300 is floored to 250, so results between 250 and 300 never
			// occur.
			if (retValue <= 300)
			{
				return 250;
			}
			else
			{
				return retValue;
			}
		}
		
		public double CalcBaseSpawnInterval(double basespawn, int killed)
		{
			// Both first branches add 100, so the result is basespawn + 100 for up to 50 kills and
			// unchanged beyond.
			if (killed <= 20)
			{
				return basespawn += 100;
			}
			else if (killed <= 50)
			{
				return basespawn += 100;
			}
			else
			{
				return basespawn;
			}
		}

		public int CalcEnemiesPerSpawn(int killed)
		{
			// Rises with kills: 2 up to 2 kills, then 3, 4, 5, and 6 after 70.
			if (killed <= 2)
			{
				return 2;
			}
			else if (killed <= 20)
			{
				return 3;
			}
			else if (killed <= 50)
			{
				return 4;
			}
			else if (killed <= 70)
			{
				return 5;
			}
			else
			{
				return 6;
			}
		}
	}
}

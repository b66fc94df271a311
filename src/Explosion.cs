/*
 * Tracks one animated explosion: its drifting position, current frame, tint, and whether it has
 * played past its last frame and can be discarded.
 */
using Microsoft.Xna.Framework;

namespace SquadHero
{
	public class Explosion
	{
		private Vector2 posn;

		private int imageNum;

		private bool destroy;

		public Color color;

		private bool radial;

		private int type;
		
		public Explosion(Vector2 p, int imgN, bool r, int t = 0)
		{
			posn = p;
			imageNum  = imgN;
			destroy = false;

			//to handle the "radial bomb"
			radial = r;

			type = t;
			
			// Only radial explosions take their type's colour, and a type that Utils.typeToColor
			// does not match still gives white.
			if (radial)
			{
				color = Utils.typeToColor(type);
			}
			else
			{
				color = Color.White;
			}
		}

		public bool isRadial()
		{
			return radial;
		}

		public int getType()
		{
			return type;
		}

		public int getImageNum()
		{
			return imageNum;
		}
		
		public Vector2 getPosn()
		{
			return posn;
		}
		
		public bool getDestroy()
		{
			return destroy;
		}

		/// <summary>
		/// Frames run up to 88 inclusive, so starting at 0, the 89th call sets destroy instead of
		/// advancing.
		/// </summary>
		public void incrementImage()
		{
			//88 is the number of images
			if (imageNum < 88)
			{
				imageNum++;
			}
			else
			{
				destroy = true;
			}
		}

		public void move(Vector2 movement)
		{
			posn += movement;
		}
	}
}

/*
 * Holds one lightning effect's position and type, tinted once at construction with the colour
 * Utils.typeToColor gives that type; move shifts it by an offset.
 */
using Microsoft.Xna.Framework;

namespace SquadHero
{
	public class Lightning
	{
		private Vector2 posn;

		private bool destroy;

		private int type;

		public Color color;
		
		public Lightning(Vector2 p, int t)
		{
			posn = p;
			destroy = false;
			type = t;
			color = Utils.typeToColor(type);

		}

		public int getType()
		{
			return type;
		}
		
		public Vector2 getPosn()
		{
			return posn;
		}
		
		public bool getDestroy()
		{
			return destroy;
		}

		public void move(Vector2 movement)
		{
			posn += movement;
		}
	}
}

using Microsoft.Xna.Framework;

namespace SquadHero
{
	public static class Utils
	{
		//Colour types and button codes sent by InputManager, taken from the controller enum
		public const int Green = (int)controller.green;
		public const int Red = (int)controller.red;
		public const int Yellow = (int)controller.yellow;
		public const int Blue = (int)controller.blue;
		public const int Orange = (int)controller.orange;
		public const int Up = (int)controller.strumup;
		public const int Down = (int)controller.strumdown;
		public const int Start = (int)controller.start;
		public const int Back = (int)controller.back;

		//Indexes of the six power-up widgets, in the order of HUDRenderer's widgetTextures
		public enum WidgetEnum { RadiusColor, Radius, ColumnColor, Column, RowColor, Row, LENGTH }

		//Maps type value from color to integers
		//0 : Green
		//1 : Red
		//2 : Yellow
		//3 : Blue
		//4 : Orange
		public static Color typeToColor(int type)
		{
			// Types outside 0-4 fall back to white.
			Color returnValue = Color.White;
			if (type == Green)
			{
				returnValue = new Color(51, 153, 102);
			}
			else if (type == Red)
			{
				returnValue = new Color(240, 73, 65);
			}
			else if (type == Yellow)
			{
				returnValue = new Color(241, 239, 145);
			}
			else if (type == Blue)
			{
				returnValue = new Color(0, 120, 180);
			}
			else if (type == Orange)
			{
				returnValue = new Color(255, 153, 102);
			}
			return returnValue;
		}
	}
}

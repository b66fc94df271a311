/*
 * Polls player one's gamepad, then the keyboard, once per game update, turning held buttons into
 * the shared colour and navigation codes from Utils and passing each list to the MessageManager
 * taken from the game. A connected pad means two AcceptMessage calls per update, one for each
 * device; with no pad, only the keyboard call happens.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace SquadHero
{
	public class InputManager : GameComponent
	{
		ApplicationLayer main;
		MessageManager msg_manager;

        GamePadState padState;

		public InputManager(ApplicationLayer game)
			: base(game)
		{
			main = game;

			// The manager is read from the game once, so ApplicationLayer must already hold it
			// when this component is built.
			msg_manager = main.msg_manager;
		}

		public override void Initialize()
		{
			base.Initialize();
		}

		public void CheckGamePad(GameTime gameTime)
		{
			padState = GamePad.GetState(PlayerIndex.One);

			// A disconnected pad sends nothing at all, not even an empty list.
			if (padState.IsConnected)
			{
				// Codes are shared with the keyboard mapping; whammy and pitch are never produced
				// here.
				List<int> button_history = new List<int>();
				Stack<float> special_button_history = new Stack<float>();

				if (padState.Buttons.A == ButtonState.Pressed)
				{
					button_history.Add(Utils.Green);
				}

				if (padState.Buttons.B == ButtonState.Pressed)
				{
					button_history.Add(Utils.Red);
				}

				if (padState.Buttons.Y == ButtonState.Pressed)
				{
					button_history.Add(Utils.Yellow);
				}

				if (padState.Buttons.X == ButtonState.Pressed)
				{
					button_history.Add(Utils.Blue);
				}

				if (padState.Buttons.LeftShoulder == ButtonState.Pressed)
				{
					// The fifth colour comes from the left shoulder rather than a face button.
					button_history.Add(Utils.Orange);
				}

				if (padState.DPad.Up == ButtonState.Pressed)
				{
					button_history.Add(Utils.Up);
				}

				if (padState.DPad.Down == ButtonState.Pressed)
				{
					button_history.Add(Utils.Down);
				}

				if (padState.Buttons.Start == ButtonState.Pressed)
				{
					button_history.Add(Utils.Start);
				}

				if (padState.Buttons.Back == ButtonState.Pressed)
				{
					button_history.Add(Utils.Back);
				}

				msg_manager.AcceptMessage(button_history, special_button_history);
			}
		}

		public void CheckKeyState(GameTime gameTime)
		{
			   KeyboardState keyState = Keyboard.GetState();
			   Keys[] pressedKeys = keyState.GetPressedKeys();
			   List<int> button_history = new List<int>();
			   Stack<float> special_button_history = new Stack<float>();
			   // Each key matches at most one mapping, so holding several keys at once gives
			   // several codes, in the order GetPressedKeys returns them.
			   foreach (Keys key in pressedKeys)
			   {
					if (key == Keys.A) 
					{
						button_history.Add(Utils.Green);
					}

					if (key == Keys.S)
					{
						button_history.Add(Utils.Red);
					}

					if (key == Keys.D)
					{
						button_history.Add(Utils.Yellow);
					}

					if (key == Keys.F)
					{
						button_history.Add(Utils.Blue);
					}

					if (key == Keys.G)
					{
						button_history.Add(Utils.Orange);
					}

					if (key == Keys.Up)
					{
						button_history.Add(Utils.Up);
					}

					if (key == Keys.Down)
					{
						button_history.Add(Utils.Down);
					}

					if (key == Keys.Enter)
					{
						button_history.Add(Utils.Start);
					}

					if (key == Keys.Escape)
					{
						button_history.Add(Utils.Back);
					}
			   }

			   // This runs even when no mapped key is down, so the manager receives an empty list
			   // on such updates.
			   msg_manager.AcceptMessage(button_history, special_button_history);
		}

		
		public override void Update(GameTime gameTime)
		{
			// The pad is read first, so its codes reach the manager before the keyboard's in the
			// same update.
			CheckGamePad(gameTime);
			CheckKeyState(gameTime);

			base.Update(gameTime);
		}

		//--- Checks gampad capabilities
		protected bool IsGamePadGuitarController(PlayerIndex index)
		{
			GamePadCapabilities caps = GamePad.GetCapabilities(index);

			// Both guitar pad types the framework reports count as a guitar controller.
			return (caps.GamePadType == GamePadType.Guitar || caps.GamePadType == GamePadType.AlternateGuitar);
		} 
	}
}

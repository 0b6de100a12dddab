/*
 * Holds one game-mode value, shared statically across the game and starting as standard.
 */
using UnityEngine;

namespace DinoRunner
{
	public class Model : MonoBehaviour
	{
		public enum GameStates
		{
			State_Standard, State_VS, State_Chase, State_Escape, State_Inactive, State_Endless, State_Multiplayer
		}
	
		public static GameStates GAME_STATE = GameStates.State_Standard;
	}
}

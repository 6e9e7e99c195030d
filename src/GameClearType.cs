/*
 * Bit flags for clear conditions, combinable with OR (CRACK|SCORE is 3); All sets bits 0 to 30.
 */
using System;

[Flags]
public enum GameClearType
{
			NONE				= 0,
			CRACK 				= (1 << 0),
			SCORE 				= (1 << 1),
			KEY 				= (1 << 2),
			ANIMAL_BLOCK 		= (1 << 3),
			LAVA 				= (1 << 4),
			RAIL 				= (1 << 5),
			
			/// <summary>
			/// チェリーボーナスモードの条件.
			/// </summary>
			CHERRY_BONUS_MODE	= (1 << 6),
			RACE				= (1 << 7),
			BATTLE_MODE			= (1 << 8),
			
			VEGETABLE_BONUS_MODE = (1 << 9),
			
			All				= int.MaxValue,
}

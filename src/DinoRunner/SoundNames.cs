namespace DinoRunner
{
	/// <summary>
	/// Names of the game's sounds: the key of a Sound in the GameManagerScript tables.
	/// </summary>
	public enum SoundNames
	{
		BtnClickSound,
		BtnClickDisable,
		Fanfar,
		Poof,
		PoofSparle,
		StoneTableStrike,
		DinoJump,
		DinoLand,
		DinoStep,
		DinoSwampStep_1,
		DinoSwampStep_2,
		DinoRoar,
		DinoS1Roar_1,
		JawSnap,
		ClawSound_1,
		Blood1,
		Blood2,
		Blood3,
		Blood4,
		RollingStone,
		StoneImpact,
		PteroStart,
		Ptero_1,
		indestructibleLoop,
		toughSkin,
		VSEnter_1,
		VSSignEnter,
		VSSliderTimingTouch,
		VSwin,
		VSLoss,
		vsDinoDead,
		menuMusic_1,
		runnerSceneMusic_1,
		CaveMusic_1,
		VSMusic_1
	}
}

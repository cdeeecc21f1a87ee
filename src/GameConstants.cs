using UnityEngine;

/// <summary>
/// The game's shared state. Modes are 1 temple, 2 run, 3 prison and 4 dungeon; levels start at 1.
/// </summary>
public static class GameConstants {
	// -1 playing, 2 paused, 0 failed, 1 succeeded.
	public static int GameStatus = -1;
	public static int currentGameMode, unlockGameMode;
	public static int currentLevel, unlockLevel;
	public static bool isLevelSelection;

	// The child of the objective text that shows each level's treasure. Children 1, 5, 6 and 7
	// belong to the other dialogs.
	public static int[] Treasures_In_Levels = { 0, 2, 3, 4 };

	// Read by mode - 1.
	public static string[] MissionFailedTxts = {
		"The treasure is still hidden.",
		"Your horse got away.",
		"The guards caught you.",
		"The dungeon was too much for you."
	};
	public static string[] MissionSuccessedTxts = {
		"You recovered the treasure!",
		"You escaped on your horse!",
		"You escaped from the jail!",
		"You survived the dungeon!"
	};

	// The progress that the result screen saved is read back at start.
	static GameConstants () {
		currentGameMode = unlockGameMode = PlayerPrefs.GetInt ("currentGameMode", 1);
		currentLevel = unlockLevel = PlayerPrefs.GetInt ("unlockLevel", 1);
	}
}

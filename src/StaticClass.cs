/*
 * Holds game-wide settings and flags as static fields, so every script reads the same values
 * without needing an instance, and the values survive scene loads.
 */
using UnityEngine;

public class StaticClass : MonoBehaviour 
{
	public static bool is2Player;
	public static bool useJoystick1;
	public static bool useJoystick2;
	public static bool is2JoystickConnect;
	public static float volume_sound_effect_current;
	public static float volume_sound_music_current;
	public static float grass_current;
	public static float light_current;
	/// <summary>
	/// FinalBoss.SpawnEvent sets this to 3; while it stays above 0, the boss targets objects tagged
	/// Item.
	/// </summary>
	public static int itemHealthBoss;
	public static int currentEnemy;
	public static string currentSceneName = "SceneGame1";
	public static int currentBuilding;

	public static bool enemyTurn;
	public static int telePos;
	public static int supplyState;
	public static int maxCurrentEnemy = 10;
	public static string currentCharacter;
	public static string checkPoint = "dlcScene1";
	public static bool game_over;
	public static bool isAlreadyDie;
	public static int currentLevel;
	public static bool isChangeMusic;
	public static bool isChangeVolumeMusic;
	public static bool is_camPos;
	public static bool dlc;
	
}

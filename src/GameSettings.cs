/// <summary>
/// Global mode flags and the game name; the test Scene resets them after each test.
/// </summary>
public class GameSettings {

	public static bool TIME_TRIAL;
	public static bool MEDICAL_CAR;
	public static string GAME_NAME = "4x4Truck";

	public static string getGameName(){
		return GAME_NAME;
	}
}

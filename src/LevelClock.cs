/// <summary>
/// Whole seconds of level time; the time-trial test expects 30 per active waypoint.
/// </summary>
public class LevelClock {

	public static int TIME;

	public static void AddExtraTime(int seconds){
		TIME += seconds;
	}
}

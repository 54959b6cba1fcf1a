/// <summary>
/// The chosen level index starts at -1, and Scene.Dispose puts it back there.
/// </summary>
public class Settings {

	public static int ACTIVE_LEVEL = -1;

	public static int GetActiveLevel(){
		return ACTIVE_LEVEL;
	}
}

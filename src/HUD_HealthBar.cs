/// <summary>
/// Static flag that Active sets; Scene.Dispose resets it after each test.
/// </summary>
public class HUD_HealthBar {

	public static bool VISIBLE;

	public static void Active(){
		VISIBLE = true;
	}
}

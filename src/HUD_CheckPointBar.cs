/// <summary>
/// Static visibility flag and fill value of the checkpoint bar, read directly by the tests.
/// </summary>
public class HUD_CheckPointBar {

	public static bool VISIBLE;
	public static float VALUE;

	public static void Show(){
		VISIBLE = true;
	}

	public static void Hide(){
		VISIBLE = false;
	}

	public static void SetValue(float value){
		VALUE = value;
	}
}

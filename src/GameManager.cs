/// <summary>
/// Game-wide settings. SelectedCarTag is the tag of the car being driven and the PlayerPrefs key
/// that holds that car's progress; nothing chooses another car, so it is the GamePlay car's tag.
/// </summary>
public class GameManager
{
	public static string SelectedCarTag = "Aventador";
	public static int Total_Games_Levels = 20;
}

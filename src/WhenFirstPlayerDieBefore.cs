/// <summary>
/// Pauses the fight and shows this window as the player-death tutorial.
/// </summary>
public class WhenFirstPlayerDieBefore : TutorialWindow
{
	public void Show()
	{
		Show(TutorialName.WhenFirstPlayerDieBefore);
	}
}

/// <summary>
/// Pauses the fight and shows this window as the first-boss tutorial.
/// </summary>
public class WhenFirstBossFound : TutorialWindow
{
	public void Show()
	{
		Show(TutorialName.WhenFirstBossFound);
	}
}

/// <summary>
/// Pauses the fight and shows this window as the level-2 upgrade tutorial.
/// </summary>
public class WhenPlayerUpgrade2Level : TutorialWindow
{
	public void Show()
	{
		Show(TutorialName.WhenPlayerUpgrade2Level);
	}
}

/// <summary>
/// Pauses the fight and shows this window as the energy-bar tutorial.
/// </summary>
public class WhenFirstUseEnergyBar : TutorialWindow
{
	public void Show()
	{
		Show(TutorialName.WhenFirstUseEnergyBar);
	}
}

/// <summary>
/// Pauses the fight and shows this window under one of two boss-shield tutorials.
/// </summary>
public class WhenFirstBossShield : TutorialWindow
{
	public void Show()
	{
		Show(TutorialName.WhenFirstBossShield);
	}

	public void Gate3BossShow()
	{
		Show(TutorialName.WhenGate3BossShield);
	}
}

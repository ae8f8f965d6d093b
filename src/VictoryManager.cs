using UnityEngine;

/// <summary>
/// The victory screen: it records the win and its button goes back to the level list.
/// </summary>
public class VictoryManager : MonoBehaviour
{
	void Start()
	{
		int scene = PlayerPrefs.GetInt("Scene");
		int gate = PlayerPrefs.GetInt("Gate");
		GameGlobal.isVictory = true;
		GameGlobal.currentGate = (scene - 1) * 10 + gate;
		ShopData.Instance.OpenNextGate(scene, gate);
		ShopData.Instance.AddKills(SceneManager.EnemyKillCount);
		SceneManager.EnemyKillCount = 0;
		AnalyticsEventHandler.Instance.EndLevel();
		if(scene == 1 && gate == 1)
		{
			ControlManager.Instance().SetEndTutorial(TutorialName.WhenFirstGoFight);
		}
	}

	void ClickContinue()
	{
		GameGlobal.ReturnGate();
	}
}

using UnityEngine;

/// <summary>
/// A tutorial window of the fight: shown, it pauses the fight; its close button hides it, resumes
/// and ends its tutorial.
/// </summary>
public class TutorialWindow : MonoBehaviour
{
	private string shown;

	protected void Show(string tutorial)
	{
		shown = tutorial;
		ControlManager.Instance().PauseGame();
		gameObject.SetActive(true);
	}

	void Close()
	{
		gameObject.SetActive(false);
		ControlManager.Instance().ResumeGame();
		ControlManager.Instance().SetEndTutorial(shown);
	}
}

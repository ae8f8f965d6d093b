using UnityEngine;

/// <summary>
/// The Back key opens the exit dialog and pauses the game; Back again while it shows does nothing.
/// </summary>
public class ApplicationManager : MonoBehaviour
{
	public static ApplicationManager Instance;
	public bool isTooltipShow = false;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !isTooltipShow)
		{
			Instantiate(Resources.Load("Others/ExitDialog"), new Vector3(0, 0, -100), Quaternion.identity);
			Time.timeScale = 0;
			isTooltipShow = true;
		}
	}
}

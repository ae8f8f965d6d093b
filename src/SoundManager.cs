using UnityEngine;

/// <summary>
/// Plays the background music across scenes.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;
	public AudioSource BGM;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public bool EnableBGM
	{
		get { return BGM.isPlaying; }
		set
		{
			if(value)
			{
				BGM.Play();
			}
			else
			{
				BGM.Stop();
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// Plays the fight scene's background music.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;
	public AudioSource BGM;

	void Awake()
	{
		Instance = this;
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

using UnityEngine;

/// <summary>
/// A map row of the level list: its name, go button, one picture button per map, lock and new marks.
/// </summary>
public class ChallegeData : MonoBehaviour
{
	public SpriteText CName;
	public TextHandler textHandler;
	public UIButton BtnGo;
	public UIButton[] Img;
	public GameObject ImgLock;
	public GameObject ImgNew;
}

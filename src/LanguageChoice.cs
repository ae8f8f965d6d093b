using UnityEngine;

/// <summary>
/// The language list: each language button's Data is its code ("zh", "en") and its method is
/// Choose.
/// </summary>
public class LanguageChoice : MonoBehaviour
{
	void Choose()
	{
		string code = (string)UIManager.instance.FocusGameObject.GetComponent<UIButton>().Data;
		Language.SetLanguage(code);
		AnalyticsEventHandler.Instance.Language(code);
		gameObject.SetActive(false);
	}
}

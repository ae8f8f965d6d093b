using UnityEngine;

/// <summary>
/// A skill button's cooldown: the button stays disabled for the time given, then comes back.
/// </summary>
public class SkillCD : MonoBehaviour
{
	public float remaining;

	public void SetSkillCDTime(float t)
	{
		remaining = t;
		Enable(false);
	}

	public void ResetSkillCd()
	{
		remaining = 0f;
		Enable(true);
	}

	private void Enable(bool on)
	{
		UIButton button = GetComponent<UIButton>();
		button.controlIsEnabled = on;
		button.SetControlState(on ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
	}

	void Update()
	{
		if(remaining > 0f)
		{
			remaining -= Time.deltaTime;
			if(remaining <= 0f)
			{
				ResetSkillCd();
			}
		}
	}
}

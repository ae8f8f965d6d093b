using UnityEngine;
using System.Linq;

/// <summary>
/// The skill tab's upgrade tip: a skill button (its Data the skill's id, its method ShowUpgrade)
/// opens it with the price of the next level; UpgradeSkill pays and saves that level.
/// </summary>
public class ControllerSkill : MonoBehaviour
{
	public GameObject TipUpgrade;
	public SpriteText LblSkillName;
	public SpriteText LblLevel;
	public SpriteText LblPrice;
	private int skillId;

	private int Price
	{
		get { return ShopData.Instance.Catalog.Skills.First(s => s.ID == skillId).UpgradePrice * ShopData.Instance.GetSkillLevel(skillId); }
	}

	void ShowUpgrade()
	{
		skillId = (int)UIManager.instance.FocusGameObject.GetComponent<UIButton>().Data;
		SkillData s = ShopData.Instance.Catalog.Skills.First(x => x.ID == skillId);
		LblSkillName.Text = Language.Get(s.Name);
		LblLevel.Text = ShopData.Instance.GetSkillLevel(skillId).ToString();
		LblPrice.Text = Price.ToString();
		TipUpgrade.SetActive(true);
	}

	public void UpgradeSkill()
	{
		if(ShopInit.Instance.ConsumeCoin(Price))
		{
			ShopData.Instance.SetSkillLevel(skillId, ShopData.Instance.GetSkillLevel(skillId) + 1);
		}
		TipUpgrade.SetActive(false);
	}

	public void TipUpgradeNo()
	{
		TipUpgrade.SetActive(false);
	}
}

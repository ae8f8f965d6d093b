/*
 * Routes touch-button input from the battle HUD to the player logic and runs the first-play
 * tutorial prompts. Skill handlers act on a PRESS: they change the player's state, copy a cooldown
 * length into the player and into the matching SkillCD button, and disable the pressed button.
 * Each cooldown length is read once from the player's skill data and cached in a field. Tutorial
 * checks use a name-to-flag dictionary from ShopData, where 1 means the prompt is still due. The
 * Show* helpers switch which skill buttons under skill2's parent are visible for each tutorial
 * stage, and Instance lazily finds the component, which OnDestroy clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControlManager : MonoBehaviour
{
	public GameObject skill1;
	public GameObject skill2;
	public GameObject skill3;
	public GameObject gunSkill;
	
	//技能主界面上的按钮脚本
	public SkillCD skillCd1;
	public SkillCD skillCd2;
	public SkillCD skillCd3;
	
	public GunCD gunCd;
	
	//重击
	public bool isInCharge;
	
	private PlayerLogicManager playerController;
	
	/// <summary>
	/// Cooldown lengths are cached on first use. A value of 0 means not yet read, so a skill whose
	/// CD is 0 is read again on every press.
	/// </summary>
	private float Skill1CD;
	private float Skill2CD;
	private float Skill3CD;
	
	//教学
	public Dictionary<string,int> tutorial = null;
	
	//界面按钮
	public UIButton gameseting;
	
	//教学界面
	public WhenPlayerUpgrade2Level WhenPUpgrade2Window;
	public WhenFirstBossFound WhenBossFound;
	public WhenFirstBossShield WhenBossShield;
	public WhenFirstPlayerDieBefore WhenFirstUsingHP;
	public WhenFirstUseEnergyBar WhenFirstUsingSP;
	
	static ControlManager _instance = null;	
	/// <summary>
	/// Lazily finds the component on the object tagged Control and loads the tutorial flags the
	/// first time it is called.
	/// </summary>
	public static ControlManager Instance ()
	{
		if (_instance == null)
		{
			// FindWithTag returns null when no object has the tag, and GetComponent would then
			// throw, so the object must be in the scene before the first call.
			_instance = GameObject.FindWithTag("Control").GetComponent<ControlManager>();
			_instance.tutorial = ShopData.Instance.GetTutorialList();
		}
		
		return _instance;
	}

    /// <summary>
    /// Clearing the static reference makes the next Instance call search the newly loaded scene
    /// instead of returning this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        playerController = null;
        if (_instance != null)
        {
            _instance = null;
        }
    }
	
	/// <summary>
	/// Reloads the tutorial flags even if Instance already loaded them, so the dictionary matches
	/// ShopData when the scene starts.
	/// </summary>
	void Start()
	{
		isInCharge = false;
		playerController = PlayerLogicManager.Instance();
		tutorial = ShopData.Instance.GetTutorialList();
	}
	
	/// <summary>
	/// Returns true only when the stored flag is exactly 1; any other value counts as done. A name
	/// missing from the dictionary throws KeyNotFoundException, so every name passed in must be a
	/// key that ShopData returns.
	/// </summary>
	public bool IsShouldTutorial(string n)
	{
		bool b = false;
		if(tutorial[n] == 1)
		{
			b =true;
		}
		return b;
	}
	
	/// <summary>
	/// Marks the prompt done in the local dictionary, so later IsShouldTutorial calls return false,
	/// and passes the name to ShopData.IsFirstOpen, ignoring its return value.
	/// </summary>
	public void SetEndTutorial(string n)
	{
		tutorial[n] = 0;
		ShopData.Instance.IsFirstOpen(n);
	}
	
	/// <summary>
	/// Resets the gun button and all three skill buttons through their own reset methods.
	/// </summary>
	public void ResetAllSkillCd()
	{
		gunCd.ResetGunCd();
		skillCd1.ResetSkillCd();
		skillCd2.ResetSkillCd();
		skillCd3.ResetSkillCd();
	}
	
	//枪
	public void FireWithGunEvent(ref POINTER_INFO ptr)
	{
		// PRESS, NO_CHANGE and DRAG all count as held, so firing continues while the finger stays
		// down or moves; any other event stops both flags.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			// With no hit points left, or while the gun cannot shoot, shooting is blocked but
			// gunCd.IsShooting keeps its previous value.
			if(playerController.HitPoint > 0f && gunCd.IsCanShoot )
			{
				playerController._canShoot = true;
				gunCd.IsShooting = true;
			}
			else
			{
				playerController._canShoot = false;
			}	
		}
		else
		{
			playerController._canShoot = false;
			gunCd.IsShooting = false;
		}
	}
	
	/// <summary>
	/// Sword skill 1 is held: the press flag follows the finger. Only when isInCharge is set does a
	/// press spend the charge, start skill 1's cooldown and disable the button. Clearing isInCharge
	/// here means one charge gives one use.
	/// </summary>
	public void SwordSkill1Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			playerController._swordSkill1ispress = true;
			//如果在蓄力状态
			if(isInCharge)
			{
				playerController.Skill1isCD = false;
				// Example: if Skill1.CD is 8, the first charged press caches 8, and later presses
				// reuse 8 even if Skill1.CD changes afterwards.
				if(Skill1CD == 0)
				{
					Skill1CD = playerController.Skill1.CD;
				}
				playerController.Skill1CDtime = Skill1CD;
				skillCd1.SetSkillCDTime(Skill1CD);
				isInCharge = false;
				ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);//滑动会启动press事件
			}
		}
		else
		{
			playerController._swordSkill1ispress = false;
		}
	}
	
	/// <summary>
	/// On a press while the player may attack, plays ACTION_SKILL_4 and starts the cooldown from
	/// Skill4. Skill2CD is shared with LongSkill2Event and DoubleSkill2Event, which read Skill2
	/// instead, so whichever of them runs first sets the length all three use.
	/// </summary>
	public void SwordSkill2Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
		{
			playerController.ChangeState( PlayerLogicManager.LState.STATE_ATTACK_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_4 );
			ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);//滑动会启动press事件
			playerController.Skill4isCD = false;
			if(Skill2CD == 0)
			{
				Skill2CD = playerController.Skill4.CD;
			}
			playerController.Skill4CDtime = Skill2CD;
			skillCd2.SetSkillCDTime(Skill2CD);
		}
	}
	
	/// <summary>
	/// Plays ACTION_SKILL_5 and starts the Skill5 cooldown. The cached Skill3CD is shared with the
	/// long and double versions, which also read Skill5.
	/// </summary>
	public void SwordSkill3Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
		{
			playerController.ChangeState( PlayerLogicManager.LState.STATE_ATTACK_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_5 );
			ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);//滑动会启动press事件
			playerController.Skill5isCD = false;
			if(Skill3CD == 0)
			{
				Skill3CD = playerController.Skill5.CD;
			}
			playerController.Skill5CDtime = Skill3CD;
			skillCd3.SetSkillCDTime(Skill3CD);
		}
	}
	
	/// <summary>
	/// Same charge logic as SwordSkill1Event, but it tracks the long weapon's press flag. It shares
	/// isInCharge and the Skill1CD cache.
	/// </summary>
	public void LongSkill1Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			playerController._longSkill1ispress = true;
			//如果在蓄力状态
			if(isInCharge)
			{
				playerController.Skill1isCD = false;
				if(Skill1CD == 0)
				{
					Skill1CD = playerController.Skill1.CD;
				}
				playerController.Skill1CDtime = Skill1CD;
				skillCd1.SetSkillCDTime(Skill1CD);
				isInCharge = false;
				ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);//滑动会启动press事件
			}
		}
		else
		{
			playerController._longSkill1ispress = false;
		}
	}
	
	/// <summary>
	/// Long-weapon skill 2 uses the long skill state with ACTION_SKILL_2 and the Skill2 cooldown.
	/// </summary>
	public void LongSkill2Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
		{
			playerController.ChangeState( PlayerLogicManager.LState.STATE_ATTACK_L_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_2 );
			ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);//滑动会启动press事件
			playerController.Skill2isCD = false;
			if(Skill2CD == 0)
			{
				Skill2CD = playerController.Skill2.CD;
			}
			playerController.Skill2CDtime = Skill2CD;
			skillCd2.SetSkillCDTime(Skill2CD);
		}
	}
	
	/// <summary>
	/// Long-weapon skill 3 plays ACTION_SKILL_5 in the long skill state.
	/// </summary>
	public void LongSkill3Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
		{
			playerController.ChangeState( PlayerLogicManager.LState.STATE_ATTACK_L_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_5 );
			ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);//滑动会启动press事件
			playerController.Skill5isCD = false;
			if(Skill3CD == 0)
			{
				Skill3CD = playerController.Skill5.CD;
			}
			playerController.Skill5CDtime = Skill3CD;
			skillCd3.SetSkillCDTime(Skill3CD);
		}
	}
	
	/// <summary>
	/// Unlike the sword and long versions, double-weapon skill 1 fires straight away through
	/// ChangeState and does not wait for a charge.
	/// </summary>
	public void DoubleSkill1Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
		{
			playerController.ChangeState( PlayerLogicManager.LState.STATE_ATTACK_D_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_1 );
			ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);//滑动会启动press事件
			playerController.Skill1isCD = false;
			if(Skill1CD == 0)
			{
				Skill1CD = playerController.Skill1.CD;
			}
			playerController.Skill1CDtime = Skill1CD;
			skillCd1.SetSkillCDTime(Skill1CD);
		}
	}
	
	/// <summary>
	/// Double-weapon skill 2 uses ACTION_SKILL_2 and the Skill2 cooldown.
	/// </summary>
	public void DoubleSkill2Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
		{
			playerController.ChangeState( PlayerLogicManager.LState.STATE_ATTACK_D_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_2 );
			ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);//滑动会启动press事件
			playerController.Skill2isCD = false;
			if(Skill2CD == 0)
			{
				Skill2CD = playerController.Skill2.CD;
			}
			playerController.Skill2CDtime = Skill2CD;
			skillCd2.SetSkillCDTime(Skill2CD);
		}
	}
	
	/// <summary>
	/// Double-weapon skill 3 uses ACTION_SKILL_5 and the Skill5 cooldown.
	/// </summary>
	public void DoubleSkill3Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
		{
			playerController.ChangeState( PlayerLogicManager.LState.STATE_ATTACK_D_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_5 );
			ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);//滑动会启动press事件
			playerController.Skill5isCD = false;
			if(Skill3CD == 0)
			{
				Skill3CD = playerController.Skill5.CD;
			}
			playerController.Skill5CDtime = Skill3CD;
			skillCd3.SetSkillCDTime(Skill3CD);
		}
	}
	
	//普通攻击
	public void SwordAttack()
	{
		// Normal attacks are ignored while _canAttack is false; each weapon type has its own
		// attack state.
		if (playerController._canAttack)
		{
			playerController.ChangeState( PlayerLogicManager.LState.STATE_ATTACK, PlayerLogicManager.LAction.ACTION_ATTACK_NEXT );				
		}
	}
	//普通攻击
	public void LongAttack()
	{
		if (playerController._canAttack)
		{
			playerController.ChangeState( PlayerLogicManager.LState.STATE_ATTACK_L, PlayerLogicManager.LAction.ACTION_ATTACK_NEXT );				
		}
	}
	//普通攻击
	public void DoubleAttack()
	{
		if (playerController._canAttack)
		{
			playerController.ChangeState( PlayerLogicManager.LState.STATE_ATTACK_D, PlayerLogicManager.LAction.ACTION_ATTACK_NEXT );				
		}
	}
	
	#region  接口
	/// <summary>
	/// Hides the left joystick when there is one, then sets Time.timeScale to 0. This freezes
	/// scaled time, including WaitForSeconds coroutines such as Player2Level, until ResumeGame sets
	/// it back to 1.
	/// </summary>
	public void PauseGame()
	{
		if(null != PlayerLogicManager.Instance().moveJoyLeft)
		{
			PlayerLogicManager.Instance().moveJoyLeft.SetActive(false);
		}
		
		Time.timeScale = 0;
	}
	
	public void ResumeGame()
	{
		PlayerLogicManager.Instance().ResumeJoy();
		Time.timeScale = 1;
	}
	#endregion
	
	/// <summary>
	/// Hides the three skill buttons, the gun button and each active UIButton under skill2's parent
	/// whose name contains lowercase skillpad. Without the true argument, inactive buttons are not
	/// searched, and Contains is case-sensitive.
	/// </summary>
	public void Level1Pad()
	{
		skill1.SetActive(false);
		skill2.SetActive(false);
		skill3.SetActive(false);
		gunSkill.SetActive(false);
		
		UIButton[] buttons = skill2.transform.parent.GetComponentsInChildren<UIButton>();
		foreach(UIButton go in buttons)
		{
			if(go.name.Contains("skillpad"))
			go.gameObject.SetActive(false);
		}
	}

	//第一关的教育		
	public bool FirstGateTutorial()
	{
		// True only on scene 1, gate 1 with WEAPON_1 in hand, while the first-fight tutorial is
		// due or GameGlobal.IsFirstOpen is true. On that level with neither, it shows all skill
		// buttons and returns false; elsewhere it returns false and leaves the pad alone.
		if(PlayerPrefs.GetInt("Scene") == 1 && 
			PlayerPrefs.GetInt("Gate") == 1 && PlayerLogicManager.Instance().weaponInHandName == "WEAPON_1")
		{
			if(IsShouldTutorial(TutorialName.WhenFirstGoFight))
			{
				return true;
			}
			else if(GameGlobal.IsFirstOpen())
			{
				return true;
			}
			else
			{
					ShowAllSkillPoint();
			}

		}
		
		return false;
	}
	
	/// <summary>
	/// Chooses the pad layout from the earliest stage still due: the basic pad before level 2, then
	/// the reduced skill pad before the boss appears, then the larger pad before the boss shield.
	/// If no stage is due, nothing changes.
	/// </summary>
	public void ShowPad()
	{
		if(!FirstGateTutorial())
		{
			return;
		}
		
		if(IsShouldTutorial(TutorialName.WhenPlayerUpgrade2Level))
		{
			Level1Pad();	
		}
		else if (IsShouldTutorial(TutorialName.WhenFirstBossFound))
		{
			ShowSkillPad();			
		}
		else if (IsShouldTutorial(TutorialName.WhenFirstBossShield))
		{
			ShowBigSkillPad();
		}
	}
	
	/// <summary>
	/// Also searches inactive buttons. Hides skillpad31, skillpad51 and the exact names
	/// skillPad_gun and skillPad_3, and shows every other button without point in its name. Unlike
	/// the other two helpers, it shows buttons with CD in their names.
	/// </summary>
	private void ShowSkillPad()
	{
		UIButton[] buttons = skill2.transform.parent.GetComponentsInChildren<UIButton>(true);
		foreach(UIButton go in buttons)
		{
			if((go.name.Contains("skillpad31")  ||
				go.name.Contains("skillpad51") ||
				go.name == "skillPad_gun"      ||
				go.name == "skillPad_3") )
			{
				go.gameObject.SetActive(false);
			}
			else if(!go.name.Contains("point"))
			{
				go.gameObject.SetActive(true);
			}
		}	
	}
	
	/// <summary>
	/// The delayed tutorial starts only when the player reaches exactly level 2 while that prompt
	/// is due.
	/// </summary>
	public void WhenPlayerUpgrade2Level(int level)
	{
		if(level == 2 && IsShouldTutorial(TutorialName.WhenPlayerUpgrade2Level))
		{
			StartCoroutine(Player2Level());
		}
	}
	
	public IEnumerator Player2Level()
	{
		// WaitForSeconds uses scaled time, so this 2 second wait stalls while the game is paused.
		yield return new WaitForSeconds(2f);
		// 打开教学界面
		ShowSkillPad();	
		WhenPUpgrade2Window.Show();
	}
	
	/// <summary>
	/// Widens the pad before showing the boss prompt, so the buttons the prompt refers to are
	/// visible.
	/// </summary>
	public void WhenFirstBossFound()
	{
		if(IsShouldTutorial(TutorialName.WhenFirstBossFound))
		{
			ShowBigSkillPad();
			WhenBossFound.Show();
		}
	}
	
	/// <summary>
	/// Shows every button, including inactive ones, except those whose names contain point or CD.
	/// It hides nothing.
	/// </summary>
	private void ShowAllSkillPoint()
	{
		UIButton[] buttons = skill2.transform.parent.GetComponentsInChildren<UIButton>(true);
		foreach(UIButton go in buttons)
		{
			if(!go.name.Contains("point") && !go.name.Contains("CD"))
			{
				go.gameObject.SetActive(true);
			}
		}		
	}
	
	/// <summary>
	/// Like ShowSkillPad, but keeps skillpad51 and skillPad_3 visible. Only skillpad31 and
	/// skillPad_gun are hidden, and names with point or CD are left as they are.
	/// </summary>
	private void ShowBigSkillPad()
	{
		UIButton[] buttons = skill2.transform.parent.GetComponentsInChildren<UIButton>(true);
		foreach(UIButton go in buttons)
		{
			if(go.name.Contains("skillpad31")  ||
				go.name == "skillPad_gun" )
			{
				go.gameObject.SetActive(false);
			}
			else if(!go.name.Contains("point") && !go.name.Contains("CD"))
			{
				go.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// The shield stage opens the full pad before its prompt.
	/// </summary>
	public void WhenFirstBossShield()
	{
		if(IsShouldTutorial(TutorialName.WhenFirstBossShield))
		{
			ShowAllSkillPoint();
			WhenBossShield.Show();
		}
	}
	
	/// <summary>
	/// Shows the gate 3 variant of the shield prompt, without changing the pad.
	/// </summary>
	public void WhenGate3BossShield()
	{
		if(IsShouldTutorial(TutorialName.WhenGate3BossShield))
		{
			WhenBossShield.Gate3BossShow();
		}
	}
	
	// 用户体力不足的教学提示
	public void WhenFirstPlayerDieBefore()
	{
		if(IsShouldTutorial(TutorialName.WhenFirstPlayerDieBefore))
		{
			WhenFirstUsingHP.Show();
		}
	}
	
	public void WhenFirstUseEnergyBar()
	{
		if(IsShouldTutorial(TutorialName.WhenFirstUseEnergyBar))
		{
			WhenFirstUsingSP.Show();
		}
	}
	
	/// <summary>
	/// Returns ShopData's answer for the box prompt directly; this class keeps no local flag for
	/// it.
	/// </summary>
	public bool WhenFirstOpenBox()
	{
		return ShopData.Instance.IsFirstOpen(TutorialName.WhenFirstOpenBox);		
	}
	
	public bool WhenFirstGift()
	{
		return ShopData.Instance.IsFirstOpen(TutorialName.WhenFirstGift);	
	}
}

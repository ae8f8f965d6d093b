/*
 * Runs the player's side of a fight. Start derives hit points, reach and damage from the weapon
 * and gun saved in ShopData, adds the crystal and one-fight booster multipliers, and then wires
 * the fight pad's buttons to ControlManager. Each Update moves the player by the joystick and
 * ticks the skill cooldowns, the attack buff, a skill-1 charge, automatic gun fire and
 * once-a-second crystal regeneration. ChangeState, Charge and Shoot deal damage by finding live
 * enemies within a radius and calling Hurt on them. The HitPoint setter handles the low-health
 * warning and death, while a revive writes the fields directly.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// The player in a fight: his hit points, energy and damage from the weapon and gun in hand, the
/// crystals and boosters; his attacks, skills, charge, gun, moves, levels, death and revival.
/// </summary>
public class PlayerLogicManager : MonoBehaviour
{
	public enum LState
	{
		STATE_IDLE,
		STATE_ATTACK,
		STATE_ATTACK_L,
		STATE_ATTACK_D,
		STATE_ATTACK_SKILL,
		STATE_ATTACK_L_SKILL,
		STATE_ATTACK_D_SKILL,
		STATE_DIE,
		STATE_REVIVE,
		STATE_REVIVE_L,
		STATE_REVIVE_D
	}

	public enum LAction
	{
		ACTION_NONE,
		ACTION_ATTACK_NEXT,
		ACTION_SKILL_1,
		ACTION_SKILL_2,
		ACTION_SKILL_4,
		ACTION_SKILL_5,
		ACTION_REVIVE
	}

	private static PlayerLogicManager _instance;

	/// <summary>
	/// Finds the object tagged Player on first use and caches its component. With no such object it
	/// returns null and searches again on the next call.
	/// </summary>
	public static PlayerLogicManager Instance()
	{
		if(_instance == null)
		{
			GameObject player = GameObject.FindWithTag("Player");
			_instance = player == null ? null : player.GetComponent<PlayerLogicManager>();
		}
		return _instance;
	}

	/// <summary>
	/// Clearing the cache lets a later scene's player be found instead of a destroyed component
	/// being returned.
	/// </summary>
	void OnDestroy()
	{
		if(_instance == this)
		{
			_instance = null;
		}
	}

	public bool HANDSWORD;
	public bool HANDLONG;
	public bool HANDDOUBLE;
	public bool GUNISSHORT;
	public bool GUNISLONG;
	public bool hasRecoveryHealthcrystal;
	public bool hasRecoveryEnergycrystal;
	public bool hasLowerSPcrystal;
	public bool hasIncreaseDamagecrystal;
	public bool hasIncreaseHealthcrystal;
	public float _hitPoint;
	public float HitPointMax;
	public float EnergyPoint;
	public float EnergyPointMax = 100f;
	public bool _canHurt = true;
	public bool _canShoot = false;
	public bool _canAttack = true;
	public float increaseBuffTime;
	public bool _hasAttackBuff;
	public GameObject moveJoyLeft;
	public Joystick moveJoystick;
	public string weaponInHandName;
	public bool _swordSkill1ispress;
	public bool _longSkill1ispress;
	public SkillData Skill1;
	public SkillData Skill2;
	public SkillData Skill4;
	public SkillData Skill5;
	public bool Skill1isCD = true;
	public bool Skill2isCD = true;
	public bool Skill4isCD = true;
	public bool Skill5isCD = true;
	public float Skill1CDtime;
	public float Skill2CDtime;
	public float Skill4CDtime;
	public float Skill5CDtime;
	public LState state = LState.STATE_IDLE;
	public float damage;
	public float reach;
	public float gunDamage;
	public float gunReach;
	public float speed = 4f;
	public float shotInterval = 0.25f;
	public int level = 1;
	public int exp;
	private float chargeTime;
	private bool charging;
	private float shotTimer;
	private float recoverTimer = 1f;
	private bool warnedLowHealth;

	public float HitPoint
	{
		get { return _hitPoint; }
		// Clamps into 0..HitPointMax, so a heal can't overshoot and damage can't go below zero.
		// With HitPointMax 1000 the warning fires once the value drops below 333.33 while still
		// above 0; warnedLowHealth is set only here, so it fires once for this component. Reaching
		// 0 calls Die unless the player is already dead.
		set
		{
			_hitPoint = Mathf.Clamp(value, 0f, HitPointMax);
			if(_hitPoint < HitPointMax / 3f && _hitPoint > 0f && !warnedLowHealth)
			{
				warnedLowHealth = true;
				ControlManager.Instance().WhenFirstPlayerDieBefore();
			}
			if(_hitPoint <= 0f && state != LState.STATE_DIE)
			{
				Die();
			}
		}
	}

	void Start()
	{
		ShopData data = ShopData.Instance;
		int type = data.GetWeaponTypeInHand(out weaponInHandName);
		WeaponData weapon = data.Catalog.Weapons.First(w => w.ID == data.GetWeaponInHand());
		WeaponData gun = data.Catalog.Guns.First(g => g.ID == data.GetGunInHand());
		// Types 1, 2 and 3 pick hit points and melee reach; any other type keeps the Inspector
		// values. gunReach reads GUNISLONG as it stands before Start.
		switch(type)
		{
		case 1:
			HitPointMax = 1000f;
			reach = 3f;
			break;
		case 2:
			HitPointMax = 900f;
			reach = 4f;
			break;
		case 3:
			HitPointMax = 800f;
			reach = 2.5f;
			break;
		}
		damage = weapon.Damage;
		gunDamage = gun.Damage;
		gunReach = GUNISLONG ? 10f : 6f;
		Skill1 = data.GetSkill(1);
		Skill2 = data.GetSkill(2);
		Skill4 = data.GetSkill(4);
		Skill5 = data.GetSkill(5);
		// The multipliers stack before _hitPoint is filled, so the player starts full: 1000 with
		// the health crystal and the "hasused4" booster becomes 1000 × 1.2 × 1.2 = 1440.
		if(hasIncreaseHealthcrystal)
		{
			HitPointMax *= 1.2f;
		}
		if(hasIncreaseDamagecrystal)
		{
			damage *= 1.2f;
			gunDamage *= 1.2f;
		}
		// A booster applies only while its key reads "no"; writing "yes" at once limits it to this
		// fight.
		if(PlayerPrefs.GetString("hasused4") == "no")
		{
			HitPointMax *= 1.2f;
			PlayerPrefs.SetString("hasused4", "yes");
		}
		if(PlayerPrefs.GetString("hasused5") == "no")
		{
			EnergyPointMax *= 1.2f;
			PlayerPrefs.SetString("hasused5", "yes");
		}
		_hitPoint = HitPointMax;
		EnergyPoint = EnergyPointMax;
		// A Joystick must exist in the scene, since Update reads moveJoystick every frame.
		moveJoystick = GameObject.FindObjectOfType<Joystick>();
		moveJoyLeft = moveJoystick.gameObject;
		JoinPad();
	}

	/// <summary>
	/// The fight pad's buttons go to ControlManager's events for the weapon in hand.
	/// </summary>
	private void JoinPad()
	{
		ControlManager cm = ControlManager.Instance();
		UIButton attack = GameObject.Find("AttackButton").GetComponent<UIButton>();
		// The attack button calls the named method on ControlManager by string, so the names must
		// match its methods. HANDSWORD is checked before HANDLONG, and with neither set the double
		// weapon's events are used.
		attack.scriptWithMethodToInvoke = cm;
		if(HANDSWORD)
		{
			cm.skill1.GetComponent<UIButton>().AddInputDelegate(cm.SwordSkill1Event);
			cm.skill2.GetComponent<UIButton>().AddInputDelegate(cm.SwordSkill2Event);
			cm.skill3.GetComponent<UIButton>().AddInputDelegate(cm.SwordSkill3Event);
			attack.methodToInvoke = "SwordAttack";
		}
		else if(HANDLONG)
		{
			cm.skill1.GetComponent<UIButton>().AddInputDelegate(cm.LongSkill1Event);
			cm.skill2.GetComponent<UIButton>().AddInputDelegate(cm.LongSkill2Event);
			cm.skill3.GetComponent<UIButton>().AddInputDelegate(cm.LongSkill3Event);
			attack.methodToInvoke = "LongAttack";
		}
		else
		{
			cm.skill1.GetComponent<UIButton>().AddInputDelegate(cm.DoubleSkill1Event);
			cm.skill2.GetComponent<UIButton>().AddInputDelegate(cm.DoubleSkill2Event);
			cm.skill3.GetComponent<UIButton>().AddInputDelegate(cm.DoubleSkill3Event);
			attack.methodToInvoke = "DoubleAttack";
		}
		cm.gunSkill.GetComponent<UIButton>().AddInputDelegate(cm.FireWithGunEvent);
		cm.ShowPad();
	}

	public void ResumeJoy()
	{
		moveJoyLeft.SetActive(true);
		// Zeroing Position stops the player from drifting on a stale push when the stick is shown
		// again.
		moveJoystick.Position = Vector2.zero;
	}

	void Update()
	{
		// A dead player skips all of Update: no movement, cooldowns or regeneration until a revive
		// state resets state.
		if(state == LState.STATE_DIE)
		{
			return;
		}
		float dt = Time.deltaTime;
		Vector2 move = moveJoystick.Position;
		// Stick x and y map to world x and z: a full push (1, 0) at speed 4 with a 0.02 s frame
		// moves 0.08 units along x.
		transform.position = transform.position + new Vector3(move.x, 0f, move.y) * (speed * dt);
		Skill1CDtime = CoolDown(ref Skill1isCD, Skill1CDtime, dt);
		Skill2CDtime = CoolDown(ref Skill2isCD, Skill2CDtime, dt);
		Skill4CDtime = CoolDown(ref Skill4isCD, Skill4CDtime, dt);
		Skill5CDtime = CoolDown(ref Skill5isCD, Skill5CDtime, dt);
		if(_hasAttackBuff)
		{
			increaseBuffTime -= dt;
			_hasAttackBuff = increaseBuffTime > 0f;
		}
		Charge(dt);
		Shoot(dt);
		// Every full second, the health crystal restores 1% of HitPointMax through the setter (10
		// points at 1000, clamped at the max) and the energy crystal restores 1 point, up to
		// EnergyPointMax.
		recoverTimer -= dt;
		if(recoverTimer <= 0f)
		{
			recoverTimer = 1f;
			if(hasRecoveryHealthcrystal)
			{
				HitPoint += HitPointMax * 0.01f;
			}
			if(hasRecoveryEnergycrystal)
			{
				EnergyPoint = Mathf.Min(EnergyPointMax, EnergyPoint + 1f);
			}
		}
	}

	/// <summary>
	/// The isCD flags mean ready. Time counts down only while not ready, and the returned time may
	/// go below zero: 0.01 − 0.02 = −0.01, which sets ready.
	/// </summary>
	private static float CoolDown(ref bool ready, float time, float dt)
	{
		if(!ready)
		{
			time -= dt;
			ready = time <= 0f;
		}
		return time;
	}

	/// <summary>A press of skill 1 with a sword or long weapon starts a charge; the next press, which
	/// makes ControlManager leave isInCharge, lets it go, stronger the longer it was held.</summary>
	private void Charge(float dt)
	{
		ControlManager cm = ControlManager.Instance();
		bool pressed = (HANDSWORD && _swordSkill1ispress) || (HANDLONG && _longSkill1ispress);
		// A charge starts only when skill 1 is ready and attacks are allowed; chargeTime then
		// grows every frame.
		if(!charging && pressed && Skill1isCD && _canAttack)
		{
			charging = true;
			chargeTime = 0f;
			cm.isInCharge = true;
		}
		if(charging)
		{
			chargeTime += dt;
			if(!cm.isInCharge)
			{
				charging = false;
				// The release comes when ControlManager clears isInCharge. The factor is 1 plus
				// the seconds held, capped at 3: 0.5 s gives 1.5, and 2.5 s or more gives 3.
				UseSkill(Skill1, Mathf.Min(1f + chargeTime, 3f));
			}
		}
	}

	private void Shoot(float dt)
	{
		// The timer runs down even while shooting is off, so the first shot after _canShoot turns
		// on may fire in that same frame. After that there is at most one shot per shotInterval,
		// which is 4 a second at 0.25. Only the nearest live enemy within gunReach is hit.
		shotTimer -= dt;
		if(!_canShoot || shotTimer > 0f)
		{
			return;
		}
		shotTimer = shotInterval;
		EnemyController target = LiveEnemies(gunReach).OrderBy(e => Vector3.Distance(e.transform.position, transform.position)).FirstOrDefault();
		if(target != null)
		{
			target.Hurt(Damage(gunDamage));
		}
	}

	private EnemyController[] LiveEnemies(float range)
	{
		// A target is any EnemyController on layer 9 that is not dead and is within range of the
		// player; the scene is scanned on each call.
		return GameObject.FindObjectsOfType<EnemyController>()
			.Where(e => !e.isDead && e.gameObject.layer == 9 && Vector3.Distance(e.transform.position, transform.position) <= range).ToArray();
	}

	private float Damage(float amount)
	{
		// The attack buff doubles every hit that goes through here, whether from the weapon, the
		// gun or a skill.
		return _hasAttackBuff ? amount * 2f : amount;
	}

	private void Hit(float amount, float range)
	{
		foreach(EnemyController e in LiveEnemies(range))
		{
			e.Hurt(Damage(amount));
		}
	}

	/// <summary>
	/// A skill costs energy (a fifth less with the SP crystal); short of it, nothing happens.
	/// </summary>
	private void UseSkill(SkillData skill, float factor)
	{
		// A 30-energy skill costs 24 with the SP crystal. Without enough energy the ControlManager
		// hook runs and no energy is spent.
		float cost = hasLowerSPcrystal ? skill.Energy * 0.8f : skill.Energy;
		if(EnergyPoint < cost)
		{
			ControlManager.Instance().WhenFirstUseEnergyBar();
			return;
		}
		EnergyPoint -= cost;
		// Skill damage comes from SkillData, not from damage, so the damage crystal's 1.2 is
		// applied here too. For example, 100 × 1.5 charge × 1.2 gives 180, doubled to 360 by the
		// buff, in a radius of 1.5 × reach (4.5 for a sword).
		float amount = skill.Damage * factor;
		Hit(hasIncreaseDamagecrystal ? amount * 1.2f : amount, reach * 1.5f);
	}

	public void ChangeState(LState newState, LAction action)
	{
		// Attack and skill states deal damage but leave state unchanged; only the revive states
		// write state, and any other state does nothing.
		switch(newState)
		{
		case LState.STATE_ATTACK:
		case LState.STATE_ATTACK_L:
		case LState.STATE_ATTACK_D:
			Hit(damage, reach);
			break;
		case LState.STATE_ATTACK_SKILL:
		case LState.STATE_ATTACK_L_SKILL:
		case LState.STATE_ATTACK_D_SKILL:
			SkillData skill;
			switch(action)
			{
			case LAction.ACTION_SKILL_1:
				skill = Skill1;
				break;
			case LAction.ACTION_SKILL_2:
				skill = Skill2;
				break;
			case LAction.ACTION_SKILL_4:
				skill = Skill4;
				break;
			// ACTION_SKILL_5 and any other action fall through to Skill5.
			default:
				skill = Skill5;
				break;
			}
			UseSkill(skill, 1f);
			break;
		case LState.STATE_REVIVE:
		case LState.STATE_REVIVE_L:
		case LState.STATE_REVIVE_D:
			state = LState.STATE_IDLE;
			// Writes _hitPoint directly, skipping the setter's warning and death checks. All four
			// skills are made ready and ControlManager's cooldowns are reset.
			_hitPoint = HitPointMax;
			EnergyPoint = EnergyPointMax;
			Skill1isCD = Skill2isCD = Skill4isCD = Skill5isCD = true;
			ControlManager.Instance().ResetAllSkillCd();
			_canAttack = true;
			_canHurt = true;
			return;
		}
	}

	/// <summary>
	/// Each level asks level × 100 exp more.
	/// </summary>
	public void AddExp(int amount)
	{
		exp += amount;
		// Leftover exp carries over. At level 1 with 0 exp, adding 350 spends 100 (level 2, 250
		// left), then 200 (level 3, 50 left), and stops because 50 < 300. The hook runs once per
		// level gained.
		while(exp >= level * 100)
		{
			exp -= level * 100;
			level++;
			ControlManager.Instance().WhenPlayerUpgrade2Level(level);
		}
	}

	private void Die()
	{
		// Setting STATE_DIE first makes the HitPoint setter and Update stop treating the player as
		// alive. The lose prefab is spawned at (0, 0, 50).
		state = LState.STATE_DIE;
		_canAttack = false;
		_canShoot = false;
		GameGlobal.isPlayerDied = true;
		AnalyticsEventHandler.Instance.FailLevel();
		Instantiate(Resources.Load("Others/Lose"), new Vector3(0, 0, 50), Quaternion.identity);
	}
}

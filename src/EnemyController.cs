/*
 * Update chases and strikes PlayerLogicManager.Instance() once the enemy has turned aggressive.
 * Hurt is how damage reaches the enemy, and Die credits the kill and hands the object back to
 * SceneManager's pool. The public Start resets every flag and timer.
 */
using UnityEngine;

/// <summary>
/// An enemy: it idles until the player comes within _idleDistance, then comes at him and hits him
/// every attackInterval seconds in reach. A shielded boss takes no damage for a few seconds the
/// first time it falls under half its hit points. Dead, it is pooled for SceneManager to reuse.
/// </summary>
public class EnemyController : MonoBehaviour
{
	public EnemyStatic.EnemyType _myType;
	public EnemyStatic.EnemyOtherType _myOtherType;
	public EnemyStatic.AttackType _myAttackType;
	public EnemyStatic.SkillType _mySkillType;
	public EnemyStatic.WeaponType _myWeaponType;
	public float _hitPointMax;
	public float _hitPoint;
	public float damage;
	public int exp;
	public float CoinPosi;
	public int CoinNum;
	public float _idleDistance;
	public float speed = 3f;
	public float reach = 1.5f;
	public float attackInterval = 1.5f;
	public float shieldSeconds = 3f;
	private bool aggressive;
	private bool shieldUsed;
	private float shieldTime;
	private float attackTimer;
	public bool isDead;

	public void Start()
	{
		aggressive = false;
		shieldUsed = false;
		shieldTime = 0f;
		// The first hit comes one full interval after the enemy gets within reach.
		attackTimer = attackInterval;
		isDead = false;
	}

	void Update()
	{
		PlayerLogicManager player = PlayerLogicManager.Instance();
		if(isDead || player == null || player.HitPoint <= 0f)
		{
			return;
		}
		shieldTime -= Time.deltaTime;
		float distance = Vector3.Distance(transform.position, player.transform.position);
		// Once set, aggressive is cleared only by Start, so the enemy keeps chasing even out of
		// range.
		if(distance <= _idleDistance)
		{
			aggressive = true;
		}
		if(!aggressive)
		{
			return;
		}
		if(distance > reach)
		{
			transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
			return;
		}
		attackTimer -= Time.deltaTime;
		if(attackTimer <= 0f)
		{
			attackTimer = attackInterval;
			// The timer restarts even when the player cannot be hurt, so a missed hit still waits
			// a whole interval.
			if(player._canHurt)
			{
				player.HitPoint -= damage;
			}
		}
	}

	public bool IsShielded
	{
		get { return shieldTime > 0f; }
	}

	public void Hurt(float amount)
	{
		if(isDead || IsShielded)
		{
			return;
		}
		aggressive = true;
		_hitPoint -= amount;
		// The shield rises once, only while the enemy survives under half its hit points: with
		// _hitPointMax 100, a hit from 60 to 40 starts it for shieldSeconds, but a hit from 60 to
		// 0 kills instead.
		if(_mySkillType == EnemyStatic.SkillType.SHIELD && !shieldUsed && _hitPoint > 0f && _hitPoint < _hitPointMax / 2f)
		{
			shieldUsed = true;
			shieldTime = shieldSeconds;
			if(PlayerPrefs.GetInt("Scene") == 1 && PlayerPrefs.GetInt("Gate") == 1)
			{
				ControlManager.Instance().WhenFirstBossShield();
			}
			else if(PlayerPrefs.GetInt("Scene") == 1 && PlayerPrefs.GetInt("Gate") == 3)
			{
				ControlManager.Instance().WhenGate3BossShield();
			}
		}
		if(_hitPoint <= 0f)
		{
			Die();
		}
	}

	private void Die()
	{
		isDead = true;
		SceneManager scene = SceneManager.Instance();
		SceneManager.EnemyKillCount++;
		PlayerLogicManager.Instance().AddExp(exp);
		if(Random.value < CoinPosi)
		{
			ShopData.Instance.AddCoin(CoinNum);
			scene.RefreshMoneyValue();
		}
		gameObject.SetActive(false);
		transform.parent = scene.SceneManagerTransform;
		gameObject.layer = 0;
		scene.AddEnemyInAllEnemys(this);
		scene._curentEnemyCount--;
		// When the last live enemy dies, the count reaches 0 and SceneManager's numbers are reset.
		if(scene._curentEnemyCount == 0)
		{
			scene.resetNumbers();
		}
	}
}

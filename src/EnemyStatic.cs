/// <summary>
/// The kinds of enemies, their attacks, skills and weapons, and the doors' states, as the level
/// data numbers them.
/// </summary>
public static class EnemyStatic
{
	public enum EnemyType
	{
		NORMAL = 0,
		ELITE = 1,
		BOSS = 2
	}

	public enum EnemyOtherType
	{
		NONE = 0,
		GOBLIN = 1,
		ORC = 2,
		SKELETON = 3,
		DEMON = 4
	}

	public enum AttackType
	{
		MELEE = 0,
		RANGED = 1
	}

	public enum SkillType
	{
		NONE = 0,
		SHIELD = 1
	}

	public enum WeaponType
	{
		NONE = 0,
		CLAW = 1,
		AXE = 2,
		STAFF = 3
	}

	public enum DoorState
	{
		CLOSE = 0,
		OPEN = 1
	}
}

// What the "HunterSpace" scene file would hold: the fight's named and tagged objects with their
// components and public fields, and the prefabs the scripts load (players, enemies, the two maps
// with their doors, the victory and defeat screens).
using UnityEngine;
using static Host;

/// <summary>
/// Build lays out the fight: the prefabs first, each registered with Resources under the path the
/// scripts load it by, then the scene's own objects.
/// </summary>
public static class FightScene
{
	/// <summary>
	/// Row i holds the door children of Map(i+1), twelve names for the first map and ten for the
	/// second; the map loop reads exactly two rows.
	/// </summary>
	static readonly string[][] doors =
	{
		new[] { "S1G3W56", "S1G4W34", "S1G5W67", "S1G5W23", "S1G6W23", "S1G7W23", "S1G7W78", "S1G8W23", "S1G8W67", "S1G8W78", "S1G9W67", "S1G10W45" },
		new[] { "S2G2W34", "S2G3W34", "S2G4W56", "S2G4W34", "S2G5W45", "S2G5W34", "S2G6W12", "S2G6W23", "S2G7W45", "S2G9W34" }
	};

	/// <summary>
	/// The window starts inactive, with a child button named Close plus its name that invokes Close
	/// on the window itself, e.g. CloseWhenFirstBossFound.
	/// </summary>
	static T Window<T>(string name) where T : TutorialWindow
	{
		T window = Inactive(new GameObject(name)).AddComponent<T>();
		Button(window.gameObject, "Close" + name, window, "Close");
		return window;
	}

	/// <summary>
	/// For BloodCoinPanel this gives BloodCoinPanelMgr, its child BloodCoinPanel as the panel, and
	/// an inactive PurchaseTip under that panel.
	/// </summary>
	static MedicPanelMgr Medic(string name)
	{
		var m = new GameObject(name + "Mgr").AddComponent<MedicPanelMgr>();
		m.panel = Child(m.gameObject, name);
		m.purchaseTip = Inactive(Child(m.panel, "PurchaseTip"));
		return m;
	}

	public static void Build()
	{
		foreach (string name in new[] { "Player_Sword", "Player_Long", "Player_Double" })
		{
			var player = new GameObject(name);
			player.tag = "Player";
			player.AddComponent<PlayerLogicManager>();
			Resources.Register(name, player);
		}
		foreach (string name in new[] { "Goblin", "Orc", "Skeleton", "Demon" })
		{
			var enemy = new GameObject(name);
			enemy.layer = 9;
			enemy.AddComponent<EnemyController>();
			// Enemies are registered under the Enemy folder, e.g. Orc as Enemy/Orc, while players
			// keep their bare names.
			Resources.Register("Enemy/" + name, enemy);
		}
		for (int i = 0; i < 2; i++)
		{
			var map = new GameObject("Map" + (i + 1));
			// Each door name becomes a child of the map carrying a DoorInScene; the map is
			// registered under its own name, Map1 or Map2.
			foreach (string door in doors[i]) Child(map, door).AddComponent<DoorInScene>();
			Resources.Register(map.name, map);
		}
		var victory = new GameObject("Victory");
		Button(victory, "BtnContinue", victory.AddComponent<VictoryManager>(), "ClickContinue");
		Resources.Register("Others/Victory", victory);
		var lose = new GameObject("Lose");
		// Fill first gives every unset public field of the LosingManager a child named after it;
		// the two buttons are added afterward as further children.
		LosingManager losing = Fill(lose.AddComponent<LosingManager>());
		Button(lose, "BtnRevive", losing, "ClickRevive");
		Button(lose, "BtnGiveUp", losing, "ClickGiveUp");
		Resources.Register("Others/Lose", lose);

		var camera = new GameObject("Camera");
		// DoorInScene finds the camera by this tag to point its FollowTransform back at the
		// player.
		camera.tag = "CameraInScene";
		camera.AddComponent<FollowTransform>();
		new GameObject("MoveJoystick").AddComponent<Joystick>();
		Add<UIButton>(null, "AttackButton");

		var control = new GameObject("ControlManager").AddComponent<ControlManager>();
		control.tag = "Control";
		var pad = new GameObject("SkillPad");
		control.skill1 = Add<UIButton>(pad, "skillpad11").gameObject;
		control.skill2 = Add<UIButton>(pad, "skillpad31").gameObject;
		control.skill3 = Add<UIButton>(pad, "skillpad51").gameObject;
		control.gunSkill = Add<UIButton>(pad, "skillPad_gun").gameObject;
		Add<UIButton>(pad, "skillPad_3");
		Add<UIButton>(pad, "skillpad_point");
		control.skillCd1 = control.skill1.AddComponent<SkillCD>();
		control.skillCd2 = control.skill2.AddComponent<SkillCD>();
		control.skillCd3 = control.skill3.AddComponent<SkillCD>();
		control.gunCd = control.gunSkill.AddComponent<GunCD>();
		// The skill buttons and windows are set before Fill, which leaves any field already set,
		// so only the remaining fields get new children.
		control.WhenPUpgrade2Window = Window<WhenPlayerUpgrade2Level>("WhenPlayerUpgrade2Level");
		control.WhenBossFound = Window<WhenFirstBossFound>("WhenFirstBossFound");
		control.WhenBossShield = Window<WhenFirstBossShield>("WhenFirstBossShield");
		control.WhenFirstUsingHP = Window<WhenFirstPlayerDieBefore>("WhenFirstPlayerDieBefore");
		control.WhenFirstUsingSP = Window<WhenFirstUseEnergyBar>("WhenFirstUseEnergyBar");
		Fill(control);

		Fill(new GameObject("SoundManager").AddComponent<SoundManager>());
		var scene = new GameObject("SceneManager").AddComponent<SceneManager>();
		scene.bloodPanelMgr = Medic("BloodCoinPanel");
		scene.energyPanelMgr = Medic("EnergyStonePanel");
		scene.attackPanelMgr = Medic("AttackStonePanel");
		scene.bloodEffect = Engine.Prefab(new GameObject("BloodEffect"));
		scene.energyEffect = Engine.Prefab(new GameObject("EnergyEffect"));
		scene.attackEffect = Engine.Prefab(new GameObject("AttackEffect"));
		scene.sceneCamera = camera.AddComponent<Camera>();
		Fill(scene);
		// Exit is hidden after Fill, which creates it as a child named Exit.
		Inactive(scene.Exit);
	}
}

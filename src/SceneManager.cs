/*
 * Runs one combat level as a scene-wide singleton. Awake loads the current map, reads the sound
 * settings and equipped crystals, spawns the first enemy wave and then the player, and Start
 * restores the saved camera zoom. After that, Update drives play each frame: once waitTime has run
 * out and _curentEnemyCount is zero, it spawns the wave at _nowWave, or shows the victory screen
 * after the last wave. resetNumbers advances _nowWave and sets the pause before the next wave. The
 * same object runs the in-level HUD: consumable bars whose counts are kept in SpriteText labels,
 * purchase panels that pause the game through Time.timeScale, settings and sound toggles, and
 * camera zoom.
 */
using System.Linq;
using System.Xml.Serialization;
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour
{
	/// <summary>
	/// Cached singleton reference, filled lazily by Instance() and cleared in OnDestroy only by the
	/// instance it points to.
	/// </summary>
	private static SceneManager _instance;

	/// <summary>
	/// Only the registered instance tears down shared state, so a second SceneManager being
	/// destroyed leaves the live one in place; it also drops the player reference and asks Unity to
	/// unload assets no longer referenced.
	/// </summary>
	void OnDestroy()
	{
        if(_instance==this)
        {
            _instance = null;
            FirstPlayer = null;
            Resources.UnloadUnusedAssets();
        }
	}

    /// <summary>
    /// Looks up the GameObject named "SceneManager" on first use and caches its component, so the
    /// scene must contain an object with exactly that name holding this component.
    /// </summary>
    public static SceneManager Instance()
	{
		if (_instance == null) 
		{
			GameObject sceneObject = GameObject.Find("SceneManager");
			_instance = sceneObject.GetComponent<SceneManager>();
		}
		return _instance;
	}

	/// <summary>
	/// Each of these four buttons passes a fixed store product id to ShopData.MoneyPurchase; the
	/// in-level bar purchases below use the "_one" packs instead.
	/// </summary>
	public void PurchaseCoinsOne()
	{
		ShopData.Instance.MoneyPurchase("packcoin_two");
	}

	public void PurchaseCoinsTwo()
	{
		ShopData.Instance.MoneyPurchase("packcoin_three");
	}
	public void PurchaseGemsOne()
	{
		ShopData.Instance.MoneyPurchase("packgem_two");
	}
	public void PurchaseGemsTwo()
	{
		ShopData.Instance.MoneyPurchase("packgem_three");
	}

	public Light DirectLightInScene;
	private int _enemyWaves;
	/// <summary>
	/// One list per wave, indexed from 0, while ShopData numbers waves from 1, so monsters[i] holds
	/// wave i + 1.
	/// </summary>
	private List<Monster>[] monsters;
	/// <summary>
	/// Reuse pool of enemy controllers; SpawnOnceEnemy takes a matching entry out of it before
	/// falling back to loading a new prefab, and AddEnemyInAllEnemys puts entries back.
	/// </summary>
	private List<EnemyController> AllEnemys = new List<EnemyController>();
	public GameObject bloodEffect;
	public GameObject energyEffect;
	public GameObject attackEffect;
	private GameObject currentScene;
	private GameObject _bloodEffect;
	private GameObject _energyEffect;
	private GameObject _attackEffect;
	public GameObject Exit;
	public GameObject buyCoinPanel;
	public GameObject buyStonePanel;
	private GameObject dieUI;
	private GameObject victoryUI;
	public GameObject bloodPoint;
	public MedicPanelMgr bloodPanelMgr;
	public MedicPanelMgr energyPanelMgr;
	public MedicPanelMgr attackPanelMgr;
	/// <summary>
	/// Set from equipped crystals in Awake and copied onto the player in InitPlayer, so they must
	/// be filled before InitPlayer runs.
	/// </summary>
	private bool PlayerHasRecoveryHealthCrystal=false;
	private bool PlayerHasRecoveryEnergyCrystal=false;
	private bool PlayerhasLowerSPcrystal=false;
	private bool PlayerhasIncreaseDamagecrystal=false;
	private bool PlayerhasIncreaseHealthcrystal=false;


	/// <summary>
	/// The order matters. The camera follower and map info are needed later by resetNumbers and the
	/// map spawn, InitSound needs the music and sound labels, and the crystal flags must be set
	/// before InitPlayer copies them.
	/// </summary>
	void Awake()
	{
		// Also resets the per-run globals (revive count, death and victory flags, gate) so nothing
		// carries over from a previous level.
		Application.targetFrameRate = 50;
		AllEnemys.Clear ();
		cameraFollow = GameObject.FindGameObjectWithTag ("CameraInScene").GetComponent<FollowTransform> ();
		mapinfo = ShopData.Instance.GetCurrentMapInfo();
        AnalyticsEventHandler.Instance.StartLevel();
		GameGlobal.REVIVE_NUM = 0;
        GameGlobal.isPlayerDied = false;
		// The map prefab is loaded by the name in the current MapInfo and placed at MapPos with
		// the prefab's own rotation; resetNumbers later searches this instance for door children.
		MAP = Resources.Load (mapinfo.Name) as GameObject;
		mapInScene = Instantiate (MAP, mapinfo.MapPos, MAP.transform.rotation) as GameObject;
        IsMoneyTip = false;
		GameGlobal.currentSceneName = "HunterSpace";
 		GameGlobal.isVictory = false;
 		GameGlobal.currentGate = 0;
 		InitSound ();

		// Only crystals with Equipped == 1 count. IDs 6 to 10 each turn on one flag and any other
		// ID is ignored, so equipping two crystals with the same ID sets the same flag once.
		foreach(CrystalData crystal in ShopData.Instance.GetMyCrystalList().Where(c => c.Equipped == 1))
		{
			switch(crystal.CrystalID)
			{
				case 6:
					PlayerhasLowerSPcrystal = true;
					break;
				case 7:
					PlayerhasIncreaseDamagecrystal = true;
					break;
				case 8:
					PlayerhasIncreaseHealthcrystal = true;
					break;
				case 9:
					PlayerHasRecoveryHealthCrystal = true;
					break;
				case 10:
					PlayerHasRecoveryEnergyCrystal = true;
					break;
				default:
					break;
			}
		}

		// Enemies are created before the player, so the first wave is already in the map when the
		// player object appears.
		InitEnemy ();
		InitPlayer ();
	}

	void Start()
	{
		LoadCameraSize ();
	}

    /// <summary>
    /// Number of live or pending enemies in the current wave; SpawnEnemy raises it before the
    /// delayed spawns happen, and Update only moves on when it is back to zero.
    /// </summary>
    public int _curentEnemyCount = 0;
    public static int EnemyKillCount = 0;
	public bool _enableSFX = true;

	/// <summary>
	/// The stored music setting is applied first, and then, when HeGameHandler.isHeGameMode is set,
	/// its isBackgroundMusicOn value overrides it; the sound-effects setting comes only from
	/// ShopData. The textId written here is what ClickSoundMa and ClickMusicMa compare against
	/// later.
	/// </summary>
	private void InitSound()
	{
		if (!ShopData.Instance.IsMusicOn())
		{
			SoundManager.Instance.EnableBGM = false;
            music.Text = Language.Get("SET_MUSIC_OFF");
			music.textId = "SET_MUSIC_OFF";
		}
		else
		{
			SoundManager.Instance.EnableBGM = true;
            music.Text = Language.Get("SET_MUSIC_ON");
			music.textId = "SET_MUSIC_ON";
		}
		if(HeGameHandler.isHeGameMode)
		{
			if(HeGameHandler.isBackgroundMusicOn)
			{
				SoundManager.Instance.EnableBGM = true;
	            music.Text = Language.Get("SET_MUSIC_ON");
				music.textId = "SET_MUSIC_ON";
			}
			else
			{
				SoundManager.Instance.EnableBGM = false;
	            music.Text = Language.Get("SET_MUSIC_OFF");
				music.textId = "SET_MUSIC_OFF";
			}
		}
		if (!ShopData.Instance.IsSoundOn())
		{
			_enableSFX = false;
            sound.Text = Language.Get("SET_SOUND_OFF");
			sound.textId = "SET_SOUND_OFF";
		}
		else
		{
			_enableSFX = true;
            sound.Text = Language.Get("SET_SOUND_ON");
			sound.textId = "SET_SOUND_ON";
		}
	}

	/// <summary>
	/// Loads every wave's monster list up front and spawns wave index 0 at once, with no stagger
	/// and no waitTime, counting each monster into _curentEnemyCount.
	/// </summary>
	private void InitEnemy()
	{
		_nowWave = 0; //  * 一开始是第一波怪物 *//
		_curentEnemyCount = 0;
		_enemyWaves = ShopData.Instance.GetMonsterWaveTotal ();
		monsters = new List<Monster>[_enemyWaves];

		for (int i = 0; i < _enemyWaves; i++) 
		{ 
			monsters[i]= ShopData.Instance.GetMonsterListInWave (i + 1);
		}

		// Because _nowWave is 0 here, SpawnOnceEnemy gives these first enemies an idle distance of
		// 1.
		foreach (Monster m in monsters[_nowWave]) {
			SpawnOnceEnemy (m);
			_curentEnemyCount++;
		}
	}

	/// <summary>
	/// Sets the skin texture, fills the HUD counters, then spawns one of three player prefabs by
	/// weapon type: 1 gives Player_Sword, 2 gives Player_Long and 3 gives Player_Double. Any other
	/// type spawns nothing and leaves FirstPlayer unset.
	/// </summary>
	private void InitPlayer()
	{
		Skin.mainTexture = Resources.Load ("Skin/" + ShopData.Instance.GetSkinOnBody()) as Texture;
		string weapon = string.Empty;
		string gun = string.Empty;
		int nowType = ShopData.Instance.GetWeaponTypeInHand (out weapon);
		int nowGunType = ShopData.Instance.GetGunTypeInHand (out gun);
		// Fills the bar labels before play starts; the Click*Bar methods parse those labels as the
		// available counts.
		LoadIconInScene ();
		switch (nowType) {
		case 1:
			Instantiate (Resources.Load ("Player_Sword"), mapinfo.PlayerSpawnPos, Quaternion.identity);
			// Fetched after Instantiate, so PlayerLogicManager.Instance() can find the player that
			// was just created.
			FirstPlayer = PlayerLogicManager.Instance ();
			FirstPlayer.HANDSWORD = true;
			FirstPlayer.hasRecoveryHealthcrystal = PlayerHasRecoveryHealthCrystal;
			FirstPlayer.hasRecoveryEnergycrystal = PlayerHasRecoveryEnergyCrystal;
			FirstPlayer.hasLowerSPcrystal = PlayerhasLowerSPcrystal;
			FirstPlayer.hasIncreaseDamagecrystal = PlayerhasIncreaseDamagecrystal;
			FirstPlayer.hasIncreaseHealthcrystal = PlayerhasIncreaseHealthcrystal;
			// Gun type 1 and any unknown value both give a short gun, and only 2 gives a long one.
			if(nowGunType == 1)
			{
				FirstPlayer.GUNISSHORT = true;
			}
			else if(nowGunType == 2)
			{
				FirstPlayer.GUNISLONG = true;
			}
			else
			{
				FirstPlayer.GUNISSHORT = true;
			}
			break;
		case 3:
			Instantiate (Resources.Load ("Player_Double"), mapinfo.PlayerSpawnPos, Quaternion.identity);
			FirstPlayer = PlayerLogicManager.Instance ();
			FirstPlayer.HANDDOUBLE = true;
			FirstPlayer.hasRecoveryHealthcrystal = PlayerHasRecoveryHealthCrystal;
			FirstPlayer.hasRecoveryEnergycrystal = PlayerHasRecoveryEnergyCrystal;
			FirstPlayer.hasLowerSPcrystal = PlayerhasLowerSPcrystal;
			FirstPlayer.hasIncreaseDamagecrystal = PlayerhasIncreaseDamagecrystal;
			FirstPlayer.hasIncreaseHealthcrystal = PlayerhasIncreaseHealthcrystal;
			if(nowGunType == 1)
			{
				FirstPlayer.GUNISSHORT = true;
			}
			else if(nowGunType == 2)
			{
				FirstPlayer.GUNISLONG = true;
			}
			else
			{
				FirstPlayer.GUNISSHORT = true;
			}
			break;
		case 2:
			Instantiate (Resources.Load ("Player_Long"), mapinfo.PlayerSpawnPos, Quaternion.identity);
			FirstPlayer = PlayerLogicManager.Instance ();
			FirstPlayer.HANDLONG = true;
			FirstPlayer.hasRecoveryHealthcrystal = PlayerHasRecoveryHealthCrystal;
			FirstPlayer.hasRecoveryEnergycrystal = PlayerHasRecoveryEnergyCrystal;
			FirstPlayer.hasLowerSPcrystal = PlayerhasLowerSPcrystal;
			FirstPlayer.hasIncreaseDamagecrystal = PlayerhasIncreaseDamagecrystal;
			FirstPlayer.hasIncreaseHealthcrystal = PlayerhasIncreaseHealthcrystal;
			if(nowGunType == 1)
			{
				FirstPlayer.GUNISSHORT = true;
			}
			else if(nowGunType == 2)
			{
				FirstPlayer.GUNISLONG = true;
			}
			else
			{
				FirstPlayer.GUNISSHORT = true;
			}
			break;
		default:
			break;
		}
	}
    public Transform SceneManagerTransform;

	/// <summary>
	/// Moves to the next wave index and picks the delay before it spawns, which Update counts down
	/// in waitTime. Scene 1 and 2 start from 3 seconds and each gate overrides chosen waves. For
	/// example, Scene 1 Gate 3 reaching wave 5 opens door S1G3W56, points the camera at it and
	/// waits 4 seconds.
	/// </summary>
	public void resetNumbers()
	{
        
            // Incremented before the table lookups, so every wave number tested below is the wave
            // about to spawn, not the one just cleared.
            _nowWave++; //* 小怪物 之 波次数 *//
           // The table is keyed on the saved PlayerPrefs "Scene" and "Gate" values, not on
           // mapinfo.
           int SceneID = PlayerPrefs.GetInt ("Scene");
			int GateID = PlayerPrefs.GetInt ("Gate");       //*挑战的几关  *//

			// With no map instance, only the wave counter and the final check below run, and
			// waitTime stays unchanged.
			if (mapInScene != null) 
			{
				switch (SceneID) {
				case 1:
					// Default pause for Scene 1; gates or waves not listed in the inner switch
					// keep 3 seconds.
					waitTime = 3;
					switch (GateID) {
					case 1:
						waitTime = 2f;
						// Gate 1 always waits 2 seconds except before wave 1, which waits 1.
						if (_nowWave == 1) {
							waitTime = 1f;
						}
						break;
					case 2:
						if (_nowWave == 2 || _nowWave == 3 || _nowWave == 5 || _nowWave == 6 || _nowWave == 8 || _nowWave == 9 || _nowWave == 11 || _nowWave == 13) {
							waitTime = 1f;
						}
						break;
					case 3:
						if (_nowWave == 1 || _nowWave == 3 || _nowWave == 4 || _nowWave == 6 || _nowWave == 7) {
							waitTime = 1f;
						} else if (_nowWave == 5) {
							// Each door case follows one pattern: find the named child of the map,
							// point the follow camera at it, mark it OPEN, and allow a longer
							// pause (4 seconds) so the opening can be seen. If no child has that
							// name, .gameObject is read from a null result.
							GameObject door = mapInScene.transform.FindChild ("S1G3W56").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 4:
						if (_nowWave == 1 || _nowWave == 2 || _nowWave == 4) {
							waitTime = 1f;
						} else if (_nowWave == 6 || _nowWave == 7) {
							waitTime = 2f;
						} else if (_nowWave == 3) {
							GameObject door = mapInScene.transform.FindChild ("S1G4W34").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 5:
						// Wave 6 first takes 1 second, and then the nested branch replaces it with
						// its door and 2 seconds; waves 1, 4 and 7 stay at 1.
						if (_nowWave == 1 || _nowWave == 4 || _nowWave == 6 || _nowWave == 7) {
							waitTime = 1f;
							if (_nowWave == 6) {
								GameObject door = mapInScene.transform.FindChild ("S1G5W67").gameObject;
								cameraFollow.targetTransform = door.transform;
								door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
								waitTime = 2f;
							}
						} else if (_nowWave == 2) {
							GameObject door = mapInScene.transform.FindChild ("S1G5W23").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 6:
						if (_nowWave == 1 || _nowWave == 4 || _nowWave == 5 || _nowWave == 6 || _nowWave == 7) {
							waitTime = 1f;
						} else if (_nowWave == 8) {
							waitTime = 2f;
						} else if (_nowWave == 2) {
							GameObject door = mapInScene.transform.FindChild ("S1G6W23").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 7:
						if (_nowWave == 1 || _nowWave == 3 || _nowWave == 5 || _nowWave == 6) {
							waitTime = 1f;
						} else if (_nowWave == 2) {
							GameObject door = mapInScene.transform.FindChild ("S1G7W23").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						} else if (_nowWave == 7) {
							GameObject door = mapInScene.transform.FindChild ("S1G7W78").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 8:
						if (_nowWave == 1 || _nowWave == 5 || _nowWave == 8) {
							waitTime = 1f;
						} else if (_nowWave == 2) {
							GameObject door = mapInScene.transform.FindChild ("S1G8W23").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						} else if (_nowWave == 6) {
							GameObject door = mapInScene.transform.FindChild ("S1G8W67").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						} else if (_nowWave == 7) {
							GameObject door = mapInScene.transform.FindChild ("S1G8W78").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 9:
						if (_nowWave == 1 || _nowWave == 4 || _nowWave == 5 || _nowWave == 7) {
							waitTime = 1f;
						} else if (_nowWave == 2) {
							waitTime = 2f;
						} else if (_nowWave == 6) {
							GameObject door = mapInScene.transform.FindChild ("S1G9W67").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 10:
						if (_nowWave == 1 || _nowWave == 3 || _nowWave == 8) {
							waitTime = 1f;
						} else if (_nowWave == 4) {
							GameObject door = mapInScene.transform.FindChild ("S1G10W45").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					default:
						break;
					}
					break;
				case 2:
					waitTime = 3;
					switch (GateID) {
					case 1:
						// In Scene 2 Gate 1 both branches give 2 seconds, so every wave there
						// waits 2 whatever its number.
						waitTime = 2f;
						if (_nowWave == 1 || _nowWave == 2 || _nowWave == 3 || _nowWave == 4) {
							waitTime = 2f;
						}
						break;
					case 2:
						if (_nowWave == 1 || _nowWave == 2 || _nowWave == 4) {
							waitTime = 1f;
						} else if (_nowWave == 3) {
							GameObject door = mapInScene.transform.FindChild ("S2G2W34").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 3:
						// Wave 3 opens door S2G3W34 with a 2-second wait; waves 2 and 5 wait 1,
						// and every other wave keeps the default 3.
						if (_nowWave == 2 || _nowWave == 3 || _nowWave == 5) {
							waitTime = 1f;
							if (_nowWave == 3) {
								GameObject door = mapInScene.transform.FindChild ("S2G3W34").gameObject;
								cameraFollow.targetTransform = door.transform;
								door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
								waitTime = 2f;
							}
						}
						break;
					case 4:
						if (_nowWave == 2 || _nowWave == 5) {
							waitTime = 1f;
							if (_nowWave == 5) {
								GameObject door = mapInScene.transform.FindChild ("S2G4W56").gameObject;
								cameraFollow.targetTransform = door.transform;
								door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
								waitTime = 2f;
							}
						} else if (_nowWave == 3) {
							GameObject door = mapInScene.transform.FindChild ("S2G4W34").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 5:
						if (_nowWave == 2 || _nowWave == 4 || _nowWave == 7) {
							waitTime = 1f;
							if (_nowWave == 4) {
								GameObject door = mapInScene.transform.FindChild ("S2G5W45").gameObject;
								cameraFollow.targetTransform = door.transform;
								door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
								waitTime = 2f;
							}
						} else if (_nowWave == 3) {
							GameObject door = mapInScene.transform.FindChild ("S2G5W34").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 6:
						if (_nowWave == 1 || _nowWave == 3 || _nowWave == 5) {
							waitTime = 1f;
							if (_nowWave == 1) {
								GameObject door = mapInScene.transform.FindChild ("S2G6W12").gameObject;
								cameraFollow.targetTransform = door.transform;
								door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
								waitTime = 2f;
							}
						} else if (_nowWave == 2) {
							GameObject door = mapInScene.transform.FindChild ("S2G6W23").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 7:
						if (_nowWave == 3) {
							waitTime = 1f;
						} else if (_nowWave == 1 || _nowWave == 5) {
							waitTime = 2f;
						} else if (_nowWave == 4) {
							GameObject door = mapInScene.transform.FindChild ("S2G7W45").gameObject;
							cameraFollow.targetTransform = door.transform;
							door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
							waitTime = 4f;
						}
						break;
					case 8:
						if (_nowWave == 2 || _nowWave == 4 || _nowWave == 5 || _nowWave == 7 || _nowWave == 9 || _nowWave == 10 || _nowWave == 11) {
							waitTime = 1f;
						}
						break;
					case 9:
						if (_nowWave == 2 || _nowWave == 3) {
							waitTime = 1f;
							if (_nowWave == 3) {
								GameObject door = mapInScene.transform.FindChild ("S2G9W34").gameObject;
								cameraFollow.targetTransform = door.transform;
								door.GetComponent<DoorInScene> ().state = EnemyStatic.DoorState.OPEN;
								waitTime = 2f;
							}
						} else if (_nowWave == 5) {
							waitTime = 2f;
						}
						break;
					case 10:
						if (_nowWave == 1 || _nowWave == 2 || _nowWave == 3 || _nowWave == 6 || _nowWave == 7 || _nowWave == 8) {
							waitTime = 1f;
						}
						break;
					default:
						break;
					}
					break;
				// For any scene other than 1 or 2, waitTime is left as it is.
				default:
					break;
				}
			}

		// Once the last wave index has been reached and no enemies remain, a 3-second UI countdown
		// starts; Update only decrements it.
		if (_curentEnemyCount == 0 && _nowWave == _enemyWaves) 
		{
			uiwaitTime = 3f;
		}
	}

	/// <summary>
	/// Length in seconds of the attack buff and of its visual effect, used by ClickAttackBar.
	/// </summary>
	public float doubleAtkTime = 15f;

	public Transform cameraCub;
	public SpriteText sound;
	public SpriteText music;

	public SpriteText bloodNum;
	public SpriteText energyNum;
	public SpriteText attackNum;

	public SpriteText moneyValue;
	public SpriteText diamandValue;

	public GameObject GameSet;

    public Material Skin;

    public HUD playerattributeTex;

	/// <summary>
	/// The label holds the number of energy bars owned. Use is refused at 100 or more, when the
	/// player is dead, or when the HUD's currenEnergyBlockageNum is 11 or more. With 0 bars it
	/// opens the purchase panel instead.
	/// </summary>
	private void ClickEnergyBar()
	{
		if (int.Parse(energyNum.Text) < 100 && FirstPlayer._hitPoint > 0f && playerattributeTex.currenEnergyBlockageNum < 11) 
		{
			if (int.Parse (energyNum.Text) == 0) {
				ShowEnergyStonePanel ();
			} else {
				energyNum.Text = (int.Parse (energyNum.Text) - 1).ToString ();
				ShopData.Instance.ConsumeOnceEnergyBar ();
				_energyEffect = Instantiate (energyEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
				_energyEffect.transform.parent = FirstPlayer.transform;
				// The effect is kept in _energyEffect so Update can destroy it early when the ten
				// refill ticks end.
				Destroy (_energyEffect, 3.5f);
				// bulanTimes counts refill ticks toward 10. If a refill is already running it is
				// lowered by 10 so a full extra run is added. For example, with 3 ticks done it
				// becomes -7, needing 17 more ticks: the 7 left plus 10. Otherwise it starts from
				// 0.
				bulanTimes = canEnergyInjection ? bulanTimes - 10 : 0;
				canEnergyInjection = true;
			}
        }
	}

	/// <summary>
	/// Passive regeneration: every energyRecoverSpaceTime seconds Update adds energyRecoverDelta,
	/// clamped to the maximum; the timer starts at 5, so the first gain comes after 5 seconds.
	/// </summary>
	public float energyRecoverDelta = 2f;
	public float energyRecoverSpaceTime = 1f;
	private float energyRecoverTimer = 5f;

	/// <summary>
	/// Same label-as-count pattern as the energy bar, but with no HUD check. Each use sets the buff
	/// time back to doubleAtkTime rather than adding to what is left, and the effect object lasts
	/// exactly that long.
	/// </summary>
	private void ClickAttackBar()
	{
		if (int.Parse(attackNum.Text) < 100 && FirstPlayer._hitPoint > 0f) 
		{
			if (int.Parse (attackNum.Text) == 0) {
				ShowAttackStonePanel ();
			} else {
				attackNum.Text = (int.Parse (attackNum.Text) - 1).ToString ();
				ShopData.Instance.ConsumeOncePowerBar ();
				GameObject prefab = Instantiate (attackEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
				prefab.transform.parent = FirstPlayer.transform;
				FirstPlayer.increaseBuffTime = doubleAtkTime;
                FirstPlayer._hasAttackBuff = true;
				Destroy (prefab, doubleAtkTime);
			}
		}
	}

	/// <summary>
	/// Health bar use is refused at 100 or more, when the player is dead, or when
	/// currentHpBlockageNum is 12 or more. buxueTimes works like bulanTimes, with 6 ticks per bar.
	/// For example, 2 ticks done becomes -4, leaving 10 more ticks.
	/// </summary>
	private void ClickBloodBar()
	{
		if (int.Parse(bloodNum.Text) < 100 && FirstPlayer._hitPoint > 0f && playerattributeTex.currentHpBlockageNum < 12) 
		{
			if (int.Parse (bloodNum.Text) == 0) {
				ShowBloodCoinPanel ();
			} else {
				bloodNum.Text = (int.Parse (bloodNum.Text) - 1).ToString ();
				ShopData.Instance.ConsumeOnceHealthBar ();
				_bloodEffect = Instantiate (bloodEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
				_bloodEffect.transform.parent = FirstPlayer.transform;
				Destroy (_bloodEffect, 3.5f);
				buxueTimes = canBloodInjection ? buxueTimes - 6 : 0;
				canBloodInjection = true;
			}
        }
	}

	/// <summary>
	/// Hides the movement joystick and zeroes its input so the player does not keep moving from a
	/// stale stick position.
	/// </summary>
	private void ResumeJoy()
	{
		PlayerLogicManager.Instance ().moveJoyLeft.SetActive (false);
		PlayerLogicManager.Instance ().moveJoystick.Position = Vector2.zero;
	}

	/// <summary>
	/// Each Show*Panel hides the joystick and freezes game time with Time.timeScale = 0; the
	/// matching Hide* call must run to restore time to 1 and bring the joystick back.
	/// </summary>
	private void ShowBloodCoinPanel()
	{
		PlayerLogicManager.Instance ().moveJoyLeft.SetActive (false);
		Time.timeScale = 0;
		bloodPanelMgr.ShowPanel ();
	}

	private void HideBloodCoinPanel()
	{
		PlayerLogicManager.Instance ().ResumeJoy();
		Time.timeScale = 1;
		bloodPanelMgr.HidePanel ();
	}

	/// <summary>
	/// The real-money path only records which bar was bought, in currentPurchaseMedic, and tags the
	/// store event as "MEDIC"; MedicHandler reads that tag. The panel closes without waiting for
	/// the purchase.
	/// </summary>
	private void PurchaseBloodWithMoney()
	{
		Debug.Log ("Purchase Blood With Money......");
		currentPurchaseMedic = "BLOOD";
		ZCStoreEventHandler.purchaseType = "MEDIC";
		ShopData.Instance.MoneyPurchase("packcoin_one");
		HideBloodCoinPanel ();
	}

	/// <summary>
	/// Takes 4000 coins and adds 10 health bars in ShopData, then updates both labels from the new
	/// balance returned in temp and the old bar count plus 10.
	/// </summary>
	private void PurchaseBloodWithCoin()
	{
		Debug.Log ("Purchase Blood With Coin......");
		int temp = 0;
		int needCoin = 4000;
		ShopData.Instance.ConsumeCoin(needCoin, out temp, false);
		ShopData.Instance.AddOnceHealthBar(10);
		moneyValue.Text = temp.ToString ();
		bloodNum.Text = (int.Parse (bloodNum.Text) + 10).ToString ();
		HideBloodCoinPanel ();
	}

	/// <summary>
	/// The panel's isMoneyPurchase flag picks between the store purchase and the coin purchase.
	/// </summary>
	private void PurchaseBlood()
	{
		if (bloodPanelMgr.isMoneyPurchase) {
			PurchaseBloodWithMoney ();
		} else {
			PurchaseBloodWithCoin ();
		}
	}

	private void ShowEnergyStonePanel()
	{
		PlayerLogicManager.Instance ().moveJoyLeft.SetActive (false);
		Time.timeScale = 0;
		energyPanelMgr.ShowPanel ();
	}

	private void HideEnergyStonePanel()
	{
		PlayerLogicManager.Instance ().ResumeJoy();
		Time.timeScale = 1;
		energyPanelMgr.HidePanel ();
	}

	private void PurchaseEnergyWithMoney()
	{
		Debug.Log ("Purchase Energy With Money ......");
		currentPurchaseMedic = "ENERGY";
		ZCStoreEventHandler.purchaseType = "MEDIC";
		ShopData.Instance.MoneyPurchase("packgem_one");
		HideEnergyStonePanel ();
	}

	/// <summary>
	/// Takes 40 stones for 5 energy bars and refreshes the stone label from the returned balance.
	/// </summary>
	private void PurchaseEnergyWithGem()
	{
		Debug.Log ("Purchase Energy With Gem ......");
		int temp = 0;
		int needStone = 40;
		ShopData.Instance.ConsumeStone(needStone, out temp, false);
		ShopData.Instance.AddOnceEnergyBar (5);
		diamandValue.Text = temp.ToString ();
		energyNum.Text = (int.Parse (energyNum.Text) + 5).ToString ();
		HideEnergyStonePanel ();
	}

	private void PurchaseEnergy()
	{
		if (energyPanelMgr.isMoneyPurchase) {
			PurchaseEnergyWithMoney ();
		} else {
			PurchaseEnergyWithGem ();
		}
	}

	private void ShowAttackStonePanel()
	{
		PlayerLogicManager.Instance ().moveJoyLeft.SetActive (false);
		Time.timeScale = 0;
		attackPanelMgr.ShowPanel ();
	}

	private void HideaAttackStonePanel()
	{
		PlayerLogicManager.Instance ().ResumeJoy();
		Time.timeScale = 1;
		attackPanelMgr.HidePanel ();
	}

	/// <summary>
	/// Uses the same store product as the energy purchase; only the recorded tag "ATTACK" tells
	/// MedicHandler which bar to grant.
	/// </summary>
	private void PurchaseAttackWithMoney()
	{
		Debug.Log ("Purchase Attack With Money .......");
		currentPurchaseMedic = "ATTACK";
		ZCStoreEventHandler.purchaseType = "MEDIC";
		ShopData.Instance.MoneyPurchase("packgem_one");
		HideaAttackStonePanel ();
	}

	/// <summary>
	/// Takes 40 stones for 5 attack bars, mirroring the energy purchase.
	/// </summary>
	private void PurchaseAttackWithGem()
	{
		Debug.Log ("Purchase Attack With Gem ......");
		int temp = 0;
		int needStone = 40;
		ShopData.Instance.ConsumeStone(needStone, out temp, false);
		ShopData.Instance.AddOncePowerBar (5);
		diamandValue.Text = temp.ToString ();
		attackNum.Text = (int.Parse (attackNum.Text) + 5).ToString ();
		HideaAttackStonePanel ();
	}

	private void PurchaseAttack()
	{
		if (attackPanelMgr.isMoneyPurchase) {
			PurchaseAttackWithMoney ();
		} else {
			PurchaseAttackWithGem ();
		}
	}

	/// <summary>
	/// Panels here are shown and hidden by moving them: local x 0 puts the panel on screen and x
	/// 6000 moves it out of view. The game stays paused while the panel is shown.
	/// </summary>
	private void ClickCoinjiaBtn()
	{
		PlayerLogicManager.Instance ().moveJoyLeft.SetActive (false);
		Time.timeScale = 0;
		buyCoinPanel.transform.localPosition = new Vector3(0, 0, -140);
	}

	private void ClickCoinCancelBtn()
	{
		buyCoinPanel.transform.localPosition = new Vector3(6000, 0, -140);
		PlayerLogicManager.Instance ().ResumeJoy();
		Time.timeScale = 1;
	}
	private void ClickStonejiaBtn()
	{
		PlayerLogicManager.Instance ().moveJoyLeft.SetActive (false);
		Time.timeScale = 0;
		buyStonePanel.transform.localPosition = new Vector3(0, 0, -140);
	}
	
	private void ClickStoneCancelBtn()
	{
		buyStonePanel.transform.localPosition = new Vector3(6000, 0, -140);
		PlayerLogicManager.Instance ().ResumeJoy();
		Time.timeScale = 1;
	}

	/// <summary>
	/// Hides the exit dialog if it is open, pauses, and moves the settings panel on screen;
	/// ClickResume undoes all three.
	/// </summary>
	private void ClickGameSet()
	{
		PlayerLogicManager.Instance ().moveJoyLeft.SetActive (false);
		if (Exit.activeSelf) {
			Exit.SetActive (false);
		}
		Time.timeScale = 0;
		GameSet.transform.localPosition = new Vector3(0, 0, 160); 
	}

	public Camera sceneCamera;
	private void ClickCamera()
	{
		ReSizeCamera ();
	}

	/// <summary>
	/// Toggles zoom on the current field of view: exactly 15 switches to far, and any other value
	/// switches to near.
	/// </summary>
	private void ReSizeCamera()
	{
		if (sceneCamera.fieldOfView == 15) {
			FarSize ();
		} else {
			NearSize ();
		}
	}

	/// <summary>
	/// With no saved value, or a saved 25, the camera starts far; any other saved value gives near.
	/// The chosen size is saved again.
	/// </summary>
	public void LoadCameraSize()
	{
		if (!PlayerPrefs.HasKey ("fieldOfView") || PlayerPrefs.GetInt ("fieldOfView") == 25) 
		{
			FarSize ();
		}
		else 
		{
			NearSize ();
		}
	}

	/// <summary>
	/// Saves the zoom to PlayerPrefs and scales cameraCub to match. On 4:3 and 3:2 screens it uses
	/// a narrower scale than on other ratios, and FarSize follows the same rule.
	/// </summary>
	private void NearSize()
	{
		sceneCamera.fieldOfView = 15;
		PlayerPrefs.SetInt ("fieldOfView", 15);
		if (UIUtils.GetScreenRatioIndex() == UIUtils.ScreenRatio.FOUR_THREE || UIUtils.GetScreenRatioIndex() == UIUtils.ScreenRatio.THREE_TWO) {
			cameraCub.localScale = new Vector3 (3.6f, 2.8f, 5);
		} else {
			cameraCub.localScale = new Vector3 (4.9f, 2.74f, 5);
		}
	}

	private void FarSize()
	{
		sceneCamera.fieldOfView = 25;
		PlayerPrefs.SetInt ("fieldOfView", 25);
		if (UIUtils.GetScreenRatioIndex() == UIUtils.ScreenRatio.FOUR_THREE || UIUtils.GetScreenRatioIndex() == UIUtils.ScreenRatio.THREE_TWO) {
			cameraCub.localScale = new Vector3 (7, 5, 5);
		} else {
			cameraCub.localScale = new Vector3 (8.2f, 5, 5);
		}
	}

	/// <summary>
	/// Swaps the settings panel for the exit dialog without touching Time.timeScale, so the game
	/// stays paused from ClickGameSet until ClickNO or ClickYES.
	/// </summary>
	private void ClickExit()
	{
		GameSet.transform.localPosition = new Vector3 (6000, 0, -20);
		Exit.SetActive (true);
		Exit.transform.localPosition = new Vector3 (0, 0, -20);
	}

	/// <summary>
	/// The current state is read from the label's textId, so it must be in line with what InitSound
	/// set. The new choice is saved through ShopData, and _enableSFX follows it.
	/// </summary>
	private void ClickSoundMa()
	{
		if (sound.textId == "SET_SOUND_ON") 
		{
			_enableSFX = false;
            sound.Text = Language.Get("SET_SOUND_OFF");
			sound.textId = "SET_SOUND_OFF";
			ShopData.Instance.CloseSound();
		} 
		else 
		{
			_enableSFX = true;
            sound.Text = Language.Get("SET_SOUND_ON");
			sound.textId = "SET_SOUND_ON";
			ShopData.Instance.OpenSound();
		}
	}

	/// <summary>
	/// Same toggle pattern for background music, driving SoundManager.EnableBGM and saving through
	/// ShopData.
	/// </summary>
	private void ClickMusicMa()
	{
		if (music.textId == "SET_MUSIC_ON") 
		{
			SoundManager.Instance.EnableBGM = false;
            music.Text = Language.Get("SET_MUSIC_OFF");
			music.textId = "SET_MUSIC_OFF";
			ShopData.Instance.CloseMusic();
		} 
		else 
		{
			SoundManager.Instance.EnableBGM = true;
            music.Text = Language.Get("SET_MUSIC_ON");
			music.textId = "SET_MUSIC_ON";
			ShopData.Instance.OpenMusic();
		}
	}
   
	private void ClickResume()
	{
		PlayerLogicManager.Instance ().ResumeJoy();
		Time.timeScale = 1;
		GameSet.transform.localPosition = new Vector3 (6000, 0, 0); 
	}

	private void ClickNO()
	{
		Time.timeScale = 1;
		PlayerLogicManager.Instance ().ResumeJoy();
		Exit.transform.localPosition = new Vector3 (6000, 0, -20);
	}

	/// <summary>
	/// Time scale is restored before leaving, because Time.timeScale is global and would otherwise
	/// keep the next scene frozen.
	/// </summary>
	private void ClickYES()
	{
		Time.timeScale = 1;
		GameGlobal.ReturnShop();
	}

	/// <summary>
	/// Copies coin, stone and bar counts from ShopData into the HUD labels; from then on the bar
	/// methods edit the labels and ShopData side by side.
	/// </summary>
	public void LoadIconInScene()
	{
		moneyValue.Text = ShopData.Instance.GetCoin (false).ToString ();
		diamandValue.Text = ShopData.Instance.GetStone (false).ToString ();
		bloodNum.Text = ShopData.Instance.GetHealthBarNum ().ToString ();
		energyNum.Text = ShopData.Instance.GetEnergyBarNum ().ToString ();
		attackNum.Text = ShopData.Instance.GetPowerBarNum ().ToString ();
	}
	
	public void RefreshMoneyValue()
	{
		moneyValue.Text = ShopData.Instance.GetCoin (false).ToString ();
	}
	
	public void RefreshDiamandValue()
	{
		diamandValue.Text = ShopData.Instance.GetStone (false).ToString ();
	}

	/// <summary>
	/// Staggers the wave's spawns 0.2 seconds apart: the first at 0.2, the second at 0.4 and so on.
	/// The count is raised at once so Update does not see an empty wave while the coroutines wait.
	/// These waits run on scaled time, so a pause delays them too.
	/// </summary>
	public void SpawnEnemy()
	{
		float spawnDelay = 0;
		foreach(Monster m in monsters[_nowWave])
		{
				spawnDelay = spawnDelay + 0.2f;
				_curentEnemyCount++;
				StartCoroutine (WaitTimeSpawnEnemy (m, spawnDelay));
		}
		// Only in Scene 1 Gate 1 at wave index 4, ControlManager's WhenFirstBossFound is called 4
		// seconds later.
		if (PlayerPrefs.GetInt ("Scene") == 1 && PlayerPrefs.GetInt ("Gate") == 1 && _nowWave == 4) 
		{
			StartCoroutine (WaitShowBigSkill (4f));
		}
	}

	private IEnumerator WaitTimeSpawnEnemy(Monster m ,float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		SpawnOnceEnemy (m);
	}

	private PlayerLogicManager FirstPlayer;

	/// <summary>
	/// Reuses a pooled enemy whose name is the monster name plus the "(Clone)" suffix Unity adds to
	/// instantiated copies and whose other-type matches OthersID. Otherwise it loads "Enemy/" plus
	/// the name from Resources. Either way all stats are then rewritten from the Monster data.
	/// </summary>
	private void SpawnOnceEnemy(Monster m)
	{
		GameObject prefab = null;
		EnemyController wanted = AllEnemys.Where (e => e.name == m.Name + "(Clone)" && (int)e._myOtherType == m.OthersID).FirstOrDefault ();
		if (wanted != null) {
			AllEnemys.Remove (wanted);
			prefab = wanted.gameObject;
			// A reused enemy is detached from any parent, moved to the spawn point and set to
			// layer 9.
			prefab.transform.parent = null;
			prefab.transform.position = new Vector3 (m.PositionX, m.PositionY, m.PositionZ);
			prefab.gameObject.layer = 9;
		} else {
			prefab = Instantiate (Resources.Load ("Enemy/" + m.Name), new Vector3 (m.PositionX, m.PositionY, m.PositionZ), Quaternion.identity) as GameObject;
		}

		EnemyController EnemyBehaviour = prefab.GetComponent<EnemyController> ();
		EnemyBehaviour._myType = (EnemyStatic.EnemyType)m.EnemyType;
		EnemyBehaviour._myOtherType = (EnemyStatic.EnemyOtherType)m.OthersID;
        EnemyBehaviour._myAttackType = (EnemyStatic.AttackType)m.AttackType;
        EnemyBehaviour._mySkillType = (EnemyStatic.SkillType)m.SkillType;
		EnemyBehaviour._myWeaponType = (EnemyStatic.WeaponType)m.WeaponType;
		EnemyBehaviour._hitPointMax = EnemyBehaviour._hitPoint = m.BloodValue;
		EnemyBehaviour.damage = m.PowerValue;
		EnemyBehaviour.exp = m.ExpValue;
		EnemyBehaviour.CoinPosi = m.CoinDropPL;
		EnemyBehaviour.CoinNum = m.CoinDropNum;
		// Idle distance depends on the wave: enemies in the first wave get 1, bosses in later
		// waves 30, and all others 1000.
		if (_nowWave == 0) 
		{
			EnemyBehaviour._idleDistance = 1f;
		} 
		else if (EnemyBehaviour._myType == EnemyStatic.EnemyType.BOSS) 
		{
			EnemyBehaviour._idleDistance = 30f;
		} 
		else 
		{
			EnemyBehaviour._idleDistance = 1000;
		}

		// * 生成单个敌人逻辑 *;
		if (!prefab.activeSelf) {
			prefab.SetActive (true);
			EnemyBehaviour.Start();
		}
	}

    /// <summary>
    /// Adds an enemy to the reuse pool at most once; SpawnOnceEnemy removes it again when it is
    /// reused.
    /// </summary>
    public void AddEnemyInAllEnemys(EnemyController want)
    {
        if (!AllEnemys.Contains(want))
        {
            AllEnemys.Add(want);
        }
    }

	/// <summary>
	/// Delays ControlManager's WhenFirstBossFound by waitTime seconds of scaled time.
	/// </summary>
	private IEnumerator WaitShowBigSkill(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		ControlManager.Instance ().WhenFirstBossFound ();
	}

    /// <summary>
    /// Static, so it outlives this object; Awake sets it back to false at each level start.
    /// </summary>
    public static bool IsMoneyTip = false;

    public AudioSource MoneySuccessAudio;

	// Update is called once per frame
	void Update () 
    {
		// Both timers count down only while positive, so they stop at or just below zero instead
		// of running further negative.
		if (waitTime > 0f) 
		{
			waitTime -= Time.deltaTime;
		}

		if (uiwaitTime > 0f) 
		{
			uiwaitTime -= Time.deltaTime; 
		}

		// The next wave comes only after its delay has passed and every enemy of the current wave
		// is gone. For example, with 3 waves, index 0 spawns in Awake; after resetNumbers moves
		// _nowWave to 1 and 2, Update spawns those. When _nowWave equals 3, the victory branch
		// runs instead.
		if (waitTime <= 0f && _curentEnemyCount == 0) 
		{
            if (_nowWave < _enemyWaves)
            {
				SpawnEnemy ();
			} 
            else if (victoryUI == null && FirstPlayer.HitPoint > 0f) 
            {
				FirstPlayer._canHurt = false;
				FirstPlayer._canShoot = false;
				victoryUI = Instantiate (Resources.Load ("Others/Victory"), new Vector3 (0, 0, 50), Quaternion.identity) as GameObject;
				victoryUI.transform.localScale = new Vector3 (0.6f, 0.6f, 1f);
				FirstPlayer.enabled = false;
				FirstPlayer.moveJoyLeft.SetActive (false);
			}
		}
		// The health potion heals 100 HP six times, once every 0.5 s, for 600 HP in all. The first
		// tick fires on the frame after use, because bloodTickTimer starts at 0.
		if (canBloodInjection) 
		{
			bloodTickTimer -= Time.deltaTime;
			if (bloodTickTimer <= 0f) 
			{
				FirstPlayer.HitPoint = FirstPlayer.HitPoint + 100f;
				buxueTimes = buxueTimes + 1;
				if (buxueTimes == 6)
				{
					canBloodInjection = false;
					bloodTickTimer = 0f;
					buxueTimes = 0;
					Destroy (_bloodEffect);
				} 
				else 
				{
					bloodTickTimer = 0.5f;
				}
			}
		}
		
		// Each tick adds 10% of the maximum energy every 0.5 seconds, so one full run of 10 ticks
		// adds the whole maximum. The timer is reset to 0 at the end so the next run's first tick
		// fires on the following frame.
		if (canEnergyInjection) 
		{
			energyTickTimer -= Time.deltaTime;
			if (energyTickTimer <= 0f) 
			{
				FirstPlayer.EnergyPoint = FirstPlayer.EnergyPoint + FirstPlayer.EnergyPointMax * 0.1f;
				bulanTimes = bulanTimes + 1;
				if (bulanTimes == 10)
				{
					canEnergyInjection = false;
					energyTickTimer = 0f;
					bulanTimes = 0;
					Destroy (_energyEffect);
				} 
				else 
				{
					energyTickTimer = 0.5f;
				}
			}
		}

		// Uses a strict less-than, so with the default 1-second interval energy rises by 2 about
		// once per second, clamped to EnergyPointMax.
		energyRecoverTimer -= Time.deltaTime;
		if (energyRecoverTimer < 0) 
		{	
			FirstPlayer.EnergyPoint += energyRecoverDelta;
			if (FirstPlayer.EnergyPoint > FirstPlayer.EnergyPointMax) 
			{
				FirstPlayer.EnergyPoint = FirstPlayer.EnergyPointMax;
			}
			energyRecoverTimer = energyRecoverSpaceTime;
		}

	}

	/// <summary>
	/// Grants the bar recorded by the last real-money bar purchase: BLOOD runs
	/// PurchaseBloodWithCoin, ENERGY runs PurchaseEnergyWithGem and ATTACK runs
	/// PurchaseAttackWithGem. The tag is then cleared, so a repeated call falls through to the
	/// default and does nothing.
	/// </summary>
	public void MedicHandler()
	{
		switch(currentPurchaseMedic)
		{
			case "BLOOD":
				PurchaseBloodWithCoin();
				break;
			case "ENERGY":
				PurchaseEnergyWithGem();
				break;
			case "ATTACK":
				PurchaseAttackWithGem();
				break;
			default:
				break;
		}
		
		currentPurchaseMedic = string.Empty;
	}

	/// <summary>
	/// Injection state: canBloodInjection and canEnergyInjection mark a running refill, the tick
	/// timers space the ticks 0.5 seconds apart, and buxueTimes and bulanTimes count ticks toward 6
	/// and 10.
	/// </summary>
	private bool canBloodInjection = false;
    private float bloodTickTimer =0f;
    private int buxueTimes = 0;
    private float energyTickTimer =0f;
    private int bulanTimes = 0;
  
  private FollowTransform cameraFollow;
  private bool canEnergyInjection = false;

    /// <summary>
    /// Index into monsters of the current wave; set to 0 in InitEnemy and raised only by
    /// resetNumbers.
    /// </summary>
    private int _nowWave;
	private float uiwaitTime = 0f;
	private float waitTime = 0f;

    private GameObject MAP;
	private MapInfo mapinfo;
    private GameObject mapInScene;
	/// <summary>
	/// Set only by the real-money bar purchases and cleared by MedicHandler.
	/// </summary>
	private string currentPurchaseMedic;
}

/*
 * Drives the shop scene's menu: choosing the opening tab, the music and sound toggles, the daily
 * bonus, the top-up prompts and the scrolling buy lists. Start picks the first panel from the
 * "GoShop" preference and then resets it to 0. Tab clicks go through GoPanel, which records the
 * open tab in SelectedTab. The category methods call SetItemList, which builds rows of
 * BuyItemEvent prefabs from ShopData lists. LoadedCart is shared by the list builders and the bar
 * purchases and marks which lists are already built, so a built list is only re-shown rather than
 * rebuilt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ClickOnMe : MonoBehaviour{

	public GameObject FloorList;
	public GameObject Panel1;
	/// <summary>
	/// The list currently on show; SetItemList points it at the entry of Tab for the chosen
	/// category before filling it.
	/// </summary>
	public UIScrollList Buylist;
	
	public GameObject BuyWeaponItemPrefab;
	public GameObject BuyItemPrefab;
	public GameObject BuyConsumableItemPrefab;
	public GameObject BuyOnceConsumableItemPrefab;
	public GameObject MoenyItemBuyClickPrefab;
	public GameObject BuyCrystalItemPrefab;
	public GameObject LanguageList;
	/// <summary>
	/// Indexed by (int)ShopItem, so the order of this array has to follow the enum; ShopTabButtons
	/// shares the same index.
	/// </summary>
	public UIScrollList[] Tab;
	public UIPanelTab[] ShopTabButtons;
	public SpriteText LblMusic;
	public SpriteText LblSound;
	public GameObject BackMusic;
	public GameObject BackSound;
	public SpriteText LblHealthBar;
	public SpriteText LblPowerBar;
	public SpriteText LblEnergyBar;
	public UIPanelManager UIPanelManager;
	public GameObject Tip;
	public GameObject healthboost;
	public GameObject energyboost;
	public GameObject powerboost;
	public GameObject Controller;
	public GameObject newWeapontTip;
	public GameObject levelTip;
	/// <summary>
	/// Set in Start when the scene was entered with "GoShop" equal to 3; it then suppresses the
	/// first-shop tutorial.
	/// </summary>
	private bool IsGameGateList;
	
	//IAP
	private string currentPurchaseItem; //For IAP dialog
	//IAP End
	//Static
	private static ClickOnMe clickevent;
	public GameObject FirstShop;
	public GameObject FirstSkill;
	public GameObject FirstGun;
	public GameObject FirstAccessory;

	
	/// <summary>
	/// Name of the open tab object, such as "Tab2"; GoPanel compares against it to skip a switch to
	/// the tab already open.
	/// </summary>
	private string SelectedTab;
	public GameObject Today;
	public int SelectW;
	private bool SelectedTab5; //Are we selectig a tab 5?
	/// <summary>
	/// Per-category flag indexed by (int)ShopItem: 1 means the list is built, and SetItemList then
	/// only re-shows it. Writing 0 forces the next visit to rebuild it.
	/// </summary>
	public int[] LoadedCart = new int[5];
	/// <summary>
	/// Per-category flag indexed by (int)ShopItem. In SetItemList an entry of 1 picks the money
	/// prefab for Bank and the consumable prefab for any other category.
	/// </summary>
	public int[] IsConsumableItem = new int[5] {0,0,0, 1, 1};
	/// <summary>
	/// Found on first access by the scene object named "ClickEvent" and cached in clickevent; a
	/// second null check inside the lock keeps two callers from both running the lookup.
	/// </summary>
	public static ClickOnMe Instance{
		get{
			if(clickevent == null)
			{
				// Fix For Iphone Single Thread Can Not Lock Object
				lock(typeof(ClickOnMe))
				{
					if(clickevent == null)
					{
						clickevent = GameObject.Find("ClickEvent").GetComponent<ClickOnMe>();
					}
				}
			}
			return clickevent;
		}
	}

	void OnDestroy () 
	{ 
		// Clearing the cache makes the next scene's first access look the object up again instead
		// of holding a destroyed component.
		clickevent = null;
	}
	/// <summary>
	/// Start order matters: GoShop always runs first, so the weapons list is built and SelectedTab
	/// is "Tab2" before the GoShop preference can move the player to the skill tab or the gate
	/// list.
	/// </summary>
	void Start () {
		GameGlobal.currentSceneName = "Shop";

		if(GameGlobal.IsFirstOpen()){
			PlayerPrefs.SetInt("FirstOpen" , 1);
		}
		if(PlayerPrefs.GetInt("GoShop")==3)//游戏闯关失败，点击返回商店
		{
			IsGameGateList = true;
		}
		else
		{
			IsGameGateList = false;
		}
		// Panel1 and the panel manager are replaced by scene lookups here, whatever the inspector
		// held.
		Panel1 = GameObject.Find("Panel1");
		this.UIPanelManager = GameObject.Find("PanelList").GetComponent<UIPanelManager>();
		// The saved music setting is applied first. In HeGameHandler mode the block below then
		// overrides it and writes the result back through OpenMusic or CloseMusic.
		if(!ShopData.Instance.IsMusicOn()){
			BackMusic.gameObject.SetActive(false);
			LblMusic.Text =  Language.Get("SET_MUSIC_OFF");
			LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_OFF");
		}else{
			BackMusic.gameObject.SetActive(true);
			LblMusic.Text =  Language.Get("SET_MUSIC_ON");
			LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_ON");
		}
		if(HeGameHandler.isHeGameMode) {
			if(HeGameHandler.isBackgroundMusicOn) {
				BackMusic.gameObject.SetActive(true);
				ShopData.Instance.OpenMusic();
				LblMusic.Text =  Language.Get("SET_MUSIC_ON");
				LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_ON");
			}else{
				BackMusic.gameObject.SetActive(false);
				ShopData.Instance.CloseMusic();
				LblMusic.Text =  Language.Get("SET_MUSIC_OFF");
				LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_OFF");
			}
		}
		if(!ShopData.Instance.IsSoundOn()){
			BackSound.gameObject.SetActive(false);
			LblSound.Text =  Language.Get("SET_SOUND_OFF");
			LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_OFF");
		}else{
			BackSound.gameObject.SetActive(true);
			LblSound.Text =  Language.Get("SET_SOUND_ON");
			LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_ON");
		}
		// Fills the three bar counters from ShopData before any list is built.
		ReShowBar();
		
		GoShop();
		// A "GoShop" value of 2 opens the skill tab and 3 opens the gate list. Any other stored
		// value leaves the shop tab that GoShop just opened, which may show the first-shop
		// tutorial.
		if(PlayerPrefs.HasKey("GoShop")){
			if(PlayerPrefs.GetInt("GoShop") == 2){
				
				GoSkill();
				if(SelectedTab == "Tab3"&&ShopData.Instance.IsFirstOpen(TutorialName.FirstSkill)){
					FirstSkill.gameObject.SetActive(true);
				}
			}else if(PlayerPrefs.GetInt("GoShop") == 3){
				//return from MainScean(Failed or Passed the level)
				GoGate();
			}else{
				
				if(SelectedTab == "Tab2"&&!IsGameGateList&&ShopData.Instance.IsFirstOpen(TutorialName.FirstShop)){
					FirstShop.gameObject.SetActive(true);
				}
			}	
		}
		// Reset so that a later plain load of the scene opens on the shop tab.
		PlayerPrefs.SetInt("GoShop",0);
		
		// After a win, the new-weapon tip appears when the cleared gate is the one just below the
		// highest gate and that gate is odd and above 3. For example, max 5 and current 4 shows
		// it, while max 4 or max 3 does not.
		if(GameGlobal.isVictory){
			int i = ShopData.Instance.GetMaxGate();
			if(GameGlobal.currentGate == i-1 && i % 2 != 0 && i>3){
				newWeapontTip.SetActive(true);
				
			}
		}
		
	}

	/// <summary>
	/// Opens the level-select panel. If no "Scene" key is stored yet, Scene and Gate both start at
	/// 1.
	/// </summary>
	private void GoGate(){
		if(!PlayerPrefs.HasKey("Scene")){
			PlayerPrefs.SetInt("Scene",1);
			PlayerPrefs.SetInt("Gate",1);
		}
		GoPanel("Tab5");
		ShowFloor();
		ControllerChallege Cc = Controller.GetComponent<ControllerChallege>();
  		// Runs after ShowFloor has set the Tab5 flags.
  		Cc.FloorBind(true);
	}
	private void ReShowBar(){
		this.LblHealthBar.Text = ShopData.Instance.GetHealthBarNum().ToString();
		this.LblEnergyBar.Text = ShopData.Instance.GetEnergyBarNum().ToString();
		this.LblPowerBar.Text = ShopData.Instance.GetPowerBarNum().ToString();
	}
	
	/// <summary>
	/// Shows the top-up dialog. GenerateTipText also stores the product code in
	/// currentPurchaseItem, so TipShow has to run before TipBuyYes.
	/// </summary>
	public void TipShow(string type,int pricedif){
		Tip.gameObject.SetActive(true);
		SpriteText LblText =Tip.transform.Find("TipText").GetComponentInChildren<SpriteText>();
		LblText.Text = GenerateTipText(type,pricedif);
	}
	
	/// <summary>
	/// Maps a shortfall to the smallest pack that covers it. Any value below a bound takes that
	/// bound's pack; for example, a coin shortfall of 2500 picks 4000 coins for 3 units of money.
	/// </summary>
	private string GenerateTipText(string type,int pricedif){
		string Tipstr = string.Empty;
		int Needrmb = 0;
		int Pay_Coin = 0;
		int Pay_Gem = 0;
			
		// A type of exactly "COIN" uses the coin table, and every other type uses the gem table.
		if(string.Compare(type,"COIN") == 0){
			
			if(pricedif < 1000){
				Pay_Coin = 1000;
				Needrmb = 1;
				currentPurchaseItem = "packcoin_zero";
			}
			else if(pricedif < 4000){
				Pay_Coin = 4000;
				Needrmb = 3;
				currentPurchaseItem = "packcoin_one";
			}
			else if(pricedif < 8000){
				Pay_Coin = 8000;
				Needrmb= 5;
				currentPurchaseItem = "packcoin_two";
			}
			else if(pricedif < 20000){
				Pay_Coin = 20000;
				Needrmb = 10;
				currentPurchaseItem = "packcoin_three";
			}
			else if(pricedif < 35000){
				Pay_Coin = 35000;
				Needrmb = 15;
				currentPurchaseItem = "packcoin_four";
			}
			else if(pricedif < 50000){
				Pay_Coin = 50000;
				Needrmb = 20;
				currentPurchaseItem = "packcoin_five";
			}
			// At 50000 coins or more no branch matches, so both numbers stay 0 and
			// currentPurchaseItem keeps whatever value it had before.
			Tipstr = string.Format("金币数量不足，花费 {0} 元购买 {1} 金币!",Needrmb, Pay_Coin);
		}else{
			// Gem bounds run 10, 40, 80, 200, 350 and 500, mirroring the coin tiers. A shortfall
			// of 500 or more leaves the amounts at 0 here as well.
			if(pricedif < 10){
				Pay_Gem = 10;
				Needrmb = 1;
				currentPurchaseItem = "packgem_zero";
			}else if(pricedif < 40){
				Pay_Gem = 40;
				Needrmb = 3;
				currentPurchaseItem = "packgem_one";
			}
			else if(pricedif < 80){
				Pay_Gem = 80;
				Needrmb= 5;
				currentPurchaseItem = "packgem_two";
			}
			else if(pricedif < 200){
				Pay_Gem = 200;
				Needrmb = 10;
				currentPurchaseItem = "packgem_three";
			}
			else if(pricedif < 350){
				Pay_Gem = 350;
				Needrmb = 15;
				currentPurchaseItem = "packgem_four";
			}
			else if(pricedif < 500){
				Pay_Gem = 500;
				Needrmb = 20;
				currentPurchaseItem = "packgem_five";
			}
			Tipstr = string.Format("宝石数量不足，花费 {0} 元购买 {1} 宝石!",Needrmb, Pay_Gem);

		}
		return Tipstr;
	}
	public void TipBuyYes(){
		Tip.gameObject.SetActive(false);
		Debug.Log("CurrentPurchaseItem: "+currentPurchaseItem);
		// Buys whichever product the last GenerateTipText call chose.
		ShopData.Instance.MoneyPurchase(currentPurchaseItem);
	}
	public void TipBuyNo(){
		Tip.gameObject.SetActive(false);
	}
	/// <summary>
	/// Closing the new-weapon tip also jumps to the shop tab's weapons list.
	/// </summary>
	public void NewWeaponTip(){
		newWeapontTip.SetActive(false);
		
		GoShop();
	}
	private void CloseLevelTip(){
		levelTip.SetActive(false);
	}
	/// <summary>
	/// Records Weapons in the "SelectedTab" preference and builds or re-shows the weapons list.
	/// </summary>
	public void GoShop(){
		
		GoPanel("Tab2");
		
		PlayerPrefs.SetInt("SelectedTab",(int)ShopItem.Weapons);
		SetItemList(ShopItem.Weapons);
	}
	public void GoSkill(){
		GoPanel("Tab3");
	}
	public void GoGame(){
		GoPanel("Tab1");
	}
	/// <summary>
	/// Re-selects the bank list without switching panels; Clicked calls it when Tab6 was tapped.
	/// </summary>
	public void GoBank(){
		
		SetItemList(ShopItem.Bank);
	}
	
	/// <summary>
	/// Does nothing when the requested tab is already open. Otherwise it dismisses the current
	/// panel, then calls Start on the target tab directly before setting its Value and state, and
	/// finally records the name.
	/// </summary>
	private void GoPanel(string pname){
		if(SelectedTab == pname){
			return;
		}
		this.UIPanelManager.Dismiss();
		UIPanelTab ctab = GetTab(pname);
		ctab.Start();
		ctab.Value = true;
		ctab.SetState(0);
		SetTab(pname);
	}
	
	/// <summary>
	/// Looks the tab up by child name under "TabList" on each call.
	/// </summary>
	private UIPanelTab GetTab(string pname){
		return GameObject.Find("TabList").transform.FindChild(pname).GetComponent<UIPanelTab>();
	}
	
	private UIPanelTab GetBuyTab(string pname){
		return GameObject.Find("BuyTypeList").transform.FindChild(pname).GetComponent<UIPanelTab>();
	}
	
	/// <summary>
	/// Toggles music based on whether the BackMusic indicator is active, so the indicator, ShopData
	/// and the localized label change together.
	/// </summary>
	public void Music(){
		if(BackMusic.gameObject.activeSelf){
			BackMusic.gameObject.SetActive(false);
			ShopData.Instance.CloseMusic();
			LblMusic.Text =  Language.Get("SET_MUSIC_OFF");
			LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_OFF");
		}else{
			BackMusic.gameObject.SetActive(true);
			ShopData.Instance.OpenMusic();
			LblMusic.Text =  Language.Get("SET_MUSIC_ON");
			LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_ON");
		}
	}

	/// <summary>
	/// The tap sound plays only when sound is turned on, before the setting is saved.
	/// </summary>
	public void Sound(){
		if(BackSound.gameObject.activeSelf){
			BackSound.gameObject.SetActive(false);
			ShopData.Instance.CloseSound();
			LblSound.Text =  Language.Get("SET_SOUND_OFF");
			LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_OFF");
		}else{
			BackSound.gameObject.SetActive(true);	
			ShopInit.Instance.SoundShopTap.Play();
			ShopData.Instance.OpenSound();
			LblSound.Text =  Language.Get("SET_SOUND_ON");
			LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_ON");
		}
	}
	
	public void SetLanguage(){
		LanguageList.SetActive(true);
	}
	/// <summary>
	/// Opens panel Tab6 and then the bank list.
	/// </summary>
	public void ShowBank(){
		GoPanel("Tab6");
		SetItemList(ShopItem.Bank);
	}
	/// <summary>
	/// Hides all four first-time tutorial overlays; most tab and category handlers call it before
	/// showing their own.
	/// </summary>
	public void HideFirst(){
		FirstAccessory.SetActive(false);
		FirstGun.SetActive(false);
		FirstShop.SetActive(false);
		FirstSkill.SetActive(false);
	}
	public void ShareGame(){
		HideFirst();
		// Goes through the static Instance, which returns this same component once it is cached.
		ClickOnMe.Instance.Buylist.ScrollPosition = 0.6f;
	}
	private void SetTab(string pname){
		SelectedTab = pname;
	}
	/// <summary>
	/// The tab name comes from the focused UI object. A tap on Tab1 right after ShowFloor set
	/// SelectedTab5 goes through GoGame, before the tab is stored, so GoGame still switches the
	/// panel; the flag clears on any focused tap.
	/// </summary>
	private void Clicked(){
		// The tutorial checks below use whichever tab name is current after the focus update,
		// whether or not anything was focused.
		HideFirst();
		ShopInit.Instance.HideTryTip();
		if(UIManager.instance.FocusGameObject != null){
			if(SelectedTab5&&UIManager.instance.FocusGameObject.name == "Tab1"){
				GoGame();
			}
			SelectedTab = UIManager.instance.FocusGameObject.name;
			SetTab(SelectedTab);
			SelectedTab5 = false;
		}
		
		if(SelectedTab == "Tab3"&&ShopData.Instance.IsFirstOpen(TutorialName.FirstSkill)){
			FirstSkill.gameObject.SetActive(true);
		}
		if(SelectedTab == "Tab2"&&ShopData.Instance.IsFirstOpen(TutorialName.FirstShop)){
			FirstShop.gameObject.SetActive(true);
		}
		// A tap on the bank tab also makes sure the bank list is the one on show.
		if(SelectedTab=="Tab6")
			GoBank();
		
	}
	/// <summary>
	/// Pays the daily reward for the stored "daycount": days 1 to 7 each give a fixed reward.
	/// </summary>
	public void HideToday(){
		Today.SetActive(false);
		switch(PlayerPrefs.GetInt("daycount")){
		case 1:
			ShopInit.Instance.BuyCoin(500);
			break;
		case 2:
			ShopData.Instance.AddOnceHealthBar(5);
			break;
		case 3:
			ShopInit.Instance.BuyCoin(1000);
			break;
		case 4:
			ShopData.Instance.AddOnceEnergyBar(10);
			break;
		case 5:
			ShopInit.Instance.BuyStone(20);
			break;
		case 6:
			ShopData.Instance.AddOncePowerBar(15);
			break;
		case 7:
			ShopInit.Instance.BuyCoin(5000);
			break;
		}
		// Every day past 7 gives 30 stones, while 0 or a negative count gives nothing. The player
		// model is shown again and the bonus is logged in every case.
		if(PlayerPrefs.GetInt("daycount") > 7){
			ShopInit.Instance.BuyStone(30);
		}
		
		GameObject.FindWithTag("ShowPlayerMgr").GetComponent<ShowPlayerManage>().SetPlayerVisible(true);
		AnalyticsEventHandler.Instance.DailyBonus();
	}
	/// <summary>
	/// Sets Tab5 on and puts Tab1 in state 0 without going through GoPanel, so SelectedTab keeps
	/// its old value. The SelectedTab5 flag lets Clicked run GoGame on the next Tab1 tap.
	/// </summary>
	public void ShowFloor(){
		GetTab("Tab5").Value = true;
		GetTab("Tab1").SetState(0);
		SelectedTab5 = true;
	}
	
	/////SetBuyList
	public void Weapons(){
		
		
		PlayerPrefs.SetInt("SelectedTab",(int)ShopItem.Weapons);
		SetItemList(ShopItem.Weapons);
	}
	/// <summary>
	/// The gun tutorial shows only until ShopData marks FirstGun as seen.
	/// </summary>
	public void Guns(){
		HideFirst();
		if(ShopData.Instance.IsFirstOpen(TutorialName.FirstGun)){
			FirstGun.gameObject.SetActive(true);
		}
		
		
		PlayerPrefs.SetInt("SelectedTab",(int)ShopItem.Guns);
		SetItemList(ShopItem.Guns);
	}
	
	public void PowerUps(){
		HideFirst();
		PlayerPrefs.SetInt("SelectedTab",(int)ShopItem.PowerUps);
		SetItemList(ShopItem.PowerUps);
	}
	
	/// <summary>
	/// The crystal list uses the Accessory category and its own builder, SetAccessoryList.
	/// </summary>
	public void Crystal(){
		HideFirst();
		if(ShopData.Instance.IsFirstOpen(TutorialName.FirstAccessory)){
			FirstAccessory.gameObject.SetActive(true);
		}
		
		PlayerPrefs.SetInt("SelectedTab",(int)ShopItem.Accessory);
		SetItemList(ShopItem.Accessory);
	}
	
	public void Bank(){
		HideFirst();
		PlayerPrefs.SetInt("SelectedTab",(int)ShopItem.Bank);
		SetItemList(ShopItem.Bank);
	}
	/// <summary>
	/// Bars are capped at 99. The stone price is charged through ConsumeStone and a bar is added
	/// only when that returns true.
	/// </summary>
	private void BuyPowerBar(){
		if(ShopData.Instance.GetPowerBarNum()<99)
			if(ShopInit.Instance.ConsumeStone(ShopData.Instance.GetPowerBarPrice())){
				ShopData.Instance.AddOncePowerBar(1);
				LblPowerBar.Text = ShopData.Instance.GetPowerBarNum().ToString();
				// Marks the power-up list as unbuilt so its "Own:" counts are rebuilt on the next
				// visit.
				LoadedCart[(int)ShopItem.PowerUps] = 0;
		}
	}
	private void BuyEnergyBar(){
		if(ShopData.Instance.GetEnergyBarNum()<99)
		if(ShopInit.Instance.ConsumeStone(ShopData.Instance.GetEnergyBarPrice())){
			ShopData.Instance.AddOnceEnergyBar(1);
			LblEnergyBar.Text = ShopData.Instance.GetEnergyBarNum().ToString();
		LoadedCart[(int)ShopItem.PowerUps] = 0;
		}
	}
	/// <summary>
	/// Health bars are paid in coins, while power and energy bars are paid in stones.
	/// </summary>
	private void BuyHealthBar(){
		if(ShopData.Instance.GetHealthBarNum()<99)
		if(ShopInit.Instance.ConsumeCoin(ShopData.Instance.GetHealthBarPrice())){
			ShopData.Instance.AddOnceHealthBar(1);
			LblHealthBar.Text = ShopData.Instance.GetHealthBarNum().ToString();
		LoadedCart[(int)ShopItem.PowerUps] = 0;
		}
	}
	
	/// <summary>
	/// Scrolls the list near its top after the delay; SetItemList uses this when it re-shows a list
	/// that is already built.
	/// </summary>
	private IEnumerator WaitBuyList(float waitTime) {
    	yield return new WaitForSeconds(waitTime);
    	Buylist.ScrollListTo(0.005f);
	}
	/// <summary>
	/// Picks the category's list, then either re-shows it if LoadedCart says it is built or fills
	/// it from ShopData. PowerUps and Accessory hand off to their own builders.
	/// </summary>
	private void SetItemList(ShopItem itemtype){
		ShopInit.Instance.HideTryTip();
		if(itemtype != ShopItem.Bank ) //bank have no tabs
		{
			// Hides every list but the last entry of Tab and greys their buttons, then shows the
			// chosen one. ShopTabButtons needs at least Tab.Length - 1 entries.
			for (int i=0;i<Tab.Length-1;i++)
			{
				Tab[i].gameObject.SetActive(false);
				ShopTabButtons[i].SetState(1);
			}	
			ShopTabButtons[(int)itemtype].SetState(0);
			Buylist	= Tab[(int)itemtype];
			Buylist.gameObject.SetActive(true);
		}
		else
		{
			// Bank only switches the list reference; the other lists and the tab buttons keep
			// their state.
			Buylist = Tab[(int)itemtype];
		}

		// When the list is already built, the equipped weapon or gun is shown in hand again before
		// the delayed scroll.
		if(LoadedCart[(int)itemtype] == 1){

			if(itemtype == ShopItem.Weapons){
				
				ShopInit.Instance.ShowWeaponInHand();
			}
			if(itemtype == ShopItem.Guns){
				ShopInit.Instance.ShowGunInHand();
			}
	         StartCoroutine(WaitBuyList(.1f));
				return;
		}
		
		// Empty defaults let categories that don't fill every array pass the ItemDetail length
		// check and the ConsumePrice emptiness check below.
		string[] ItemName = new string[0];
		string[] ItemDetail = new string[0];
		string[] ConsumePrice = new string[0];
		string[] StonePrice = new string[0];
		string[] Damage = new string[0];	 
		string[] ItemCount = new string[0];
		string[] id = new string[0];
		string[] CoinPrice = new string[0];
		string[] ImageName = new string[0];
		string[] itemLevel = new string[0];
		string[] RmbPrice = new string[0];
		string[] BankRMB = new string[0];
		
		string EquipName = string.Empty;
		
		ArrayList MyWeapon = new ArrayList();
		ArrayList Equip = new ArrayList();
		switch(itemtype){
		case ShopItem.Weapons:
			ItemName = ShopData.Instance.WeaponNameList(out ItemDetail,out ConsumePrice,out StonePrice,out Damage,out CoinPrice,out id,out itemLevel);
			ShopData.Instance.GetMyWeaponList(out MyWeapon,out Equip);
			EquipName = ShopInit.Instance.GetWeaponInHand().ToString();
			break;
		case ShopItem.Guns:
			ItemName = ShopData.Instance.GunNameList(out ItemDetail,out ConsumePrice,out StonePrice,out Damage,out CoinPrice,out id,out itemLevel);
			ShopData.Instance.GetMyGunList(out MyWeapon,out Equip);
			EquipName = ShopInit.Instance.GetGunInHand().ToString();
			break;
		case ShopItem.PowerUps:
			SetPowerupList(Buylist,(int)itemtype);
			return;
		case ShopItem.Accessory:
			SetAccessoryList(Buylist,(int)itemtype);
			return;
		case ShopItem.Bank:
			ItemName = ShopData.Instance.BankNameList(out ItemDetail,out BankRMB,out RmbPrice,out ItemCount);
			break;
		// Any other category is treated like Weapons but without an equipped name.
		default:
			ItemName = ShopData.Instance.WeaponNameList(out ItemDetail,out ConsumePrice,out StonePrice,out Damage,out CoinPrice,out id,out itemLevel);
			ShopData.Instance.GetMyWeaponList(out MyWeapon,out Equip);
			break;
			
		}
		
		// The flag is set before the rows are built; PowerUps and Accessory set it in their own
		// builders.
		LoadedCart[(int)itemtype] = 1;
		Buylist.ClearList(true);
		
		
		// The rows are built two items per container, the first at y 107 and the second at -107.
		// The outer loop stops once n reaches the item count; for example, 5 items give containers
		// of 2, 2 and 1, and the loop ends at i = 3.
		float YPos = 107;
		int n =0;
		bool IsMy = false;
	    for (int i=0;i<ItemName.Length;i++)
		{
			if(n==ItemName.Length){
				break;
			}
			GameObject container = new GameObject("BtnContainer");
			container.AddComponent("UIListItemContainer");
			for(int j=0;j<2;j++){
				if(n==ItemName.Length){
					break;
				}
				
				if(j == 1){
					
					YPos =-107;
				}else{
					YPos = 107;
				}
				
				GameObject newObj;
				
				// Weapons and Guns use the weapon prefab unless their consumable flag is 1, and
				// any other category uses the plain item prefab.
				if(IsConsumableItem[(int)itemtype] == 1){
					if(itemtype == ShopItem.Bank){
						newObj =(GameObject) Instantiate(MoenyItemBuyClickPrefab,new Vector3(0f,YPos,0f),Quaternion.identity); 	
					}
					else{
						newObj =(GameObject) Instantiate(BuyConsumableItemPrefab,new Vector3(0f,YPos,0f),Quaternion.identity); 	
					}
				}else if(itemtype == ShopItem.Weapons || itemtype == ShopItem.Guns){
					newObj =(GameObject) Instantiate(BuyWeaponItemPrefab,new Vector3(0f,YPos,0f),Quaternion.identity); 	
				}else{
					newObj =(GameObject) Instantiate(BuyItemPrefab,new Vector3(0f,YPos,0f),Quaternion.identity); 	
				}
				
				// Parenting to the container groups both items into one scroll-list entry.
				newObj.transform.parent = container.transform;
				
				BuyItemEvent buyItemEvent = newObj.GetComponent<BuyItemEvent>();
				// Non-bank items load their picture by item name under the category folder and
				// switch to display 0. Bank pictures are loaded by position, numbered from 1.
				if(itemtype != ShopItem.Bank){
					if(itemtype == ShopItem.Weapons){
					buyItemEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Weapons/"+ItemName[n]) as Texture;
					}else if(itemtype == ShopItem.Guns){
						buyItemEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Guns/"+ItemName[n]) as Texture;	
					}
					buyItemEvent.Switch(0);
				}else{
					buyItemEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Bank/" + (n+1)) as Texture;
				}
				buyItemEvent.IndexName = ItemName[n];
				buyItemEvent.textHandler.SetOneTextIndex(buyItemEvent.IndexName);
				buyItemEvent.ItemName.Text = Language.Get(ItemName[n]);
				// Descriptions are set only when the category supplied a detail array.
				if(ItemDetail.Length>0)
					buyItemEvent.ItemDes.Text = ItemDetail[n];
				
				if(itemtype == ShopItem.Weapons || itemtype == ShopItem.Guns){

					buyItemEvent.LblMaxCount.Text = "1";	
					// An unlock level above the player's highest gate shows the lock. Otherwise
					// the new badge shows only when the id is not among the owned weapons or guns.
					buyItemEvent.unlockLevel = StringToInt(itemLevel[n]);
					if(buyItemEvent.unlockLevel > ShopInit.Instance.MaxGate){
						buyItemEvent.ImgLock.gameObject.SetActive(true);
					}else{
						buyItemEvent.ImgLock.gameObject.SetActive(false);
						if(!MyWeapon.Contains(id[n]))
						buyItemEvent.ImgNew.gameObject.SetActive(true);
						else				
						buyItemEvent.ImgNew.gameObject.SetActive(false);
					}
					// The coin price goes into the buy button's Data, and the object is named by
					// id so that EquipName below can match it.
					buyItemEvent.btnBuy.Data = StringToInt(CoinPrice[n]);
					newObj.name = id[n];
					IsMy = false;
					// Owned items switch to the owned marker and an equip button; the one
					// currently equipped is also shown in hand.
					if(MyWeapon.Contains(id[n])){
				 		IsMy = true;
						
						buyItemEvent.eq.gameObject.SetActive(false);
						buyItemEvent.own.gameObject.SetActive(true);
						buyItemEvent.SetBtnText("BTN_EQUIP");
						if(EquipName == id[n]){
							if(itemtype == ShopItem.Weapons){
								
								ShopInit.Instance.ShowWeaponInHand();
							}
							if(itemtype == ShopItem.Guns){
								ShopInit.Instance.ShowGunInHand();
							}
						}
					}
					buyItemEvent.LblDamageNum.Text = Damage[n];
					// The count label is hidden when its text minus "Own:" is "1".
					if(buyItemEvent.LblCount.text.Replace("Own:",string.Empty) == "1"){
					buyItemEvent.LblCount.gameObject.SetActive(false);
					}else{
						buyItemEvent.LblCount.gameObject.SetActive(true);
					}
					
					if(IsMy){
						buyItemEvent.MaxHide();
					}
				}
				
				// Bank rows show a yuan price converted from hundredths, for example "600" gives
				// "￥6.00". The product code goes into the buy button's Data for
				// BuyPriceUsingMoney.
				if(itemtype == ShopItem.Bank){
					buyItemEvent.LblDamageNum.Text = "￥"+((int.Parse(RmbPrice[n])*0.01f).ToString("f2"));
					buyItemEvent.btnBuy.Data = BankRMB[n];
					buyItemEvent.btnBuy.AddInputDelegate(BuyPriceUsingMoney);
				}else if(buyItemEvent.LblCount.text != "Max"){
					// With no consume price the stone price is shown; if that is empty or "0" too,
					// both the price and the stone icon are hidden. The stone icon is shown only
					// for items not yet owned.
					if(ConsumePrice.Length == 0 || ConsumePrice[n] == string.Empty || ConsumePrice[n] == "0"){
						buyItemEvent.ItemPrice.Text = StonePrice[n];
						buyItemEvent.ImgMoney.gameObject.SetActive(false);
						if(StonePrice[n] == string.Empty || StonePrice[n] == "0"){
							buyItemEvent.ItemPrice.gameObject.SetActive(false);
							buyItemEvent.ImgStone.gameObject.SetActive(false);
						}
						else if(!IsMy){
							buyItemEvent.ImgStone.gameObject.SetActive(true);
						}
					}else{
						buyItemEvent.ItemPrice.Text = ConsumePrice[n];
					}
				}else{
					buyItemEvent.MaxHide();
				}
				
				// The equipped item hides its buy button and shows the equipped marker; its label
				// is set to the upgrade text id.
				if(EquipName == newObj.name){		
					buyItemEvent.MaxHide();
					
					buyItemEvent.eq.gameObject.SetActive(true);
					buyItemEvent.own.gameObject.SetActive(false);
					
	
					
					buyItemEvent.btnBuy.gameObject.SetActive(false);
					buyItemEvent.LblBuy.Text = "Upgrade";
					buyItemEvent.LblBuy.textId = "BTN_UPGRADE";
				}
				
				// A count label that is still visible is hidden when it reads 0 after "Own:" is
				// removed.
				if(buyItemEvent.LblCount != null && buyItemEvent.LblCount.gameObject.activeSelf){
					if(buyItemEvent.LblCount.text.Replace("Own:",string.Empty).Replace("Own:",string.Empty) == "0")
					buyItemEvent.LblCount.gameObject.SetActive(false);
				}
				n++;
			}
			
			Buylist.AddItem(container);
			
		}
	}
	
	/// <summary>
	/// Builds the power-up list with the same two-per-container layout. The prefab is chosen by
	/// PowerupType, where types 0 and unknown use the consumable prefab, 1 uses the once-use prefab
	/// and 2 uses the plain item prefab.
	/// </summary>
	private void SetPowerupList(UIScrollList Buylist,int itemtype){
		List<PowerupData> Powerups = ShopData.Instance.PowerupList();
		// The list is marked built before filling; the Buy*Bar methods clear this flag again.
		LoadedCart[itemtype] = 1;
		Buylist.ClearList(true);
		
		
		float YPos = 107;
		int n = 0;
		//clear UIListItemContainer
		
		int body = ShopInit.Instance.GetSkinOnBody();
		List<SkinData> mySkinList = ShopData.Instance.GetMySkinList();
		List<BoostData> mybooster = ShopData.Instance.GetMyBoostList();
		
		for (int i=0;i<Powerups.Count;i++)
		{
			if(n==Powerups.Count){
				break;
			}
			GameObject container = new GameObject("BtnContainer");
			container.AddComponent("UIListItemContainer");
			
			for(int j=0;j<2;j++){
				if(n==Powerups.Count){
					break;
				}
				
				PowerupData itemdata = Powerups[n];
				
				if(j == 1){
					YPos =-107;
				}else{
					YPos = 107;
				}
				

				GameObject newObj;
				switch(Powerups[n].PowerupType){
				case 0:
					newObj =(GameObject) Instantiate(BuyConsumableItemPrefab,new Vector3(0f,YPos,0f),Quaternion.identity);						
					break;
				case 1:
					newObj =(GameObject) Instantiate(BuyOnceConsumableItemPrefab,new Vector3(0f,YPos,0f),Quaternion.identity); 
					break;
				case 2:
					newObj =(GameObject) Instantiate(BuyItemPrefab,new Vector3(0f,YPos,0f),Quaternion.identity); 
					break;
				default:
					newObj =(GameObject) Instantiate(BuyConsumableItemPrefab,new Vector3(0f,YPos,0f),Quaternion.identity); 
					break;
				}
				newObj.name = Powerups[n].ID.ToString();
				newObj.transform.parent = container.transform;
				
				BuyItemEvent buyItemEvent = newObj.GetComponent<BuyItemEvent>();
				buyItemEvent.powerupType = itemdata.PowerupType;
				buyItemEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Powerups/"+Powerups[n].ID) as Texture;
				buyItemEvent.Switch(0);
				buyItemEvent.ItemName.Text = Language.Get(itemdata.Name);
				buyItemEvent.textHandler.SetOneTextIndex(itemdata.Name);
				// The buy button carries the power-up type as its Data.
				buyItemEvent.btnBuy.Data = itemdata.PowerupType;
				
				// IDs 1, 2 and 3 read the health, energy and power bar counts. Any other ID counts
				// as 0, and the item shows as sold out once the count reaches BuyLimit.
				if(itemdata.PowerupType == 0){ //consumble
					int barnum = 0;
					switch(itemdata.ID){
						case 1:
							barnum = ShopInit.Instance.GetHealthBarNum();
							break;
						case 2:
							barnum = ShopData.Instance.GetEnergyBarNum();
							break;
						case 3:
							barnum = ShopData.Instance.GetPowerBarNum();
							break;
					}
					buyItemEvent.LblCount.Text = "Own:"+barnum;
					if(barnum >= itemdata.BuyLimit){
						buyItemEvent.SetBtnText("BTN_SOLD_OUT");
					}
					buyItemEvent.LblDamage.Text = itemdata.DesRow1;
					buyItemEvent.LblDamageNum.Text = itemdata.DesRow2;

					
				}else if(itemdata.PowerupType == 1){ //consumble once
					// The "Use" button shows while the "hasused" key for this object's name holds
					// "no". The item is sold out once BuyCount reaches BuyLimit - 1; for example,
					// a limit of 3 sells out after 2 buys.
					BoostData bd = mybooster.Where(x=>x.ID == itemdata.ID).FirstOrDefault();
					if(PlayerPrefs.GetString("hasused"+newObj.name)=="no"){
						buyItemEvent.SetBtnText("BTN_USE");
						buyItemEvent.own.gameObject.SetActive(true);
					}
					if(bd != null && bd.BuyCount >= itemdata.BuyLimit - 1){
						buyItemEvent.SetBtnText("BTN_SOLD_OUT");
					}
					
					buyItemEvent.LblDamage.Text = itemdata.DesRow1;
					buyItemEvent.LblDamageNum.Text = itemdata.DesRow2;
					
				}else if(itemdata.PowerupType == 2){ //accessory
					buyItemEvent.LblDamage.Text = itemdata.DesRow1;
					buyItemEvent.LblDamageNum.Text = itemdata.DesRow2;
					buyItemEvent.unlockLevel = itemdata.UnlockLevel;
						// The skin worn on the body shows as equipped, and one owned exactly once
						// in the skin list shows an equip button. In both cases StonePrice is set
						// to 0 so the price block below hides the price when there is no coin
						// price. Any other skin gets the lock or new badge by unlock level.
						if(body == itemdata.ID){
							buyItemEvent.btnBuy.gameObject.SetActive(false);
							buyItemEvent.eq.gameObject.SetActive(true);
							buyItemEvent.own.gameObject.SetActive(false);
							buyItemEvent.ItemPrice.gameObject.SetActive(false);
							buyItemEvent.ImgStone.gameObject.SetActive(false);
							buyItemEvent.ImgMoney.gameObject.SetActive(false);
							itemdata.StonePrice = 0;
						}
						else if(mySkinList.Count(x=>x.SkinID == itemdata.ID)==1){
							//Already own
							buyItemEvent.SetBtnText("BTN_EQUIP");
							buyItemEvent.eq.gameObject.SetActive(false);
							buyItemEvent.own.gameObject.SetActive(true);
							buyItemEvent.ItemPrice.gameObject.SetActive(false);
							buyItemEvent.ImgStone.gameObject.SetActive(false);
							buyItemEvent.ImgMoney.gameObject.SetActive(false);
							itemdata.StonePrice = 0;
						}else if(buyItemEvent.unlockLevel > ShopInit.Instance.MaxGate){
							buyItemEvent.ImgLock.gameObject.SetActive(true);
							buyItemEvent.ImgNew.gameObject.SetActive(false);
						}else{
							buyItemEvent.ImgLock.gameObject.SetActive(false);
							
							buyItemEvent.ImgNew.gameObject.SetActive(true);
						}
					
					

				}
				
				// A coin price of 0 shows the stone price, with its icon only when that price is
				// nonzero. Otherwise the coin price text is used.
				if(buyItemEvent.LblCount.text != "Max"){
					if(itemdata.CoinPrice == 0){
						buyItemEvent.ItemPrice.Text = itemdata.StonePrice.ToString();
						buyItemEvent.ImgMoney.gameObject.SetActive(false);
						if(itemdata.StonePrice != 0){
							buyItemEvent.ImgStone.gameObject.SetActive(true);
						}else{
							buyItemEvent.ItemPrice.gameObject.SetActive(false);
						}
					}else{
					buyItemEvent.ItemPrice.Text = itemdata.CoinPrice.ToString();
						
					}
				}else{
					buyItemEvent.MaxHide();
				}
				n++;
			}
			
			Buylist.AddItem(container);
			
		}
		// Scrolls near the top right away, without the delay that WaitBuyList adds.
		Buylist.ScrollPosition = 0.005f;
	}
	
	/// <summary>
	/// Builds the accessory list with the same two-per-container layout, always using the crystal
	/// prefab. AccessoryType picks the extras: type 0 checks owned crystals and type 2 checks the
	/// body slot.
	/// </summary>
	private void SetAccessoryList(UIScrollList Buylist,int itemtype){
		List<AccessoryData> accessoryData = ShopData.Instance.AccessoryList();
		List<CrystalData> MyCrystalList = ShopData.Instance.GetMyCrystalList();
		LoadedCart[itemtype] = 1;
		Buylist.ClearList(true);
		
		float YPos = 107;
		int n = 0;
		
		int body = ShopInit.Instance.GetSkinOnBody();
		//clear UIListItemContainer
		
		for (int i=0;i<accessoryData.Count;i++)
		{
			if(n==accessoryData.Count){
				break;
			}
			GameObject container = new GameObject("BtnContainer");
			container.AddComponent("UIListItemContainer");
			
			for(int j=0;j<2;j++){
				if(n==accessoryData.Count){
					break;
				}
				
				AccessoryData itemdata = accessoryData[n];
				
				if(j == 1){
					YPos =-107;
				}else{
					YPos = 107;
				}
				

				GameObject newObj;
				newObj =(GameObject) Instantiate(BuyCrystalItemPrefab,new Vector3(0f,YPos,0f),Quaternion.identity); 
				newObj.name = accessoryData[n].ID.ToString();
				newObj.transform.parent = container.transform;
				
				BuyItemEvent buyItemEvent = newObj.GetComponent<BuyItemEvent>();
				switch(accessoryData[n].AccessoryType){
					case 0:
						//Crystal
						break;
					case 2:
						//Body
						break;
					// Booster buttons are rerouted to call ClickConsumeBUY instead of the prefab's
					// own method.
					case 1:
						//Booster
						buyItemEvent.btnBuy.methodToInvoke = "ClickConsumeBUY";
						break;
				}
				buyItemEvent.accessoryType = itemdata.AccessoryType;
				buyItemEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Accessory/"+accessoryData[n].ID) as Texture;
				buyItemEvent.Switch(0);
				buyItemEvent.ItemName.Text = Language.Get(itemdata.Name);
				buyItemEvent.textHandler.SetOneTextIndex(itemdata.Name);
				buyItemEvent.ItemDes.Text = itemdata.Description;
				if(itemdata.AccessoryType == 0){
					// An owned crystal loses its new badge. Equipped value 1 hides the buy button
					// and shows the equipped marker, and 0 shows the owned marker with an equip
					// button.
					CrystalData crystalCheck = MyCrystalList.Where(c => c.CrystalID == itemdata.ID).FirstOrDefault();
					if(crystalCheck != null){
						buyItemEvent.ImgNew.gameObject.SetActive(false);
						if(crystalCheck.Equipped == 1){
							buyItemEvent.ImgNew.gameObject.SetActive(false);
							buyItemEvent.btnBuy.gameObject.SetActive(false);
							buyItemEvent.eq.gameObject.SetActive(true);
							buyItemEvent.own.gameObject.SetActive(false);
						}else if(crystalCheck.Equipped == 0){
							buyItemEvent.eq.gameObject.SetActive(false);
							buyItemEvent.own.gameObject.SetActive(true);
							buyItemEvent.SetBtnText("BTN_EQUIP");
							buyItemEvent.ImgNew.gameObject.SetActive(false);
						}
						
					}
				}else if(itemdata.AccessoryType == 2){
					
					
					// Only the body accessory currently worn hides its buy button; the others keep
					// the prefab's default state.
					if(body == itemdata.ID){
						buyItemEvent.btnBuy.gameObject.SetActive(false);
						buyItemEvent.eq.gameObject.SetActive(true);
						buyItemEvent.own.gameObject.SetActive(false);
					}
				}
				
				// When the coin price is 0, the stone price and stone icon are shown even if the
				// stone price itself is 0.
				if(buyItemEvent.LblCount.text != "Max"){
					if(itemdata.CoinPrice == 0){
						buyItemEvent.ItemPrice.Text = itemdata.StonePrice.ToString();
						buyItemEvent.ImgMoney.gameObject.SetActive(false);
						buyItemEvent.ImgStone.gameObject.SetActive(true);
					}else{
						buyItemEvent.ItemPrice.Text = itemdata.CoinPrice.ToString();
						
					}
				}else{
					buyItemEvent.MaxHide();
				}
				n++;
			}
			
			Buylist.AddItem(container);
			
		}
		// Scrolls near the top once every row is added.
		Buylist.ScrollPosition = 0.005f;
		
	}
	//IAP FOR CURRENCY
	private void BuyPriceUsingMoney(ref POINTER_INFO ptr)
	{
		
		// Only a tap starts the purchase; other pointer events on the button are ignored.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Data holds the bank product code set in SetItemList, so the cast expects a string.
			string ProductCode = (string)ptr.targetObj.Data;
			ShopData.Instance.MoneyPurchase(ProductCode);
		}
	}
	//IAP FOR CURRENCY END
	private int StringToInt(string text){
		return int.Parse(text);
	}
}

// What the "Shop" scene file would hold: the named and tagged objects, their components and public
// fields, and the prefabs of the lists' rows; also the persistent objects, made once.
using System.Linq;
using UnityEngine;
using static Host;

/// <summary>
/// Build makes the shop's objects; Host.Start registers it as the Shop scene's builder and loads
/// that scene first. Many fields are set by hand before Fill runs on their component, since Fill
/// fills only the fields that are still null.
/// </summary>
public static class ShopScene
{
	/// <summary>
	/// Fill gives the row's ItemName a SpriteText child, and Add puts a TextHandler beside any
	/// SpriteText, which is where textHandler points, since Fill itself skips TextHandler fields.
	/// The buy button calls the given method on the row.
	/// </summary>
	static GameObject Row(string name, string method)
	{
		var go = Engine.Prefab(new GameObject(name));
		BuyItemEvent row = Fill(go.AddComponent<BuyItemEvent>());
		row.textHandler = row.ItemName.GetComponent<TextHandler>();
		row.btnBuy.scriptWithMethodToInvoke = row;
		row.btnBuy.methodToInvoke = method;
		row.LblBuy.Text = "Buy";
		row.LblBuy.textId = "BTN_BUY";
		return go;
	}

	static void Persistent()
	{
		// Once an object named ZCStoreEventHandler exists, the whole persistent set is skipped, so
		// building the shop again makes none of them twice.
		if (GameObject.Find("ZCStoreEventHandler") != null) return;
		new GameObject("AnalyticsEventHandler").AddComponent<AnalyticsEventHandler>();
		new GameObject("ApplicationManager").AddComponent<ApplicationManager>();
		new GameObject("HeGameHandler").AddComponent<HeGameHandler>();
		new GameObject("ZCStoreEventHandler").AddComponent<ZCStoreEventHandler>();
		// ApplicationManager loads this prefab by the path Others/ExitDialog when Escape is
		// pressed.
		var exit = Engine.Prefab(new GameObject("ExitDialog"));
		ExitGame dialog = Add<ExitGame>(exit, "ExitPanel");
		Button(dialog.gameObject, "BtnExitYes", dialog, "ClickYes");
		Button(dialog.gameObject, "BtnExitNo", dialog, "ClickNo");
		Resources.Register("Others/ExitDialog", exit);
	}

	public static void Build()
	{
		Persistent();
		var panels = new GameObject("PanelList").AddComponent<UIPanelManager>().gameObject;
		// There are seven slots so that Panel1 to Panel6 sit at the index of their name; slot 0
		// stays empty.
		var panel = new GameObject[7];
		for (int i = 1; i <= 6; i++) panel[i] = Inactive(Child(panels, "Panel" + i));
		var tabs = new GameObject("TabList");

		var click = new GameObject("ClickEvent").AddComponent<ClickOnMe>();
		for (int i = 1; i <= 6; i++)
		{
			var tab = (UIPanelTab)Add(Child(tabs, "Tab" + i), typeof(UIPanelTab));
			tab.panel = panel[i];
			tab.scriptWithMethodToInvoke = click;
			tab.methodToInvoke = "Clicked";
		}
		var buyTypes = new GameObject("BuyTypeList");
		string[] lists = { "Weapons", "Guns", "Crystal", "PowerUps", "Bank" };
		// The first four lists go under Panel2, and Bank, at index 4, goes under Panel6:
		// ListWeapons lands in Panel2, ListBank in Panel6.
		click.Tab = lists.Select((n, i) => Add<UIScrollList>(panel[i == 4 ? 6 : 2], "List" + n)).ToArray();
		// Take(4) leaves Bank without a button; each button calls the ClickOnMe method named after
		// its list, e.g. BtnGuns calls Guns, the same names BuyItemEvent sends to redraw a tab.
		click.ShopTabButtons = lists.Take(4).Select(n => (UIPanelTab)Add(Child(buyTypes, "Btn" + n), typeof(UIPanelTab))).ToArray();
		for (int i = 0; i < 4; i++) { click.ShopTabButtons[i].scriptWithMethodToInvoke = click; click.ShopTabButtons[i].methodToInvoke = lists[i]; }
		click.BuyWeaponItemPrefab = Row("BuyWeaponItem", "ClickBUY");
		click.BuyItemPrefab = Row("BuyItem", "ClickBUY");
		click.BuyConsumableItemPrefab = Row("BuyConsumableItem", "ClickBUY");
		// Only the booster row buys through ClickConsumeBUY; the money row gets no method.
		click.BuyOnceConsumableItemPrefab = Row("BuyOnceConsumableItem", "ClickConsumeBUY");
		click.MoenyItemBuyClickPrefab = Row("MoneyItem", "");
		click.BuyCrystalItemPrefab = Row("BuyCrystalItem", "ClickBUY");
		click.LanguageList = Inactive(new GameObject("LanguageList"));
		var choice = click.LanguageList.AddComponent<LanguageChoice>();
		Button(click.LanguageList, "LangZh", choice, "Choose").Data = "zh";
		Button(click.LanguageList, "LangEn", choice, "Choose").Data = "en";
		click.Controller = new GameObject("Controller");
		click.Tip = Inactive(new GameObject("Tip"));
		// Under Tip this makes TipText, and under TipText a SpriteText named Text.
		Add<SpriteText>(Child(click.Tip, "TipText"), "Text");
		click.newWeapontTip = Inactive(new GameObject("NewWeaponTip"));
		click.levelTip = Inactive(new GameObject("LevelTip"));
		click.FirstShop = Inactive(new GameObject("FirstShop"));
		click.FirstSkill = Inactive(new GameObject("FirstSkill"));
		click.FirstGun = Inactive(new GameObject("FirstGun"));
		click.FirstAccessory = Inactive(new GameObject("FirstAccessory"));
		click.LblMusic = Add<SpriteText>(panel[4], "LblMusic");
		click.LblSound = Add<SpriteText>(panel[4], "LblSound");
		var bars = new GameObject("Bars");
		click.LblHealthBar = Add<SpriteText>(bars, "LblHealthBar");
		click.LblEnergyBar = Add<SpriteText>(bars, "LblEnergyBar");
		click.LblPowerBar = Add<SpriteText>(bars, "LblPowerBar");

		var day = new GameObject("DayList").AddComponent<ControllerDayList>();
		day.itemPrefab = Engine.Prefab(new GameObject("DayItem"));
		day.itemPrefab.AddComponent<Renderer>();
		Inactive(Child(day.itemPrefab, "Today"));
		Fill(day);
		// The list and DayGive both come from Fill, so the list can be moved under DayGive only
		// after it.
		day.list.transform.parent = day.DayGive.transform;
		click.Today = day.DayGive;
		// This is filled last, after every ClickOnMe field set by hand above, including Today.
		Fill(click);

		var achievements = Child(panel[4], "AchievementList").AddComponent<ControllerAchievementList>();
		achievements.itemPrefab = Engine.Prefab(new GameObject("AchievementItem"));
		Fill(achievements.itemPrefab.AddComponent<AchievementItem>());
		Fill(achievements);

		var shop = Fill(new GameObject("ShopInit").AddComponent<ShopInit>());
		Inactive(shop.TryTip);
		var figure = new GameObject("Figure");
		figure.AddComponent<RotateMan>();
		var show = new GameObject("ShowPlayerMgr").AddComponent<ShowPlayerManage>();
		show.tag = "ShowPlayerMgr";
		show.player = figure;

		var recommend = new GameObject("RecommendMgr").AddComponent<RecommendManager>();
		recommend.tag = "RecommendMgr";
		Fill(recommend);
		// Fill must run first: it creates weaponPanel, which is then hidden and given its buy and
		// close buttons.
		Inactive(recommend.weaponPanel);
		Button(recommend.weaponPanel, "BtnRecommendBuy", recommend, "PurchaseRecommendWeapon");
		Button(recommend.weaponPanel, "BtnRecommendClose", recommend, "CloseRecommendPanel");

		var challege = click.Controller.AddComponent<ControllerChallege>();
		challege.ClickEvent = click;
		challege.ChallegeList = Add<UIScrollList>(panel[5], "ChallegeList");
		challege.floors = Enumerable.Range(1, 10).Select(i => Add<UIButton>(panel[5], "Floor" + i).gameObject).ToArray();
		challege.gates = Enumerable.Range(1, 10).Select(i => Add<UIButton>(panel[5], "Gate" + i)).ToArray();
		var item = Engine.Prefab(new GameObject("ChallegeItem"));
		var data = item.AddComponent<ChallegeData>();
		// The two picture buttons are made and hidden before Fill; textHandler is taken from
		// CName's object for the same reason as in Row.
		data.Img = new[] { Inactive(Add<UIButton>(item, "Img1").gameObject).GetComponent<UIButton>(), Inactive(Add<UIButton>(item, "Img2").gameObject).GetComponent<UIButton>() };
		Fill(data);
		data.textHandler = data.CName.GetComponent<TextHandler>();
		challege.ChallegeItem = item;
		Fill(challege);
		Inactive(challege.effect);
		Fill(click.Controller.AddComponent<ControllerFloor>());
		var skill = Fill(click.Controller.AddComponent<ControllerSkill>());
		Inactive(skill.TipUpgrade);
		Button(skill.TipUpgrade, "BtnUpgradeYes", challege, "UpgradeSkill");
		Button(skill.TipUpgrade, "BtnUpgradeNo", challege, "TipUpgradeNo");
		// Skills 1, 2, 4 and 5 each get a button under Panel3 whose Data is the id;
		// ControllerSkill.ShowUpgrade reads that Data from the focused button.
		foreach (int id in new[] { 1, 2, 4, 5 }) Button(panel[3], "Skill" + id, skill, "ShowUpgrade").Data = id;
	}
}

/*
 * Shows a daily login reward calendar once per calendar day. IsToDay updates a login streak kept
 * in PlayerPrefs and sets today. When it returns false, Start hides the panel. Otherwise Start
 * scales the panel to the screen ratio, hides the player model and builds eight day tiles, marking
 * today's tile.
 */
using UnityEngine;
using System;

public class ControllerDayList : MonoBehaviour {
	public GameObject itemPrefab;
	public UIScrollList list;
	public GameObject DayGive;
	/// <summary>
	/// Streak day set by IsToDay, starting at 1; any value above 8 marks the last tile.
	/// </summary>
	public int today;
	
	void Start (){
		if(!IsToDay())
		{
			DayGive.SetActive(false);
			return ;
			
		}
		else
		{
			DayGive.SetActive(true);		
		}
		
		
		UIUtils.ScreenRatio sr = UIUtils.GetScreenRatioIndex();
		
		if(sr == UIUtils.ScreenRatio.SIXTEEN_NINE)
		{
			DayGive.transform.localScale = Vector3.one;
		}
		else if(sr == UIUtils.ScreenRatio.FOUR_THREE)	
		{
			DayGive.transform.localScale = new Vector3(0.75f,0.75f,1);	
		}
		else if(sr == UIUtils.ScreenRatio.FIVE_THREE)
		{
			DayGive.transform.localScale = new Vector3(0.95f,0.95f,1);		
		}
		else if(sr == UIUtils.ScreenRatio.THREE_TWO)
		{
			DayGive.transform.localScale = new Vector3(0.85f,0.85f,1);		
		}
		
		GameObject.FindWithTag("ShowPlayerMgr").GetComponent<ShowPlayerManage>().SetPlayerVisible(false);
		
		list.ClearList(true);	
		
		int toPo = 1;
		
		for(int i =1; i<=8; i++ )
		{
			GameObject layoutitem = new GameObject("BtnContainer");
            layoutitem.AddComponent<UIListItemContainer>();
			
			GameObject item = (GameObject)GameObject.Instantiate(itemPrefab,Vector3.zero,Quaternion.identity);
			item.renderer.material.mainTexture = Resources.Load("Others/Texture/Day/"+i) as Texture;
			// && binds tighter than ||, so tile 8 is marked for today 8 or any higher value.
			// Example: today 11 marks tile 8.
			if(today == i || ( today > 8) && i == 8)
			{
				item.transform.GetChild(0).gameObject.SetActive(true);
				toPo = i;
			}
			item.transform.parent = layoutitem.transform;
			list.AddItem(layoutitem);
		}
		
		// When the marked tile is 6 or later, the list scrolls to its end.
		if(toPo > 5)
		{
			list.ScrollListTo(1);
		}
	}
	
	/// <summary>
	/// Returns true on the first launch, on a login the day after the last one and after a longer
	/// gap; it returns false when today was already counted. Dates are compared as
	/// ToShortDateString text. Example: loginday yesterday and daycount 3 give today 4.
	/// </summary>
	private bool IsToDay()
	{
		string today = DateTime.Today.ToShortDateString();
		
		if(!PlayerPrefs.HasKey("daycount") )
		{
			PlayerPrefs.SetInt("daycount",1);
			PlayerPrefs.SetString("loginday",today);
			this.today = 1;
			return true;
		}
		
		this.today = PlayerPrefs.GetInt("daycount");

		if(DateTime.Parse(today).AddDays(-1).ToShortDateString() == PlayerPrefs.GetString("loginday") )
		{
			this.today += 1;
			PlayerPrefs.SetInt("daycount",this.today);
			PlayerPrefs.SetString("loginday",today);
			return true;
		}
		
		// A gap of more than one day resets the streak to 1, and the calendar shows day 1.
		if(DateTime.Parse(today).ToShortDateString() != PlayerPrefs.GetString("loginday"))
		{
			PlayerPrefs.SetInt("daycount",1);				
			this.today = 1;
			PlayerPrefs.SetString("loginday",today);
			return true;
		}
		
		// On a second visit the same day the stored date is written again unchanged, and no reward
		// is shown.
		PlayerPrefs.SetString("loginday",today);
		

		
		return false;
	}
}

/*
 * Drives the map and floor selection menu. Start lists the first two maps and wires each entry to
 * RequestGate, or, while it is locked, to RequestUnLockFloor, which shows a level tip. RequestGate
 * saves the map id under the Scene key and calls FloorBind, which reads it back, enables unlocked
 * floor buttons, marks the highest open floor with the effect object and loads its goods.
 * RequestFloor saves the floor under Gate and opens the weapon recommendation panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ControllerChallege : MonoBehaviour
{
	public ClickOnMe ClickEvent;
	public GameObject BackLoading;
	public GameObject ChallegeItem;
	public UIScrollList ChallegeList;
	public GameObject[] floors;
	public UIButton[] gates;
	public GameObject effect;
	/// <summary>
	/// Set when map 2 is unlocked, so WaitBuyList scrolls to that entry.
	/// </summary>
	private bool scroll2;
	public static string[] MapNames = {"BIG_LEVEL_1","BIG_LEVEL_2","BIG_LEVEL_3","BIG_LEVEL_4"};
	
	#region  技能详细菜单接口
	/// <summary>
	/// Forwards to the ControllerSkill on the same object, which must be present.
	/// </summary>
	public void TipUpgradeNo()
	{
		this.GetComponent<ControllerSkill>().TipUpgradeNo();
	}
	
	public void UpgradeSkill()
	{
		this.GetComponent<ControllerSkill>().UpgradeSkill();
	}
	#endregion
			
	void Start (){
		
		ChallegeList.ClearList(true);	
		// Only the first two MapNames get entries. Each entry's Data is i + 1, the map id that
		// RequestGate reads later.
		for(int i =0;i<2;i++)
		{
			GameObject layoutitem = new GameObject("BtnContainer");
            layoutitem.AddComponent<UIListItemContainer>();
		
			GameObject item = (GameObject)GameObject.Instantiate(ChallegeItem,new Vector3(0,0,0),Quaternion.identity);
			ChallegeData cd = item.GetComponent<ChallegeData>();
						
			cd.CName.Text = Language.Get(MapNames[i]);
			cd.textHandler.SetOneTextIndex(MapNames[i]);
			cd.BtnGo.Data = i + 1;
			cd.Img[i].gameObject.SetActive(true);		
			cd.Img[i].Data = i + 1;
			
			if(i == 0 )
			{
				// Map 1 is always open. While fewer than 10 of its floors are unlocked its lock is
				// hidden and its new image shown; at 10 or more they are left as the prefab has them.
				if(ShopData.Instance.GetUnlockFloorByGateID(1).Count < 10)
				{
					cd.ImgLock.gameObject.SetActive(false);
					cd.ImgNew.gameObject.SetActive(true);
				}
				cd.Img[i].AddInputDelegate(this.RequestGate);
				cd.BtnGo.AddInputDelegate(this.RequestGate);
			}
			if(i == 1)
			{
				// Map 2 opens once any of its floors is unlocked; until then both its image and
				// its button only show the level tip.
				if(ShopData.Instance.GetUnlockFloorByGateID(2).Count >= 1)
				{
					cd.ImgLock.gameObject.SetActive(false);
					cd.ImgNew.gameObject.SetActive(true);
					scroll2 = true;
					cd.Img[i].AddInputDelegate(this.RequestGate);
					cd.BtnGo.AddInputDelegate(this.RequestGate);
				}
				else
				{
					cd.ImgNew.gameObject.SetActive(false);
					cd.ImgLock.gameObject.SetActive(true);
					cd.Img[i].AddInputDelegate(this.RequestUnLockFloor);
					cd.BtnGo.AddInputDelegate(this.RequestUnLockFloor);
				}
			}
			
			item.transform.parent = layoutitem.transform;
			ChallegeList.AddItem(layoutitem);	
		}
		
		StartCoroutine(WaitBuyList(1.0f));
	}
	
	private IEnumerator WaitBuyList(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		// Scrolls to map 2's entry when it is unlocked, otherwise to near the top.
		if(scroll2)
		{
			ChallegeList.ScrollToItem( 1 , 0.2f );
		}
		else
		{
			ChallegeList.ScrollListTo(0.005f);
		}
	}
	
	//地图选择	
	private void RequestGate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ShopInit.Instance.SoundTap.Play();
			ClickEvent.ShowFloor();
			// Data holds the map id set in Start, so tapping map 2 stores Scene 2.
			int id = (int)ptr.targetObj.Data;
			PlayerPrefs.SetInt("Scene",id);
			FloorBind(false);
		}
	}
	
	public void FloorBind(bool set)
	{
		// Depends on RequestGate writing Scene first.
		int GateID = PlayerPrefs.GetInt("Scene");

		List<int> openFloorList = ShopData.Instance.GetUnlockFloorByGateID(GateID);
		// With no open floor yet, the first floor opens for map 1, or once all 10 floors of the
		// previous map are open, and the list is read again. Example: map 2 with only 7 of map 1's
		// floors open stays empty, so every floor is disabled.
		if(openFloorList.Count == 0)
		{
			if(GateID == 1 || (GateID > 1 && ShopData.Instance.GetUnlockFloorByGateID(GateID - 1).Count == 10))
				ShopData.Instance.OpenFirstFloor(GateID);
			openFloorList = ShopData.Instance.GetUnlockFloorByGateID(GateID);
		}
		
		//今日新开layer
		UIButton hotBtn = null;
		int FloorID = 0;
		UIButton selectBtn = null;
		
		//当前已经开到的最大的关卡
		int current = ShopData.Instance.GetMaxGate();
		
		// floors and gates are paired by index, and floor i has id i + 1. Removing a delegate
		// before adding it keeps a single handler when FloorBind runs again.
		for(int i = 0; i<floors.Length; i++)
		{
			hotBtn = floors[i].GetComponent<UIButton>();
			hotBtn.Data = i+1;
			if(openFloorList.Contains(i+1))
			{
				hotBtn.controlIsEnabled = true;
				hotBtn.collider.enabled = true;
				hotBtn.RemoveInputDelegate(this.RequestFloor);
				hotBtn.AddInputDelegate(this.RequestFloor);	
				hotBtn.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.ACTIVE);
				
				gates[i].SetControlState(UIButton.CONTROL_STATE.ACTIVE);
				gates[i].RemoveInputDelegate(this.RequestUnLockFloor);
				
				// Later open floors overwrite earlier ones, so the selection ends on the
				// highest-numbered open floor.
				FloorID = i+1;
				selectBtn = hotBtn;
			}
			else
			{
				hotBtn.collider.enabled = false;
				hotBtn.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
				gates[i].controlIsEnabled = true;
				gates[i].RemoveInputDelegate(this.RequestUnLockFloor);
				gates[i].AddInputDelegate(this.RequestUnLockFloor);		
			}
		}
		
		if(FloorID>0 && selectBtn!=null)
		{
			ControllerFloor cf = this.GetComponent<ControllerFloor>();
			cf.LoadGoodItem(GateID,FloorID);
			// && binds tighter than ||, so current == 20 hides the effect on its own. Example: map
			// 1 with floor 10 selected and current 12 hides it, while map 2 floor 3 with current
			// 12 shows it on floor 3.
			if(FloorID == 10 && (current > 10 && GateID == 1) || current == 20)
			{
				effect.SetActive(false);
			}
			else
			{
				effect.transform.parent = selectBtn.transform;
				effect.transform.localPosition = new Vector3(0,0,-1);
				effect.SetActive(true);
			}
		}
		else
		{
			effect.SetActive(false);		
		}
		
		
		hotBtn = null;
	}
	
	private void RequestUnLockFloor(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ClickOnMe.Instance.levelTip.SetActive(true);
		}		
	}
	
	//层选择
	private void RequestFloor(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            // Data is the floor id set in FloorBind.
            PlayerPrefs.SetInt("Gate", (int)ptr.targetObj.Data);
			//go to recommend choose armor;
			GameObject.FindGameObjectWithTag("RecommendMgr").GetComponent<RecommendManager>().ShowWeaponPanel(ShopData.Instance.GetMaxGate());
		}
	}
}

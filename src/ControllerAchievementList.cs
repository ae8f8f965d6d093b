/*
 * Fills the achievement scroll list once at start. It empties the list, then for each achievement
 * from ShopData clones the prefab, copies its texts, shows the got-it marker only when IsGotIt is
 * 1, and adds the clone inside a new container object.
 */
using UnityEngine;

public class ControllerAchievementList : MonoBehaviour
{
	public GameObject itemPrefab;
	public UIScrollList list;

	void Start (){
		
		list.ClearList(true);	
		
		foreach(var d in ShopData.Instance.GetAchievementList() )
		{
			GameObject layoutitem = new GameObject("BtnContainer");
            layoutitem.AddComponent<UIListItemContainer>();
			
			GameObject item = (GameObject)GameObject.Instantiate(itemPrefab,Vector3.zero,Quaternion.identity);
			AchievementItem ad = item.GetComponent<AchievementItem>();
			ad.TxtName.Text = d.Name;
			ad.Target.Text = d.Target;
			ad.TargetCount.Text = d.TargetCount.ToString();
			ad.Points.Text = d.Points.ToString();
			ad.NowCount.Text = d.NowCount.ToString();
            if (d.IsGotIt == 1)
			{
				ad.IsGotIt.SetActive(true);		
			}
			else
			{
				ad.IsGotIt.SetActive(false);		
			}
			
			item.SetActive(true);
			item.transform.parent = layoutitem.transform;
			list.AddItem(layoutitem);	
		}
	}	
}

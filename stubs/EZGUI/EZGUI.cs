// A small working replacement of the EZ GUI classes the game's scripts use (not EZ GUI itself):
// text labels, buttons with input delegates and a method to invoke, scroll lists, panel tabs and
// the UI manager's focus, written from the scripts' calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, TAP, DRAG, RELEASE }
	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public interface IEZDragDrop
{
	object Data { get; set; }
}

public interface IUIObject : IEZDragDrop
{
	GameObject gameObject { get; }
}

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public string textId = "";
	public string Text { get { return text; } set { text = value; } }
}

public class UIButton : MonoBehaviour, IUIObject
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public bool controlIsEnabled = true;
	public CONTROL_STATE controlState;
	public object Data { get; set; }
	List<EZInputDelegate> inputDelegates = new List<EZInputDelegate>();

	public void AddInputDelegate(EZInputDelegate del) { inputDelegates.Add(del); }
	public void RemoveInputDelegate(EZInputDelegate del) { inputDelegates.Remove(del); }
	public void SetControlState(CONTROL_STATE state) { controlState = state; }

	/// <summary>An input event on this control: its delegates get it, and a tap invokes its method.</summary>
	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!controlIsEnabled) return;
		ptr.targetObj = this;
		foreach (var del in inputDelegates.ToList()) del(ref ptr);
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIManager.instance.FocusGameObject = gameObject;
			if (scriptWithMethodToInvoke != null && methodToInvoke != "") Engine.Call(scriptWithMethodToInvoke, methodToInvoke, null);
		}
	}
}

/// <summary>A tab: tapped like a button; its Value shows its panel and hides its siblings'.</summary>
public class UIPanelTab : UIButton
{
	public GameObject panel;
	public int state;
	bool value;
	public void Start() { }
	/// <summary>A tap brings in the tab's panel, then does what a button does.</summary>
	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (controlIsEnabled && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) Value = true;
		base.OnInput(ref ptr);
	}
	public void SetState(int s) { state = s; }
	public bool Value
	{
		get { return value; }
		set
		{
			this.value = value;
			if (value && transform.parent != null)
				foreach (var tab in transform.parent.GetComponentsInChildren<UIPanelTab>(true).Where(t => t != this && t.panel != panel))
				{
					tab.value = false;
					if (tab.panel != null) tab.panel.SetActive(false);
				}
			if (panel != null) panel.SetActive(value);
		}
	}
}

/// <summary>Holds the panels; Dismiss hides the one shown.</summary>
public class UIPanelManager : MonoBehaviour
{
	public void Dismiss()
	{
		foreach (Transform child in transform) child.gameObject.SetActive(false);
	}
}

public class UIListItemContainer : MonoBehaviour { }

public class UIScrollList : MonoBehaviour
{
	public float ScrollPosition;
	public void AddItem(GameObject item) { item.transform.parent = transform; }
	public void ClearList(bool destroy)
	{
		foreach (Transform child in transform)
		{
			child.parent = null;
			if (destroy) Destroy(child.gameObject);
		}
	}
	public void ScrollListTo(float pos) { ScrollPosition = pos; }
	public void ScrollToItem(int index, float scrollTime)
	{
		ScrollPosition = transform.childCount > 1 ? (float)index / (transform.childCount - 1) : 0f;
	}
}

public class UIManager
{
	static UIManager _instance;
	public static UIManager instance { get { return _instance ?? (_instance = new UIManager()); } }
	public GameObject FocusGameObject;
}

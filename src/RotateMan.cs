/*
 * Turns the object about its vertical axis while the player touches or clicks inside a fixed
 * screen rectangle (x 101–360, y 103–555), using drag distance on touch devices and a fixed rate
 * on mouse.
 */
using UnityEngine;

public class RotateMan : MonoBehaviour {

	private Transform mTrans;
	private int touchDir;
	
	public float speed = 1.0f;
	
	public bool IsTouch;
	
	void Start () {
		mTrans = transform;
		
		IsTouch = Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android;
	}
	
	void Update () {	
		// Below this depth the object is never rotated.
		if (transform.position.z < -530f)
		{
			return;
		}
		if (IsTouch)
		{
			if (Input.touchCount == 0)
			{
				return;
			}
			
			Vector2 curPos = Input.GetTouch(0).position;
			// A touch outside the rectangle stops rotation for that frame.
			if (curPos.x < 101 || curPos.x > 360)
			{
				touchDir = 0;
				return;
			}
			if (curPos.y > 555 || curPos.y < 103)
			{
				touchDir = 0;
				return;
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			if (Input.mousePosition.x < 101 || Input.mousePosition.x > 360)
			{
				touchDir = 0;
				return;
			}
			if (Input.mousePosition.y > 555 || Input.mousePosition.y < 103)
			{
				touchDir = 0;
				return;
			}
		}
	
		
		float f;
		if (IsTouch)
		{
			if (Input.touchCount > 0)
			{
				touchDir = 1;
			}
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Stationary)
				{
					touchDir = 0;
				}	
			}
			// touchCount is nonzero here because of the earlier return. The turn per frame is
			// -0.01*f*speed degrees, so a 5-pixel drag gives -3 degrees.
			f = Input.GetTouch(0).deltaPosition.x;
			speed = 60;
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				touchDir = 1;
			}
			else if (Input.GetMouseButtonUp(0))
			{
				touchDir = 0;
			}
			// The mouse sets a fixed rate by side: at x=300, f is 200, so with speed 1 the turn is
			// -2 degrees per frame. touchDir stays 1 from press to release, because the rectangle
			// is checked only on the press frame.
			f = Input.mousePosition.x;	
			if (f < 210)
			{
				f = -200;
			}
			else
			{
				f = 200;
			}
		}
		if (touchDir != 0)
		{
			mTrans.localRotation = Quaternion.Euler(0, -0.01f*f*speed, 0)* mTrans.localRotation;
		}

	}
}

/*
 * Keeps two persisted tutorial tracks, the main step and a separate notify step, and shows or
 * hides the guide arrows to match them. Each setter saves to PlayerPrefs and calls Redraw, which
 * dereferences instance, so Awake must set instance before loading. The arrows that live inside
 * other panels are static and registered from outside, which is why they are null-checked.
 */
using UnityEngine;

/// <summary>
/// Members are saved as their int value, so reordering or inserting members changes the meaning of
/// stored progress.
/// </summary>
public enum NewBieStep
{
	CLICK_HOUSE = 0,
	CLICK_ADD,
	CLICK_FUCK,
	CLICK_STORE,
	CLICK_ITEM,
	WAIT_100FUCK,
	CLICK_ADD2,
	WAIT_100SON,
	END,
	CLICK_STORE1,
	CLICK_CELL,
}

public class NewBie : MonoBehaviour
{
	static NewBieStep _step = NewBieStep.CLICK_HOUSE;
	public static NewBieStep step {
		get { return _step; }
		set
		{
			_step = value;
			PlayerPrefs.SetInt("newbie", (int)step);
			PlayerPrefs.Save();
			Redraw();
		}
	}

	/// <summary>
	/// END is the idle value of the notify track; no notify arrow shows under it.
	/// </summary>
	static NewBieStep _step_notify = NewBieStep.END;
	public static NewBieStep step_notify {
		get { return _step_notify; }
		set
		{
			_step_notify = value;
			PlayerPrefs.SetInt("newbie_notify", (int)step_notify);
			PlayerPrefs.Save();
			Redraw();
		}
	}

	public GameObject arraw0;
	public GameObject arraw2;
	public GameObject arraw3;

	static NewBie instance;
	public static GameObject arraw1;
	public static GameObject arraw4;
	public static GameObject arraw5;

	public static GameObject arrawCell;

	public GameObject arraw2_label;

	void Awake ()
	{
		instance = this;
		step = (NewBieStep)PlayerPrefs.GetInt("newbie", 0);
		step_notify = (NewBieStep)PlayerPrefs.GetInt("newbie_notify", (int)NewBieStep.END);
	}

	// Use this for initialization
	void Start ()
	{
		Redraw();
	}
	
	public static void Redraw()
	{
		instance.arraw0.SetActive(step == NewBieStep.CLICK_HOUSE);
		if (arraw1 != null) {
			arraw1.SetActive(step == NewBieStep.CLICK_ADD);	
		}
		if (arraw5 != null) {
			arraw5.SetActive(step == NewBieStep.CLICK_ADD2);	
		}
		// This arrow also needs the 游戏 tab open, so Operate.Redraw calls NewBie.Redraw on every
		// tab change.
		instance.arraw2.SetActive(step == NewBieStep.CLICK_FUCK && Operate.State == Operate.STATE.游戏);
		instance.arraw2_label.SetActive(instance.arraw2.activeInHierarchy);
		instance.arraw3.SetActive(step == NewBieStep.CLICK_STORE || step_notify == NewBieStep.CLICK_STORE1);
		if (arraw4 != null) {
			arraw4.SetActive(step == NewBieStep.CLICK_ITEM);	
		}
		if (arrawCell != null) {
			arrawCell.SetActive(step_notify == NewBieStep.CLICK_CELL);
		}
	}
}

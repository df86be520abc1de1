/*
 * Switches between the 游戏, 商店 and 成就 panels from three tab buttons, greying the inactive buttons
 * and refreshing tutorial arrows on each change. It also drives the store's new-item flag, marking
 * unseen items into StoreUI.list when the store opens, and takes a delayed screenshot for sharing.
 * State is static, but its setter works through the single instance set in Awake.
 */
using UnityEngine;
using System.Collections;

public class Operate : MonoBehaviour
{
	public enum STATE
	{
		无 = 0,
		游戏 = 1,
		商店 = 2,
		成就 = 3,
	}

	public Button gameBtn;
	public Button storeBtn;
	public Button systemBtn;
	public GameObject gameUI;
	public GameObject storeUI;
	public GameObject systemUI;
	public GameObject eatFlag;
	public GameObject storeFlag;

	static Operate instance;

	static STATE _state = STATE.无;
	public static STATE State {
		get { return _state; }
		set
		{
			// Re-selecting the current tab skips Redraw but still resets the scroll position.
			if (_state == value) {
				instance.ResetScrollView();
				return;
			}
			_state = value;
			instance.Redraw();
			instance.ResetScrollView();
		}
	}

	void Awake ()
	{
		instance = this;
		// _state starts at 无, so this assignment always triggers Redraw and sets the initial panel
		// visibility.
		State = STATE.游戏;
		gameBtn.eClick += (target) =>
		{
			State = STATE.游戏;
			if (GameUI.instance != null) {
				GameUI.instance.Redraw();
			}
		};
		storeBtn.eClick += (target) =>
		{
			if (NewBie.step == NewBieStep.CLICK_STORE) {
				NewBie.step = NewBieStep.CLICK_ITEM;
			}
			if (NewBie.step_notify == NewBieStep.CLICK_STORE1) {
				NewBie.step_notify = NewBieStep.CLICK_CELL;
			}
			// Runs before the tab switch so the flag clears as the store opens; StoreUI.Redraw
			// then recomputes it through UpdateStoreFlag.
			MarkAll();
			State = STATE.商店;
			StoreUI.Redraw();
			ResetScrollView();
		};
		systemBtn.eClick += (target) =>
		{
			State = STATE.成就;
		};
		float ratio = (float)Screen.width / Screen.height;
		// On screens narrower than 2:3, the outer buttons' x is scaled down. At 9:16 the factor is
		// 0.5625*1.5 = 0.84375, so an x of 200 becomes 168.75.
		if (ratio < 640f / 960f) {
			Vector3 gamePos = gameBtn.transform.localPosition;
			gameBtn.transform.localPosition = new Vector3(ratio * 960f / 640f * gamePos.x, gamePos.y, gamePos.z);
			Vector3 systemPos = systemBtn.transform.localPosition;
			systemBtn.transform.localPosition = new Vector3(ratio * 960f / 640f * systemPos.x, systemPos.y, systemPos.z);
		}
	}

	void Start ()
	{
		UpdateStoreFlag();
	}

	void Redraw()
	{
		gameUI.SetActive(State == STATE.游戏);
		storeUI.SetActive(State == STATE.商店);
		systemUI.SetActive(State == STATE.成就);
		SetGray(gameBtn, State != STATE.游戏);
		SetGray(storeBtn, State != STATE.商店);
		SetGray(systemBtn, State != STATE.成就);
		NewBie.Redraw();
	}

	void ResetScrollView()
	{
		NGUITools.FindInParents<UIScrollView>(gameUI).ResetPosition();
	}

	void SetGray(Button button, bool gray = true)
	{
		if (!gray) {
			button.GetComponent<UISprite>().color = Color.white;
		} else {
			button.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f);
		}
	}

	public static void EatFlag(bool show = true)
	{
		if (instance == null) {
			return;
		}
		instance.eatFlag.SetActive(show);
	}

	public static void UpdateStoreFlag()
	{
		if (instance == null) {
			return;
		}
		foreach (Item item in Factory.items.Values) {
			// Uses the same test as MarkAll, so any flag shown here is cleared when the store is
			// opened.
			if (!item.IsLock && item.Visible && item.count == 0 && !StoreUI.list.Contains(item.index)) {
				instance.storeFlag.SetActive(true);
				return;
			}
		}
		instance.storeFlag.SetActive(false);
	}

	public static void Shot()
	{
		if (instance == null) {
			return;
		}
		State = STATE.游戏;
		if (GameUI.instance != null) {
			GameUI.instance.Redraw();
		}
		instance.StartCoroutine(instance._Shot());
	}

	IEnumerator _Shot()
	{
		// The half-second wait lets the tab switch and redraw reach the screen before capture; the
		// total is read after the wait.
		yield return new WaitForSeconds(0.5f);
		long total = Factory.Total;
		Texture texture = Util.ScreenShot();
		WeiXin.Show(texture, total);
	}

	static void MarkAll()
	{
		foreach (Item item in Factory.items.Values) {
			if (!item.IsLock && item.Visible && item.count == 0 && !StoreUI.list.Contains(item.index)) {
				StoreUI.list.Add(item.index);
			}
		}
		instance.storeFlag.SetActive(false);
	}
}

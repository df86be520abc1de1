/*
 * Tracks how many units are bought, capped by the largest globalAdd among owned items of type
 * 宠物盒子. Below the cap, a click opens BuyDialog at a price of 100·10^count. At the cap it shows a
 * message, or points the notify tutorial at the store when no such item is owned. The count is
 * persisted under "toy_count", and its setter refreshes the labels and Lighting.
 */
using UnityEngine;

public class Toy : MonoBehaviour
{
	public UILabel currLabel;
	public UILabel maxLabel;

	static Toy instance;

	static int _count = 0;
	public static int count {
		get { return _count; }
		set
		{
			_count = value;
			if (instance != null) {
				instance.Redraw();
			}
			Lighting.Redraw();
		}
	}

	public static void Save()
	{
		PlayerPrefs.SetInt("toy_count", count);
	}

	public static void Restore()
	{
		count = PlayerPrefs.GetInt("toy_count", 0);
	}

	void Awake ()
	{
		instance = this;
		GetComponent<Button>().eClick += (target) =>
		{
			if (count >= MaxCount) {
				if (MaxCount >= 10) {
					return;
				}
				else if (MaxCount != 0) {
					MessageBox.Show("21040", "电击", "通过电池中的电量来自动电击智叟！", string.Empty);
				}
				else {
					MessageBox.Show("21040", "电击", "还在手电智叟，弱暴了！信息化时代，1个电池就能解放你双手！快去商店买一个。", string.Empty);
					// The button path sets CLICK_CELL directly, while OnClick below sets
					// CLICK_STORE1, which shows the store-tab arrow first.
					NewBie.step_notify = NewBieStep.CLICK_CELL;
				}
				return;
			}
			BuyDialog.Show("21040", "电击", Cost, count, "通过电池中的电量来自动电击智叟！", OnBuy);
		};
	}

	static public void OnClick()
	{
		if (count >= MaxCount) {
			if (MaxCount >= 10) {
				return;
			} else if (MaxCount != 0) {
				MessageBox.Show ("21040", "电击", "通过电池中的电量来自动电击智叟！", string.Empty);
			} else {
				MessageBox.Show ("21040", "电击", "还在手电智叟，弱暴了！信息化时代，1个电池就能解放你双手！快去商店买一个。", string.Empty);
				NewBie.step_notify = NewBieStep.CLICK_STORE1;
				NewBie.Redraw ();
			}
			return;
		}
		BuyDialog.Show("21040", "电击", Cost, count, "通过电池中的电量来自动电击智叟！", OnBuy);
	}

	void OnEnable()
	{
		Redraw();
	}

	void Redraw()
	{
		currLabel.text = string.Format("X{0}", count);
		maxLabel.text = string.Format("（最大：{0}）", MaxCount);
	}

	static int MaxCount {
		get {
			int max = 0;
			foreach (Item item in Factory.items.Values) {
				if (item.type != Item.TYPE.宠物盒子 || item.count == 0) {
					continue;
				}
				if (item.globalAdd > max) {
					max = (int)item.globalAdd;
				}
			}
			return max;
		}
	}

	static long Cost {
		get {
			// Computed in float: count 0 costs 100 and count 2 costs 10000.
			return (long)(100 * Mathf.Pow(10, count));
		}
	}

	static void OnBuy()
	{
		// Cost is read before count++, so it records the price of the unit just bought.
		Factory.HistoryCost += Cost;
		count++;
		Operate.UpdateStoreFlag();
		if (MaxCount <= count) {
			BuyDialog.Hide();
			return;
		}
		BuyDialog.Show("21040", "电击", Cost, count, "通过电池中的电量来自动电击智叟！", OnBuy);
	}
}

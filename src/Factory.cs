using UnityEngine;
using System.Collections.Generic;

public class Factory : MonoBehaviour
{
	public static Dictionary<int, Item> items = new Dictionary<int, Item>() {
		{ 0, new Item { index = 0, itemName = "印度草", type = Item.TYPE.道具, cost = 10, globalAdd = 1, unlock = 0, desc = "每棵每秒多造1个儿孙" } },
		{ 1, new Item { index = 1, itemName = "5号电池", type = Item.TYPE.宠物盒子, cost = 50, globalAdd = 1, unlock = 0, desc = "能装1个电池，每个电池每秒电击智叟1次" } },
		{ 2, new Item { index = 2, itemName = "人参", type = Item.TYPE.道具, cost = 200, globalAdd = 5, unlock = 500, desc = "每根每秒多造5个儿孙" } },
		{ 3, new Item { index = 3, itemName = "1号电池", type = Item.TYPE.宠物盒子, cost = 2000, globalAdd = 10, unlock = 5000, desc = "能装10个电池，每个电池每秒电击智叟1次" } },
	};

	public static long ManualCount = 0;
	public static long SpeedCount = 0;
	public static long HistoryCost = 0;
	public static long EatCost = 0;
	public static int ShareCount = 0;

	// Whole seconds of game time already paid out at CurrSpeed.
	long seconds = 0;

	/// <summary>
	/// Descendants alive: all made, by hand and by speed, less those spent and eaten.
	/// </summary>
	public static long Total {
		get { return ManualCount + SpeedCount - HistoryCost - EatCost; }
	}

	/// <summary>
	/// Descendants a second: each owned 道具 adds its globalAdd, each battery taps once.
	/// </summary>
	public static long CurrSpeed {
		get {
			long speed = Toy.count;
			foreach (Item item in items.Values) {
				if (item.type == Item.TYPE.道具) {
					speed += item.count * item.globalAdd;
				}
			}
			return speed;
		}
	}

	void Awake ()
	{
		// A first run has no saved birth, so it keeps now.
		Stat.dt = System.DateTime.Now;
		Stat.Restore();
		StoreUI.Restore();
		Toy.Restore();
		ManualCount = Read("manual_count");
		SpeedCount = Read("speed_count");
		HistoryCost = Read("history_cost");
		EatCost = Read("eat_cost");
		foreach (Item item in items.Values) {
			item.count = PlayerPrefs.GetInt("item" + item.index, 0);
		}
		ShareCount = PlayerPrefs.GetInt("share_count", 0);
		WeiXin.dt = new System.DateTime(Read("share_dt"));
	}

	void Update ()
	{
		while (seconds < (long)Time.time) {
			seconds++;
			SpeedCount += CurrSpeed;
			Stat.autoFuck += Toy.count;
		}
		if (Total > Stat.maxPeople) {
			Stat.maxPeople = Total;
		}
	}

	void OnApplicationQuit ()
	{
		Stat.Save();
		StoreUI.Save();
		Toy.Save();
		// Counters are stored as strings, as Stat does, since PlayerPrefs holds only 32-bit ints.
		PlayerPrefs.SetString("manual_count", ManualCount + string.Empty);
		PlayerPrefs.SetString("speed_count", SpeedCount + string.Empty);
		PlayerPrefs.SetString("history_cost", HistoryCost + string.Empty);
		PlayerPrefs.SetString("eat_cost", EatCost + string.Empty);
		foreach (Item item in items.Values) {
			PlayerPrefs.SetInt("item" + item.index, item.count);
		}
		PlayerPrefs.SetInt("share_count", ShareCount);
		PlayerPrefs.SetString("share_dt", WeiXin.dt.Ticks + string.Empty);
		PlayerPrefs.Save();
	}

	static long Read(string key)
	{
		return System.Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
	}
}

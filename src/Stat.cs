/*
 * Holds lifetime statistics in static fields, loads and stores them in PlayerPrefs, and writes
 * them to labels every frame. Counters are stored as decimal strings because PlayerPrefs has no
 * 64-bit integer type. Restore and Save must use the same keys, including the spelling
 * "manul_fuck".
 */
using UnityEngine;

public class Stat : MonoBehaviour
{
	public UILabel totalLabel;
	public UILabel maxLabel;
	public UILabel birthLabel;
	public UILabel clickTotalLabel;
	public UILabel clickLabel;
	public UILabel eatLabel;
	public UILabel autoFuckLabe;
	public UILabel totalEatLabel;
	public static System.DateTime dt;

	public static long[] eats = new long[5];
	public static long maxPeople = 0;
	public static long clickTimes = 0;
	public static long eatTimes = 0;
	public static long autoFuck = 0;
	public static long manualFuck = 0;

	public static long Total {
		get {
			// Amounts recorded in HistoryCost, such as Toy purchases, still count toward this
			// total.
			return Factory.Total + Factory.HistoryCost + Factory.EatCost;
		}
	}

	public static long TotalEat {
		get {
			long eat = 0;
			foreach (long i in eats) {
				eat += i;
			}
			return eat;
		}
	}

	public static void Restore()
	{
		for (int i = 0; i < 5; ++i) {
			// Convert.ToInt64 throws FormatException on a non-numeric stored value; only the birth
			// field below is parsed inside try.
			eats[i] = System.Convert.ToInt64(PlayerPrefs.GetString("eat"+i, "0"));
		}
		maxPeople = System.Convert.ToInt64(PlayerPrefs.GetString("max_people", "0"));
		clickTimes = System.Convert.ToInt64(PlayerPrefs.GetString("click_times", "0"));
		eatTimes = System.Convert.ToInt64(PlayerPrefs.GetString("eat_times", "0"));
		autoFuck = System.Convert.ToInt64(PlayerPrefs.GetString("auto_fuck", "0"));
		manualFuck = System.Convert.ToInt64(PlayerPrefs.GetString("manul_fuck", "0"));
		// Birth is stored as a UTC file-time tick count; an empty value leaves dt at its default.
		string ticks = PlayerPrefs.GetString("birth", string.Empty);
		if (!string.IsNullOrEmpty(ticks)) {
			try
			{
				dt = System.DateTime.FromFileTimeUtc(System.Convert.ToInt64(ticks));
			}
			catch {
			}
		}
	}
	
	public static void Save()
	{
		for (int i = 0; i < 5; ++i) {
			PlayerPrefs.SetString("eat"+i, eats[i] + string.Empty);
		}
		PlayerPrefs.SetString("max_people", maxPeople + string.Empty);
		PlayerPrefs.SetString("click_times", clickTimes + string.Empty);
		PlayerPrefs.SetString("eat_times", eatTimes + string.Empty);
		PlayerPrefs.SetString("auto_fuck", autoFuck + string.Empty);
		PlayerPrefs.SetString("manul_fuck", manualFuck + string.Empty);
		try
		{
			// ToFileTimeUtc throws for times before the file-time epoch, such as dt's default
			// value, so the catch lets the rest of Save run.
			PlayerPrefs.SetString("birth", dt.ToFileTimeUtc() + string.Empty);
		}
		catch {	
		}
		PlayerPrefs.Save();
	}

	void Update ()
	{
		totalLabel.text = string.Format("{0}人", Util.StrNumber(Total));
		maxLabel.text = string.Format("{0}人", Util.StrNumber(maxPeople));
		birthLabel.text = string.Format("{0}", dt.ToString());
		clickTotalLabel.text = string.Format("{0}人", Util.StrNumber(Factory.ManualCount));
		clickLabel.text = string.Format("{0}次", Util.StrNumber(clickTimes));
		eatLabel.text = string.Format("{0}人", Util.StrNumber(eatTimes));
		autoFuckLabe.text = string.Format("{0}次", Util.StrNumber(autoFuck));
		totalEatLabel.text = string.Format("{0}人", Util.StrNumber(TotalEat));
	}
}

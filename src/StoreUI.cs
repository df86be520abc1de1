/*
 * Builds the store grid once in Start, with a cell for every item in Factory.items whether owned
 * or not, and hands two of those cells' arrows to NewBie. list holds the indices already marked as
 * seen by Operate.MarkAll and is persisted as a comma-separated string. Redraw refreshes each cell
 * and the store flag, but only after Start has built the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreUI : MonoBehaviour
{
	public const int LEN = 110;
	public const int SEP = 20;
	public Transform root;
	public GameObject itemPrefab;

	static StoreUI instance;
	bool isInit;
	public static List<int> list = new List<int>();
	public static void Save()
	{
		string val = string.Empty;
		foreach (int idx in list) {
			// For list [3, 7] this writes "3,7,"; Restore drops the empty trailing entry.
			val += idx + ",";
		}
		PlayerPrefs.SetString("store_list", val);
	}

	public static void Restore()
	{
		string[] vals = PlayerPrefs.GetString("store_list", string.Empty).Split(",".ToCharArray(),
		    System.StringSplitOptions.RemoveEmptyEntries);
		// Adds to whatever list already holds, without clearing it first.
		foreach (string val in vals) {
			list.Add(System.Convert.ToInt32(val));
		}
	}

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		int size = (Util.Width - SEP) / 130;
		int xoffset = (Util.Width - size * LEN - (size - 1) * SEP) / 2 + 55;
		int idx = 0;
		for (int i = 0; i < 400; ++i)
		{
			if (!Factory.items.ContainsKey(i)) {
				continue;
			}
			GameObject itemObj = Util.InstantiateLayer(itemPrefab, root);
			ItemCtr itemCtr = itemObj.GetComponent<ItemCtr>();
			itemCtr.item = Factory.items[i];
			int x = -Util.Width / 2 + xoffset + 130 * (idx % size);
			int y = (int)(itemObj.transform.localPosition.y - 130 * (idx / size));
			itemObj.transform.localPosition = new Vector3 (x, y, 0);
			itemObj.GetComponent<UIDragScrollView>().scrollView = transform.parent.GetComponent<UIScrollView>();
			if (itemCtr.item.itemName.Equals ("印度草")) {
				NewBie.arraw4 = itemCtr.arraw;
				NewBie.Redraw ();
			}
			if (itemCtr.item.itemName.Equals ("5号电池")) {
				NewBie.arrawCell = itemCtr.arraw;
				NewBie.Redraw ();
			}
			idx++;
		}
		// Set last, so any Redraw call that arrives before the grid exists is ignored.
		isInit = true;
	}

	public static void Redraw()
	{
		if (instance == null || !instance.isInit) {
			return;
		}
		foreach (Transform child in instance.root)
		{
			ItemCtr ctr = child.GetComponent<ItemCtr>();
			if (ctr != null) {
				ctr.Redraw();
			}
		}
		Operate.UpdateStoreFlag();
	}
}

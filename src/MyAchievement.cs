/*
 * Places a cell for each item in Factory.items with a key from 0 to 399 and a nonzero count, in a
 * centered grid under this object. It links each cell to the enclosing scroll view, then moves the
 * ad panel 100 units below the last row.
 */
using UnityEngine;

public class MyAchievement : MonoBehaviour
{
	public GameObject itemPrefab;

	// 广告底板
	public Transform ad;

	// Use this for initialization
	void Start ()
	{
		Redraw();
	}
	
	public void Redraw ()
	{
		int size = (Util.Width - StoreUI.SEP) / 130;
		// With Util.Width 640, size is 4 columns and xoffset is (640-440-60)/2+55 = 125, so the
		// columns sit at x = -195, -65, 65 and 195.
		int xoffset = (Util.Width - size * StoreUI.LEN - (size - 1) * StoreUI.SEP) / 2 + 55;
		int idx = 0;
		float y = 0;
		for (int i = 0; i < 400; ++i) {
			if (!Factory.items.ContainsKey (i) || Factory.items[i].count == 0) {
				continue;
			}
			GameObject itemObj = Util.InstantiateLayer(itemPrefab, transform);
			ItemCtr itemCtr = itemObj.GetComponent<ItemCtr>();
			itemCtr.item = Factory.items[i];
			int x = -Util.Width / 2 + xoffset + 130 * (idx % size);
			int _y = (int)(itemObj.transform.localPosition.y - 130 * (idx / size));
			itemObj.transform.localPosition = new Vector3 (x, _y, 0);
			y = _y;
			itemObj.GetComponent<UIDragScrollView>().scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			idx++;
		}
		ad.localPosition = new Vector3 (ad.localPosition.x, transform.localPosition.y + y - 100, ad.localPosition.z);
	}
}

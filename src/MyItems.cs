/*
 * Builds the same owned-item grid as the achievement tab. Cells wrap every size columns, each row
 * sits 130 units below the prefab's own y, and the ad panel follows the last row.
 */
using UnityEngine;

public class MyItems : MonoBehaviour
{
	public GameObject itemPrefab;

	// 广告底板
	public Transform ad;

	// Use this for initialization
	void Start ()
	{
		Redraw ();
	}
	
	public void Redraw ()
	{
		int size = (Util.Width - StoreUI.SEP) / 130;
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
			// idx/size is the row, so with 4 columns the fifth owned item (idx 4) starts row 1,
			// 130 units lower.
			int _y = (int)(itemObj.transform.localPosition.y - 130 * (idx / size));
			itemObj.transform.localPosition = new Vector3 (x, _y, 0);
			y = _y;
			itemObj.GetComponent<UIDragScrollView>().scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			idx++;
		}
		// y stays 0 when no item is owned, so the ad then sits 100 below this object's own y.
		ad.localPosition = new Vector3 (ad.localPosition.x, transform.localPosition.y + y - 100, ad.localPosition.z);
	}
}

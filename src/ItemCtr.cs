/*
 * Binds one Item to a cell's labels and routes the cell's taps. A locked item opens UnlockDialog
 * with its threshold. An unlocked one opens BuyDialog, whose callback charges the cost, adds one
 * to the count and redraws the store.
 */
using UnityEngine;

/// <summary>
/// A store cell, also used by the owned-items grids.
/// </summary>
public class ItemCtr : MonoBehaviour
{
	public Item item;
	public UILabel nameLabel;
	public UILabel costLabel;
	public UILabel countLabel;
	// Shown while the item is locked.
	public GameObject lockObj;
	// The tutorial's hint on this cell.
	public GameObject arraw;

	void Awake ()
	{
		GetComponent<Button>().eClick += (target) =>
		{
			// Both tutorial checks run before the lock check, so tapping the marked cell moves the
			// tutorial on even when the item is locked.
			if (NewBie.step == NewBieStep.CLICK_ITEM && arraw == NewBie.arraw4) {
				NewBie.step = NewBieStep.WAIT_100FUCK;
			}
			if (NewBie.step_notify == NewBieStep.CLICK_CELL && arraw == NewBie.arrawCell) {
				NewBie.step_notify = NewBieStep.END;
			}
			if (item.IsLock) {
				UnlockDialog.Show(item.itemName, string.Format("儿孙总数达到{0}人解锁", Util.StrNumber(item.unlock)), UnlockDialog.Hide);
				return;
			}
			// The item's index doubles as the dialog's sprite name.
			BuyDialog.Show(item.index + string.Empty, item.itemName, item.cost, item.count, item.desc, () =>
			{
				Factory.HistoryCost += item.cost;
				item.count++;
				BuyDialog.Hide();
				StoreUI.Redraw();
			});
		};
	}

	/// <summary>
	/// Redraw reads item, so item must be set before the first frame after the cell becomes active.
	/// </summary>
	void Start ()
	{
		Redraw();
	}

	public void Redraw ()
	{
		nameLabel.text = item.itemName;
		costLabel.text = Util.StrNumber(item.cost);
		countLabel.text = string.Format("X{0}", item.count);
		lockObj.SetActive(item.IsLock);
		gameObject.SetActive(item.Visible);
	}
}

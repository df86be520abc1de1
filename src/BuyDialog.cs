/*
 * A single purchase dialog. Awake registers the instance, hides it and hooks both buttons. Show
 * fills the icon and labels, keeps the price and callback, and opens the dialog. Pressing buy runs
 * the stored callback only while Factory.Total covers that price. The callback itself does the
 * paying, closing and redrawing, as ItemCtr's does. Close only hides the dialog.
 */
using UnityEngine;

public class BuyDialog : MonoBehaviour
{
	/// <summary>
	/// Until Awake sets this, Show and Hide do nothing.
	/// </summary>
	static BuyDialog instance;
	public UISprite icon;
	public UILabel titleLabel;
	public UILabel costLabel;
	public UILabel countLabel;
	public UILabel descLabel;
	public Button buy;
	public Button close;

	long cost;
	OnBuyCallback cb;

	void Awake ()
	{
		instance = this;
		// Starts hidden, like UnlockDialog.
		Hide();
		buy.eClick += (target) => {
			// Nothing is bought while too few descendants are alive to pay.
			if (cb != null && Factory.Total >= cost) {
				cb();
			}
		};
		close.eClick += (target) => Hide();
	}

	public static void Hide()
	{
		if (instance != null) {
			instance.gameObject.SetActive(false);
		}
	}

	public static void Show(string icon, string title, long cost, int count, string desc, OnBuyCallback cb)
	{
		if (instance == null) {
			return;
		}
		instance.icon.spriteName = icon;
		instance.titleLabel.text = title;
		instance.costLabel.text = Util.StrNumber(cost);
		instance.countLabel.text = string.Format("X{0}", count);
		instance.descLabel.text = desc;
		instance.cost = cost;
		instance.cb = cb;
		instance.gameObject.SetActive(true);
	}
}

/*
 * Shows a single unlock prompt with a title and clue, and runs the most recent callback when its
 * button is pressed. It hides itself in Awake, and Show does nothing before Awake has run.
 */
using UnityEngine;

public class UnlockDialog : MonoBehaviour
{
	static UnlockDialog instance;
	public UILabel titleLabel;
	public UILabel clueLabel;
	public Button unlock;

	OnBuyCallback cb;

	void Awake ()
	{
		instance = this;
		Hide();
		unlock.eClick += (target) => {
			if (cb != null) {
				cb();
			}
		};
	}

	public static void Hide()
	{
		if (instance != null) {
			instance.gameObject.SetActive(false);
		}
	}

	public static void Show(string title, string clue, OnBuyCallback cb)
	{
		if (instance == null) {
			return;
		}
		instance.titleLabel.text = title;
		instance.clueLabel.text = clue;
		instance.cb = cb;
		instance.gameObject.SetActive(true);
	}
}

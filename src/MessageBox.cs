/*
 * A single message dialog. Awake registers the instance and hides it, Show fills the icon, title,
 * text and tip and opens it, and close hides it again. Show does nothing until Awake has run.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour
{
	static MessageBox instance;
	public UISprite icon;
	public UILabel titleLabel;
	public UILabel textLabel;
	public UILabel tipLabel;
	public Button close;

	void Awake ()
	{
		instance = this;
		// Starts hidden, like UnlockDialog.
		gameObject.SetActive(false);
		close.eClick += (target) => gameObject.SetActive(false);
	}

	public static void Show(string icon, string title, string text, string tip)
	{
		if (instance == null) {
			return;
		}
		instance.icon.spriteName = icon;
		instance.titleLabel.text = title;
		instance.textLabel.text = text;
		instance.tipLabel.text = tip;
		instance.gameObject.SetActive(true);
	}
}

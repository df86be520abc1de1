using UnityEngine;

public class Button : MonoBehaviour
{
	public event System.Action<GameObject> eClick;

	/// <summary>
	/// Sent on a tap: plays the click, then tells the listeners which object was tapped.
	/// </summary>
	void OnClick ()
	{
		SoundPlay.Click();
		if (eClick != null) {
			eClick(gameObject);
		}
	}
}

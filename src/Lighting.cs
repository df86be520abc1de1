using UnityEngine;

/// <summary>
/// The lightning shown while batteries tap 智叟.
/// </summary>
public class Lighting : MonoBehaviour
{
	static Lighting instance;
	public GameObject lightning;

	void Awake ()
	{
		instance = this;
		Redraw();
	}

	public static void Redraw()
	{
		if (instance == null) {
			return;
		}
		instance.lightning.SetActive(Toy.count > 0);
	}
}

// Stand-in for NGUI, the UI library, which can't be had here: the widgets keep their state and
// draw nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public Color color = Color.white;
}

public class UIScrollView : MonoBehaviour
{
	Vector3 start;

	void Awake ()
	{
		start = transform.localPosition;
	}

	/// <summary>
	/// Puts the view back where it stood at Awake.
	/// </summary>
	public void ResetPosition ()
	{
		transform.localPosition = start;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public static class NGUITools
{
	/// <summary>
	/// The component on the object itself, else on the nearest parent that has one.
	/// </summary>
	public static T FindInParents<T> (GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent) {
			if (t.GetComponent<T> () != null) {
				return t.GetComponent<T> ();
			}
		}
		return null;
	}
}

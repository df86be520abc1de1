using UnityEngine;

public class Util
{
	/// <summary>
	/// The UI root's width. The root is 960 high; Ratio shrinks screens narrower than 640:960, so
	/// they stay 640 wide, and wider ones grow.
	/// </summary>
	public static int Width {
		get { return Mathf.Max(640, Screen.width * 960 / Screen.height); }
	}

	/// <summary>
	/// An instance under parent, on its layer, at the prefab's local position and scale.
	/// </summary>
	public static GameObject InstantiateLayer(GameObject prefab, Transform parent)
	{
		GameObject obj = Object.Instantiate(prefab);
		obj.transform.parent = parent;
		obj.layer = parent.gameObject.layer;
		obj.transform.localPosition = prefab.transform.localPosition;
		obj.transform.localScale = prefab.transform.localScale;
		return obj;
	}

	public static Texture2D ScreenShot()
	{
		Texture2D texture = new Texture2D(Screen.width, Screen.height);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		return texture;
	}

	public static string StrNumber(long number)
	{
		return number.ToString();
	}
}

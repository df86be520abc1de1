/*
 * Shrinks this transform uniformly on screens narrower than 2:3, in the editor as well; a ratio of
 * 0.5 gives a scale of 0.75.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Ratio : MonoBehaviour
{
	void Awake ()
	{
		float ratio = (float)Screen.width / Screen.height;
		if (ratio > 640f / 960f) {
			transform.localScale = Vector3.one;
		} else {
			transform.localScale = Vector3.one * ratio * 960f / 640f;
		}
	}
}

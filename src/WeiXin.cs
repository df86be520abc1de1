/*
 * Shares a picture captioned with the total; only an accepted share stamps the time and adds to
 * the count.
 */
using UnityEngine;

public class WeiXin
{
	// The last share.
	public static System.DateTime dt;

	public static void Show(Texture texture, long total)
	{
		if (WeChat.Share(texture, string.Format("智叟已经有{0}个儿孙了！", Util.StrNumber(total)))) {
			dt = System.DateTime.Now;
			Factory.ShareCount++;
		}
	}
}

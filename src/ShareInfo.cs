/*
 * Each frame shows a three-hour countdown from WeiXin.dt, or the share prompt once it has run out,
 * and picks the reward text from Factory.ShareCount.
 */
using UnityEngine;

public class ShareInfo : MonoBehaviour
{
	public UILabel func;
	public UILabel desc;

	void Update ()
	{
		if (System.DateTime.Now.Subtract(WeiXin.dt).TotalSeconds < 10800) {
			int secondsLeft = 10800 - (int)System.DateTime.Now.Subtract(WeiXin.dt).TotalSeconds;
			// 10800 seconds is three hours; 3725 seconds left shows as 1:02:05.
			desc.text = string.Format("{0}:{1:00}:{2:00}", secondsLeft / 3600, secondsLeft % 3600 / 60, secondsLeft % 60);
		} else {
			desc.text = "分享微信";
		}
		if (Factory.ShareCount == 0) {
			if (func.text != "奖励子孙*5000") {
				func.text = "奖励子孙*5000";
			}
		} else if (Factory.ShareCount > 0) {
			if (func.text != "奖励金币*20") {
				func.text = "奖励金币*20";
			}
		}
	}
}

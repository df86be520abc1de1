/*
 * Every 0.1 s while enabled, refreshes the total and speed labels along with a rough percentile.
 * It also moves the tutorial between WAIT_100SON and CLICK_ADD2 as Factory.Total crosses 100.
 */
using UnityEngine;
using System.Collections;

public class TitleInfo : MonoBehaviour
{
	public UILabel total;
	public UILabel speed;

	// Each time the tab shows, since hiding it ends the coroutine.
	void OnEnable ()
	{
		StartCoroutine(Redraw());
	}

	IEnumerator Redraw()
	{
		while (true) {
			yield return new WaitForSeconds(0.1f);
			total.text = string.Format("当前共 {0} 个儿孙", Util.StrNumber(Factory.Total));
			speed.text = string.Format("{0} /秒（击败了全球{1}%的人）", Util.StrNumber(Factory.CurrSpeed), CalcWinner());
			if (Factory.Total >= 100 && NewBie.step == NewBieStep.WAIT_100SON) {
				NewBie.step = NewBieStep.CLICK_ADD2;
			}
			else if (Factory.Total < 100 && NewBie.step == NewBieStep.CLICK_ADD2) {
				NewBie.step = NewBieStep.WAIT_100SON;
			}
		}
	}
	
	int CalcWinner()
	{
		// Each tenfold step of speed maps to a fixed percentile; 2500 per second falls under 10000
		// and gives 10.
		if (Factory.CurrSpeed < 1) {
			return 0;
		}
		else if (Factory.CurrSpeed < 100) {
			return 1;
		}
		else if (Factory.CurrSpeed < 1000) {
			return 5;
		}
		else if (Factory.CurrSpeed < 10000) {
			return 10;
		}
		else if (Factory.CurrSpeed < 100000) {
			return 20;
		}
		else if (Factory.CurrSpeed < 1000000) {
			return 40;
		}
		else if (Factory.CurrSpeed < 10000000) {
			return 60;
		}
		else if (Factory.CurrSpeed < 100000000) {
			return 80;
		}
		else if (Factory.CurrSpeed < 1000000000) {
			return 90;
		}
		return 99;
	}
}

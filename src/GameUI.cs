/*
 * Wires the game tab's two buttons. A tap on fuck counts one hand-made descendant and one click,
 * plays its sound and moves the tutorial past CLICK_FUCK. Share calls Operate.Shot.
 */
using UnityEngine;

/// <summary>
/// The game tab: tapping 智叟 and sharing.
/// </summary>
public class GameUI : MonoBehaviour
{
	public static GameUI instance;
	public Button fuck;
	public Button share;

	void Awake ()
	{
		instance = this;
		fuck.eClick += (target) =>
		{
			Factory.ManualCount++;
			Stat.clickTimes++;
			SoundPlay.Fuck();
			if (NewBie.step == NewBieStep.CLICK_FUCK) {
				NewBie.step = NewBieStep.CLICK_STORE;
			}
		};
		share.eClick += (target) => Operate.Shot();
	}

	public void Redraw ()
	{
		Lighting.Redraw();
	}
}

/*
 * Plays each sound as a new child object with an AudioSource and a SoundPlayCtr, which repeats or
 * removes it. Background and Eat clear every child first and then loop at SOUND_MAX, while Click
 * and Fuck play once on top at full volume. Fuck restarts the background two seconds later. The on
 * flag is persisted under "sound" and gates every play call.
 */
using UnityEngine;
using System.Collections;

public class SoundPlay : MonoBehaviour
{
	public const float SOUND_MAX = 0.7f;

	static SoundPlay instance;

	public AudioClip click;
	public AudioClip fuck;
	public AudioClip common;
	public AudioClip eat;

	public Button on_off;

	static bool on = true;

	void Awake ()
	{
		instance = this;
		on_off.eClick += (target) =>
		{
			on = !on;
			if (on)
			{
				on_off.GetComponent<UISprite>().spriteName = "60100_1";
				Background();
			}
			else
			{
				on_off.GetComponent<UISprite>().spriteName = "60100_2";
				Stop();
			}
			// SetInt runs without PlayerPrefs.Save, so the choice is written when prefs are next
			// saved or the app quits.
			PlayerPrefs.SetInt("sound", on ? 1 : 0);
		};
		on = PlayerPrefs.GetInt("sound", 1) == 1;
		if (on) {
			on_off.GetComponent<UISprite>().spriteName = "60100_1";
			Background();
		}
		else {
			on_off.GetComponent<UISprite>().spriteName = "60100_2";
			Stop();
		}
	}

	public static void Background()
	{
		if (instance == null || instance.common == null || !on)
		{
			return;
		}
		Stop();
		Play(instance.common, true, false);
	}

	public static void Eat()
	{
		if (instance == null || instance.eat == null || !on)
		{
			return;
		}
		Stop();
		Play(instance.eat, true, false);
	}

	public static void Click()
	{
		if (instance == null || instance.click == null || !on)
		{
			return;
		}
		Play(instance.click, false, false);
	}

	public static void Fuck()
	{
		if (instance == null || instance.fuck == null || !on)
		{
			return;
		}
		Play(instance.fuck, false, false);
		instance.StartCoroutine(instance.DelayBackground());
	}

	public static void Stop()
	{
		foreach (Transform child in instance.transform)
		{
			// Passing false destroys each child at once rather than fading it out.
			child.GetComponent<SoundPlayCtr>().Stop(false);
		}
	}

	public static void Play(AudioClip ac, bool bLoop, bool bFade)
	{
		GameObject soundPlay = new GameObject(ac.name);
		soundPlay.transform.parent = instance.transform;
		AudioSource audioSource = soundPlay.AddComponent<AudioSource>();
		SoundPlayCtr soundPlayCtr = soundPlay.AddComponent<SoundPlayCtr>();
		audioSource.clip = ac;
		audioSource.volume = bLoop ? SOUND_MAX : 1;
		audioSource.minDistance = 1000;
		audioSource.maxDistance = 1000;
		audioSource.time = 0;
		// Looping comes from SoundPlayCtr restarting playback, not from AudioSource.loop.
		audioSource.loop = false;
		soundPlayCtr.Play(bLoop, bFade);
	}

	IEnumerator DelayBackground()
	{
		yield return new WaitForSeconds(2f);
		// Background stops every child first, so anything still playing is cut off.
		Background();
	}
}

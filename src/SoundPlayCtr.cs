/*
 * Manages one sound object. Play starts its AudioSource and watches for the end, restarting the
 * sound if it loops or destroying the object if it is a one-shot. Stop removes the object at once
 * or after a fade.
 */
using UnityEngine;
using System.Collections;

public class SoundPlayCtr : MonoBehaviour
{
	const float SOUND_MAX = 0.7f;

	public void Play(bool bLoop, bool bFade)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.Play();
		StartCoroutine(Replay(source, bLoop));
		if (!bLoop)
		{
			StartCoroutine(WaitEnd(source, bLoop));
		}
	}

	public void Stop(bool bFade)
	{
		AudioSource source = GetComponent<AudioSource>();
		if (!bFade)
		{
			Destroy(source.gameObject);
		}
		else
		{
			StartCoroutine(FadeOut());
		}
	}

	IEnumerator Replay (AudioSource source, bool bLoop)
	{
		while (source.isPlaying) {
			yield return null;
		}
		// This extra frame lets a one-shot's WaitEnd destroy the object first, since Destroy
		// completes at frame end and stops this coroutine.
		yield return null;
		Play(bLoop, true);
	}

	IEnumerator FadeOut()
	{
		AudioSource source = GetComponent<AudioSource>();
		float speed = 1.4f;
		float vol = SOUND_MAX;
		// Volume starts from SOUND_MAX and drops 1.4 per second, so the fade takes 0.5 s.
		while (vol > 0) {
			vol -= Time.deltaTime * speed;
			if (vol < 0) {
				vol = 0;
			}
			if (source == null) {
				yield break;
			}
			source.volume = vol;
			yield return null;
		}
		if (source != null) {
			Destroy(source.gameObject);
		}
	}

	IEnumerator WaitEnd(AudioSource source, bool bLoop)
	{
		while (source != null && source.isPlaying) {
			yield return null;
		}
		if (source != null) {
			Destroy(source.gameObject);
		}
	}
}

/*
 * Fades a CanvasGroup in, holds it for visibleTime seconds, then fades it out, by chaining
 * coroutines started by name: FadeIn, then Kirakira, then FadeOut. Update advances the timer only
 * during the visible phase, and Kirakira waits on it.
 */
using System.Collections;
using UnityEngine;

using System;

public class HeartEffect : MonoBehaviour {

	[SerializeField]
	private CanvasGroup		cg;

	public float			visibleTime;

	// ちかちかモードです
	private bool			isKiraKiraMode = false;

	private float			time = 0.0f;

	private System.Random	rand = new System.Random();

	// Use this for initialization
	void Start () {
		isKiraKiraMode = false;
		time = 0.0f;

		StartCoroutine("FadeIn");
	}
	
	// Update is called once per frame
	void Update () {
		if (!isKiraKiraMode) {
			return;
		}

		time += Time.deltaTime;
	}

	IEnumerator FadeIn(){
		while (1.0f > cg.alpha) {
			// Alpha rises by deltaTime per frame, so a fade from 0 takes about one second.
			cg.alpha += Time.deltaTime;
			yield return null;
		}
		cg.alpha = 1.0f;
		isKiraKiraMode = true;

		StartCoroutine("Kirakira");
	}

	IEnumerator FadeOut () {
		while (0.0f < cg.alpha) {
			cg.alpha -= Time.deltaTime;

			yield return null;
		}

		cg.alpha = 0;
	}

	IEnumerator Kirakira() {
		while (visibleTime > time) {
			yield return null;
		}
		time = 0;
		isKiraKiraMode = false;

		StartCoroutine("FadeOut");
	}
}

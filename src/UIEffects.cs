/*
 * Pulses an object by tweening its scale to target over 0.05 seconds, then back to start.
 */
using UnityEngine;
using System.Collections;

public class UIEffects : MonoBehaviour 
{
	static public IEnumerator Bounce(GameObject obj, float start, float target)
	{
		TweenScale.Begin(obj, 0.05f, target * Vector3.one);
		yield return new WaitForSeconds(0.05f);
		TweenScale.Begin(obj, 0.05f, start * Vector3.one);
	}
}

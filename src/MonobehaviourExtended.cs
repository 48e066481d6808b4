using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An extension of the monoBehaviour object exposing new utility methods like WaitAndCall.
/// </summary>
public static class MonobehaviourExtended
{
	/// <summary>
	/// Wait for a given amount of seconds and then invokes an action.
	/// </summary>
	/// <param name="monoBehaviour">The caller monoBehaviour object.</param>
	/// <param name="delay">Delay in seconds to wait before invoke.</param>
	/// <param name="action">The action you wish to invoke after the delay.</param>
	public static void WaitAndCall(this MonoBehaviour monoBehaviour, float delay, Action action)
	{
		// The coroutine stops if this behaviour is destroyed or disabled, and the action then
		// never runs.
		monoBehaviour.StartCoroutine(Wait(delay, action));
	}

	private static IEnumerator Wait(float delay, Action action)
	{
		// The wait uses scaled time, so a time scale of 0 holds the action back.
		yield return new WaitForSeconds(delay);
		action.Invoke();
	}
}

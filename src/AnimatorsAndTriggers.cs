using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

//This script contains the data structures related to trigger and animation.


//This structure holds information regarding animator, trigger to be set, callback for end signal
[System.Serializable]
public struct AnimatorsAndTriggersInfo{
	/// <summary>
	/// Because this is a struct, an entry read from a list is a copy.
	/// </summary>
	public Animator animator;
	public string trigger;
	public UnityEvent someEvent;
}

//This structure holds list of information regarding animator, trigger to be set, callback for end signal
[System.Serializable]
public struct AnimatorsAndTriggersList{
	/// <summary>
	/// Changing set[i].trigger will not compile; read the element, edit it and assign the whole
	/// element back.
	/// </summary>
	public List<AnimatorsAndTriggersInfo> set;
}

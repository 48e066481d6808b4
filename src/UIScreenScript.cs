using UnityEngine;
using UnityEngine.UI;

///<summary>
///Script for the UI Screens
///</summary>
public class UIScreenScript : ScreenScript
{
}

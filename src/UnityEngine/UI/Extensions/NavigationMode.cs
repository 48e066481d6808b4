/*
 * Chooses whether navigation is set automatically or by hand.
 */
namespace UnityEngine.UI.Extensions
{
	public enum NavigationMode
	{
		Auto,
		Manual
	}
}

/*
 * Names the RGBA and hue, saturation, value channels a color picker edits.
 */
namespace UnityEngine.UI.Extensions.ColorPicker
{
	public enum ColorValues
	{
		R,
		G,
		B,
		A,

		Hue,
		Saturation,
		Value
	}
}

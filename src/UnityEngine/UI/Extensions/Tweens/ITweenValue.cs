/*
 * Tween target: takes float progress, gives duration and time-scale choice, checks validity,
 * finishes.
 */
namespace UnityEngine.UI.Extensions.Tweens
{
	internal interface ITweenValue
	{
		void TweenValue(float floatPercentage);
		bool ignoreTimeScale { get; }
		float duration { get; }
		bool ValidTarget();
		void Finished();
	}
}

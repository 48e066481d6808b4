/*
 * Chooses how autocomplete searches its options: by array sorting or LINQ.
 */
namespace UnityEngine.UI.Extensions
{
	public enum AutoCompleteSearchType
	{
		ArraySort,
		Linq
	}
}

/*
 * Lets box selection mark an item selected or preselected and reach its transform.
 */
namespace UnityEngine.UI.Extensions
{
	public interface IBoxSelectable
	{
		bool selected
		{
			get;
			set;
		}

		bool preSelected
		{
			get;
			set;
		}

		Transform transform
		{
			get;
		}
	}
}

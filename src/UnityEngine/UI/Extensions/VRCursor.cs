using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// Simple Dummy class to test the VR Event Handling, and act as a model for your getting the head position to register events. 
	/// </summary>
	[AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour
	{
		/// <summary>
		/// Mouse pixels are multiplied by these values, so with xSens 0.01 a mouse x of 800 places
		/// the cursor at x 8.
		/// </summary>
		public float xSens;
		public float ySens;
		private Collider currentCollider;

		void Update ()
		{
			Vector3 cursorPosition=new Vector3 ();
			cursorPosition.x = (Input.mousePosition.x * xSens );
			// The y value is scaled and then shifted down one unit: mouse y 500 with ySens 0.01
			// gives 4.
			cursorPosition.y=((Input.mousePosition.y * ySens) - 1);
			cursorPosition.z=transform.position.z;
			transform.position = cursorPosition;
			VRInputModule.cursorPosition=this.transform.position;

			// A click does nothing unless the cursor is currently inside a trigger collider.
			if (Input.GetMouseButtonDown (0)) {
				if (currentCollider) {
					VRInputModule.PointerSubmit (currentCollider.gameObject);
				}
			}
		}

		void OnTriggerEnter (Collider other)
		{	
			VRInputModule.PointerEnter (other.gameObject);
			currentCollider = other;

		
		}

		void OnTriggerExit (Collider other)
		{
			VRInputModule.PointerExit (other.gameObject);
			// Another element's enter may already have come first.
			if (currentCollider == other) {
				currentCollider = null;
			}
		
		}
	}
}

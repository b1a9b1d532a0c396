using UnityEngine;
using UnityEngine.EventSystems;


namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
		public int MovementRange = 100;

		public bool flag_Touch = false;
		public Vector2 direction;

		private Vector3 startPos;


		public void setMovementRange(int range)
		{
			MovementRange = range;
		}


        public void OnPointerDown(PointerEventData data)
        {
			// ScreenTouch has just moved the stick under the finger, so that becomes the centre.
			startPos = transform.position;
			flag_Touch = true;
        }


        public void OnDrag(PointerEventData data)
        {
			Vector2 delta = Vector2.ClampMagnitude(data.position - (Vector2)startPos, MovementRange);

			transform.position = startPos + (Vector3)delta;
			direction = delta / MovementRange;
        }


        public void OnPointerUp(PointerEventData data)
        {
			transform.position = startPos;
			flag_Touch = false;
			direction = Vector2.zero;
        }

    }
}

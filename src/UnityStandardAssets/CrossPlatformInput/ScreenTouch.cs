/*
 * Makes a panel act as a floating joystick. A press moves the joystick graphic to the touch point
 * and forwards the event, drags are forwarded, and a release sends the graphic back to its rest
 * position.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace UnityStandardAssets.CrossPlatformInput
{
    public class ScreenTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
		
        public RectTransform rect_Canvas;
		public RectTransform rect_Panel;

        public GameObject joystickObject;
		public Joystick joystick;

		private RectTransform joystickTransform;

		private Vector3 originPos;

		void Awake()
		{
			joystickTransform = joystickObject.GetComponent<RectTransform> ();
				
		}


		void Start(){
			
			float width = rect_Panel.rect.width;

			// The range is half the panel width, truncated to an int, so a 301-wide panel gives
			// 150.
			joystick.setMovementRange ((int)(width*0.50f));

			// The rest position uses the width for both x and y, so a 200-wide panel gives (200,
			// 200).
			originPos = new Vector3 (width, width);
			joystickTransform.anchoredPosition = originPos;

		}


        public void OnPointerDown(PointerEventData data)
        {
			joystickTransform.position = data.position;

			joystick.OnPointerDown(data);
        }


        public void OnPointerUp(PointerEventData data)
        {
			joystick.OnPointerUp (data);

			joystickTransform.anchoredPosition = originPos;
			
        }


        public void OnDrag(PointerEventData data)
        {
			joystick.OnDrag(data);
        }

    }
}

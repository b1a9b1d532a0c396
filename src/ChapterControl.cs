/*
 * Passes a pointer release on this UI element to the game manager to close the chapter card;
 * presses do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ChapterControl : MonoBehaviour , IPointerDownHandler,IPointerUpHandler
{
    public GameManager GM;
	public void OnPointerDown(PointerEventData data) {
        
    }
    public void OnPointerUp(PointerEventData data) {
        GM.ChapterClose();
    }
}

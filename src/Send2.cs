/*
 * Forwards a mouse press and a mouse release on this object to two separately named methods on
 * Target through SendMessage.
 */
using UnityEngine;

public class Send2 : MonoBehaviour {

	public GameObject Target;
	public string DownMethodName;
	public string UpMethodName;

	public void OnMouseDown()
	{
		Target.SendMessage(DownMethodName);
	}

	public void OnMouseUp()
	{
		Target.SendMessage(UpMethodName);
	}

}

/*
 * When this object is clicked, plays its AudioSource, starts fade_Message's fade-in animation,
 * waits 0.1 seconds and then loads the scene named SceneName.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour
{
 //読み込むシーン名
 public string SceneName;
 public Fade_Message fade_Message;
 
 public void OnMouseDown()
 {
  this.gameObject.SetActive(true);
  
  StartCoroutine("ButtonStartLoading");
 }

 //遅らせて、シーンを読み込みます
 IEnumerator ButtonStartLoading(){

  GetComponent<AudioSource>().Play ();

  fade_Message.SendMessage("StartFadeInAnimation");

  yield return new WaitForSeconds (0.1f);

  Application.LoadLevel (SceneName);
 }
}

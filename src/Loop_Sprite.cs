/*
 * Scrolls two background sprites left every frame; when the right one reaches x 0, the left one is
 * destroyed, the right one becomes the left, and a random prefab is spawned 20 units to its right.
 */
using UnityEngine;
using System.Collections;

public class Loop_Sprite : MonoBehaviour {

	public GameObject L_Sprite;
	public GameObject R_Sprite;

	public Transform L_SpriteTr;
	public Transform R_SpriteTr;

	public GameObject[] Sprites;


	public float LoopSpeed = 0.5f;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		Move ();
	
	}

	void Move()
	{
		L_SpriteTr.Translate (Vector3.left * LoopSpeed * Time.deltaTime);
		R_SpriteTr.Translate (Vector3.left * LoopSpeed * Time.deltaTime);

		if (R_SpriteTr.position.x <= 0) {

			Destroy (L_Sprite);
			Destroy (L_SpriteTr);

			L_Sprite = R_Sprite;
			L_SpriteTr = R_SpriteTr;

			Make ();

		}

	}

	void Make()
	{
		int index = Random.Range (0, Sprites.Length);

		R_Sprite = Instantiate (Sprites[index], new Vector3 (L_SpriteTr.position.x + 10 * 2, L_SpriteTr.position.y, 0),this.transform.rotation) as GameObject;

		R_SpriteTr = R_Sprite.transform;
	}



	/// <summary>
	/// Raises scrolling speed sevenfold for 0.2 seconds, then divides it back by 7.
	/// </summary>
	IEnumerator BlinkFX()
	{
		LoopSpeed = LoopSpeed * 7;
		yield return new WaitForSeconds (0.2f);
		LoopSpeed = LoopSpeed / 7;
	}




}

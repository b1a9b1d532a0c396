/*
 * Runs the good ending as one timed sequence: when the move animation reports done, EndRoutine
 * plays the big bang, shrinks tr, switches sounds and calls CZOAT's shake. It then cross-fades
 * three image pairs (Cosmos, Molecules, DNA), each shrinking over a 15 second stage. Next it swaps
 * the man's sprites, enlarges tr to 200 and shrinks it back while fading him in, turns him red
 * with an eat effect, and finally shows Final_GUI. Each animation is a coroutine started by name
 * that steps once per frame with Lerp and Time.deltaTime and ends at a threshold tracked by a bool
 * field. Collisions play an eat sound and destroy the other object, and the button handlers open
 * the leaderboard or load a scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ManEndTrue : MonoBehaviour {

	public CameraZoomOutAnimationTrue CZOAT;
	public ManOtherEndTrue MOET;

	/// <summary>
	/// Each call starts another independent run of the whole timeline, and nothing here stops two
	/// runs from overlapping.
	/// </summary>
	public void didFinishedMoveAnimation () {
		StartCoroutine ("EndRoutine");
	}

	public void cameraAnimation () {
		CZOAT.StartAnimation ();
	}

	/// <summary>
	/// EndRoutine calls this about 5 seconds in, together with AS_3.
	/// </summary>
	public void cameraShakeAnimation() {
		CZOAT.StartShakeAnimation ();
	}

	/// <summary>
	/// Serves both as the per-second scale drop for tr and as the per-second drop in PS_Blast start
	/// size.
	/// </summary>
	float scaleSpeed = 0.7f;

	/// <summary>
	/// Shared by scaleDownAnimation and scaleDownImageManAnimation, which EndRoutine starts about
	/// 51 seconds apart.
	/// </summary>
	bool flag_ScaleDownAnimation;
	/// <summary>
	/// Each flag is one field shared by every running coroutine of that kind, so the first fade to
	/// pass its limit clears it and the other loops of that kind exit on their next check.
	/// </summary>
	bool flag_FadeInAnimation;
	bool flag_FadeOutAnimation;

	/// <summary>
	/// Shrinks tr linearly by 0.7 per second toward a 0.07 floor. At 60 fps, 0.7 × 0.0167 ≈ 0.0117
	/// per frame, so a scale of 1 needs about 80 frames. The blast start size drops by 0.7 per
	/// second too.
	/// </summary>
	IEnumerator scaleDownAnimation () {

		// Both sources start with the shrink, and EndRoutine stops them 3 seconds later.
		AS_0.Play ();
		AS_1.Play ();

		flag_ScaleDownAnimation = true;

		while(flag_ScaleDownAnimation) {
			// The floor ends the loop and pins z to 1, because the Lerp target otherwise pulls z
			// toward 0.
			if(tr.localScale.x < 0.07f) {
				flag_ScaleDownAnimation = false;
				tr.localScale = new Vector3(0.07f, 0.07f, 1);
			} else {
				tr.localScale = Vector3.Lerp(tr.localScale,
				                             new Vector3(tr.localScale.x - scaleSpeed,tr.localScale.y - scaleSpeed, 0), Time.deltaTime);
				PS_Blast.startSize = PS_Blast.startSize - scaleSpeed * Time.deltaTime;
			}
			
			yield return null;
		}
		
		StopCoroutine("scaleDownAnimation");
	}

	public Animator animator;

	public Animator effectAnimator;
	public AudioSource AS_0;
	public AudioSource AS_1;
	public AudioSource AS_2;
	public AudioSource AS_3;

	public Transform tr;
	public GameObject Final_GUI;

	public AudioSource AS_Eat;
	public ParticleSystem PS;
	public ParticleSystem PS_Blast;
	public ParticleSystem PS_BigBang;

	public void didFinishedCameraAnimation() {

		Final_GUI.SetActive (true);
	}

	/// <summary>
	/// Fires for any 2D collision with this body, and the other object is destroyed without any
	/// check of what it is.
	/// </summary>
	void OnCollisionEnter2D(Collision2D collision) {
		AS_Eat.Play ();
		Destroy (collision.gameObject);
		effectAnimator.SetTrigger ("Man9_Eat");
	}

	IEnumerator fadeInAnimation (Image img) {
		
		flag_FadeInAnimation = true;
		
		while(flag_FadeInAnimation) {
			if(img.color.a > 1) {
				flag_FadeInAnimation = false;
				img.color = new Color(1, 1, 1, 1);
			} else {
				// Lerp with t = deltaTime raises alpha by 0.5 × deltaTime per frame (0.5 per
				// second) and pulls RGB toward white. From alpha 0 the loop runs about 2 seconds
				// until alpha passes 1, then snaps the color to opaque white.
				img.color = Color.Lerp(img.color, new Color(1,1,1, img.color.a + 0.5f), Time.deltaTime);
			}
			
			yield return null;
		}
		
		StopCoroutine("fadeInAnimation");
	}

	IEnumerator fadeInManAnimation () {
		
		flag_FadeInAnimation = true;
		
		while(flag_FadeInAnimation) {
			// Same stepping as fadeInAnimation, applied to ManSprite and using the same shared
			// flag.
			if(ManSprite.color.a > 1) {
				flag_FadeInAnimation = false;
				ManSprite.color = new Color(1, 1, 1, 1);
			} else {
				ManSprite.color = Color.Lerp(ManSprite.color, new Color(1,1,1, ManSprite.color.a + 0.5f), Time.deltaTime);
			}
			
			yield return null;
		}
		
		StopCoroutine("fadeInManAnimation");
	}

	IEnumerator fadeOutAnimation (Image img) {
		
		flag_FadeOutAnimation = true;
		
		while(flag_FadeOutAnimation) {
			if(img.color.a < 0) {
				flag_FadeOutAnimation = false;
				img.color = new Color(1, 1, 1, 0);
			} else {
				// Alpha falls by 0.5 per second, so starting from 1 it drops below 0 in about 2
				// seconds, and the color is then set to transparent white.
				img.color = Color.Lerp(img.color, new Color(1,1,1, img.color.a - 0.5f), Time.deltaTime);
			}
			
			yield return null;
		}
		
		StopCoroutine("fadeOutAnimation");
	}

	public Image Image_Background0;
	public Image Image_Background1;
	public Image Image_Background2;

	public Image Image_Cosmos;
	public Image Image_Molecules;
	public Image Image_DNA;

	/// <summary>
	/// Floor scale for the Cosmos pair. The matching Speed value is a multiplier on the Lerp
	/// target, not a rate, and pairs 1 and 2 use the same numbers.
	/// </summary>
	float end_Scale0 = 0.3f;
	float end_Scale0_Speed = 0.7f;

	float end_Scale1 = 0.3f;
	float end_Scale1_Speed = 0.7f;

	float end_Scale2 = 0.3f;
	float end_Scale2_Speed = 0.7f;

	bool flag_ScaleDownImage0Animation;
	bool flag_ScaleDownImageBack0Animation;
	
	bool flag_ScaleDownImage1Animation;
	bool flag_ScaleDownImageBack1Animation;
	
	bool flag_ScaleDownImage2Animation;
	bool flag_ScaleDownImageBack2Animation;

	IEnumerator scaleDownImage0Animation () {
		
		flag_ScaleDownImage0Animation = true;
		
		while(flag_ScaleDownImage0Animation) {
			// Below end_Scale0 the scale is pinned to it, with z set to 0, and the loop ends.
			if(Image_Cosmos.rectTransform.localScale.x < end_Scale0) {
				flag_ScaleDownImage0Animation = false;
				Image_Cosmos.rectTransform.localScale = new Vector3(end_Scale0, end_Scale0, 0);
			} else {
				// A Lerp toward 0.7 × scale with t = deltaTime removes 0.3 × scale × deltaTime per
				// frame, roughly e^(-0.3t). Going from 1 to the 0.3 floor takes ln(1/0.3)/0.3 ≈ 4
				// seconds, well inside a 15 second stage.
				Image_Cosmos.rectTransform.localScale = Vector3.Lerp(Image_Cosmos.rectTransform.localScale,
				                                                     new Vector3(Image_Cosmos.rectTransform.localScale.x * end_Scale0_Speed,
				                                                             Image_Cosmos.rectTransform.localScale.y * end_Scale0_Speed, 0), Time.deltaTime);
			}
			
			yield return null;
		}
		
		StopCoroutine("scaleDownImage0Animation");
	}

	IEnumerator scaleDownImage1Animation () {
		
		flag_ScaleDownImage1Animation = true;
		
		while(flag_ScaleDownImage1Animation) {
			if(Image_Molecules.rectTransform.localScale.x < end_Scale1) {
				flag_ScaleDownImage1Animation = false;
				Image_Molecules.rectTransform.localScale = new Vector3(end_Scale1, end_Scale1, 0);
			} else {
				Image_Molecules.rectTransform.localScale = Vector3.Lerp(Image_Molecules.rectTransform.localScale,
				                                                        new Vector3(Image_Molecules.rectTransform.localScale.x * end_Scale1_Speed,
				            Image_Molecules.rectTransform.localScale.y * end_Scale1_Speed, 0), Time.deltaTime);
			}
			
			yield return null;
		}
		
		StopCoroutine("scaleDownImage1Animation");
	}

	IEnumerator scaleDownImage2Animation () {
		
		flag_ScaleDownImage2Animation = true;
		
		while(flag_ScaleDownImage2Animation) {
			if(Image_DNA.rectTransform.localScale.x < end_Scale2) {
				flag_ScaleDownImage2Animation = false;
				Image_DNA.rectTransform.localScale = new Vector3(end_Scale2, end_Scale2, 0);
			} else {
				Image_DNA.rectTransform.localScale = Vector3.Lerp(Image_DNA.rectTransform.localScale,
				                                                  new Vector3(Image_DNA.rectTransform.localScale.x * end_Scale2_Speed,
				            Image_DNA.rectTransform.localScale.y * end_Scale2_Speed, 0), Time.deltaTime);
			}
			
			yield return null;
		}
		
		StopCoroutine("scaleDownImage2Animation");
	}

	/// <summary>
	/// Same decay as scaleDownImage0Animation, so the Cosmos image and its background shrink in
	/// step when started in the same frame.
	/// </summary>
	IEnumerator scaleDownImageBack0Animation () {
		
		flag_ScaleDownImageBack0Animation = true;
		
		while(flag_ScaleDownImageBack0Animation) {
			if(Image_Background0.rectTransform.localScale.x < end_Scale0) {
				flag_ScaleDownImageBack0Animation = false;
				Image_Background0.rectTransform.localScale = new Vector3(end_Scale0, end_Scale0, 0);
			} else {
				Image_Background0.rectTransform.localScale = Vector3.Lerp(Image_Background0.rectTransform.localScale,
				                                                          new Vector3(Image_Background0.rectTransform.localScale.x * end_Scale0_Speed,
				            Image_Background0.rectTransform.localScale.y * end_Scale0_Speed, 0), Time.deltaTime);
			}
			
			yield return null;
		}
		
		StopCoroutine("scaleDownImageBack0Animation");
	}

	IEnumerator scaleDownImageBack1Animation () {
		
		flag_ScaleDownImageBack1Animation = true;
		
		while(flag_ScaleDownImageBack1Animation) {
			if(Image_Background1.rectTransform.localScale.x < end_Scale1) {
				flag_ScaleDownImageBack1Animation = false;
				Image_Background1.rectTransform.localScale = new Vector3(end_Scale1, end_Scale1, 0);
			} else {
				Image_Background1.rectTransform.localScale = Vector3.Lerp(Image_Background1.rectTransform.localScale,
				                                                          new Vector3(Image_Background1.rectTransform.localScale.x * end_Scale1_Speed,
				            Image_Background1.rectTransform.localScale.y * end_Scale1_Speed, 0), Time.deltaTime);
			}
			
			yield return null;
		}
		
		StopCoroutine("scaleDownImageBack1Animation");
	}

	IEnumerator scaleDownImageBack2Animation () {
		
		flag_ScaleDownImageBack2Animation = true;
		
		while(flag_ScaleDownImageBack2Animation) {
			if(Image_Background2.rectTransform.localScale.x < end_Scale2) {
				flag_ScaleDownImageBack2Animation = false;
				Image_Background2.rectTransform.localScale = new Vector3(end_Scale2, end_Scale2, 0);
			} else {
				Image_Background2.rectTransform.localScale = Vector3.Lerp(Image_Background2.rectTransform.localScale,
				                                                          new Vector3(Image_Background2.rectTransform.localScale.x * end_Scale2_Speed,
				            Image_Background2.rectTransform.localScale.y * end_Scale2_Speed, 0), Time.deltaTime);
			}
			
			yield return null;
		}
		
		StopCoroutine("scaleDownImageBack2Animation");
	}

	IEnumerator scaleDownImageManAnimation () {
		
		flag_ScaleDownAnimation = true;
		
		while(flag_ScaleDownAnimation) {
			if(tr.localScale.x < 0.125f) {
				flag_ScaleDownAnimation = false;
				tr.localScale = new Vector3(0.125f, 0.125f, 1);
			} else {
				// The target is 0.001 × scale, so each frame removes about 0.999 × scale ×
				// deltaTime. From the 200 set in EndRoutine to the 0.125 floor takes ln(1600) ≈
				// 7.4 seconds, which ends before the following 10 second wait does.
				tr.localScale = Vector3.Lerp(tr.localScale,
				                             new Vector3(tr.localScale.x  * 0.001f,tr.localScale.y  * 0.001f, 0), Time.deltaTime);
			}
			
			yield return null;
		}
		
		StopCoroutine("scaleDownImageManAnimation");
	}

	/// <summary>
	/// Timeline from start: 3 s stop AS_0/AS_1, 4 s AS_2, 5 s AS_3 and shake, 6 s Cosmos pair, 21 s
	/// Molecules pair, 36 s DNA pair and sprite swap, 51 s man fade-in and shrink, 61 s eat effect,
	/// 66 s menu.
	/// </summary>
	IEnumerator EndRoutine () {

		PS_BigBang.Play ();

		StartCoroutine ("scaleDownAnimation");

		yield return new WaitForSeconds (3.0f);
		AS_0.Stop ();
		AS_1.Stop ();

		yield return new WaitForSeconds (1.0f);
		AS_2.Play ();

		yield return new WaitForSeconds (1.0f);
		AS_3.Play ();

		cameraShakeAnimation ();

		yield return new WaitForSeconds (1.0f);

		// The string form of StartCoroutine passes at most one argument, which is how each fade
		// receives its Image.
		StartCoroutine ("fadeInAnimation", Image_Cosmos);
		StartCoroutine ("fadeInAnimation", Image_Background0);

		StartCoroutine ("scaleDownImage0Animation");
		StartCoroutine ("scaleDownImageBack0Animation");

		yield return new WaitForSeconds (15.0f);

		// Each stage fades the previous pair out while the next pair fades in and shrinks, so the
		// two overlap for about 2 seconds.
		StartCoroutine ("fadeOutAnimation", Image_Cosmos);
		StartCoroutine ("fadeOutAnimation", Image_Background0);

		StartCoroutine ("fadeInAnimation", Image_Molecules);
		StartCoroutine ("fadeInAnimation", Image_Background1);

		StartCoroutine ("scaleDownImage1Animation");
		StartCoroutine ("scaleDownImageBack1Animation");

		yield return new WaitForSeconds (15.0f);

		StartCoroutine ("fadeOutAnimation", Image_Molecules);
		StartCoroutine ("fadeOutAnimation", Image_Background1);

		StartCoroutine ("fadeInAnimation", Image_DNA);
		StartCoroutine ("fadeInAnimation", Image_Background2);

		StartCoroutine ("scaleDownImage2Animation");
		StartCoroutine ("scaleDownImageBack2Animation");

		// Hides this object's own SpriteRenderer and sets tr to 200, giving
		// scaleDownImageManAnimation a large starting size.
		gameObject.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.0f);
		tr.localScale = new Vector3 (200f, 200f, 0f);

		ManSprite.sprite = ManSpriteSource;
		ManFrameSprite.sprite = ManSpriteFrameSource;
		// GetComponentInParent checks the object itself first, and every GameObject has a
		// Transform, so this resets the effect animator's own object to unit scale.
		effectAnimator.GetComponentInParent<Transform>().localScale = new Vector3 (1f, 1f, 1f);

		yield return new WaitForSeconds (15.0f);

		StartCoroutine ("fadeOutAnimation", Image_DNA);
		StartCoroutine ("fadeOutAnimation", Image_Background2);

		StartCoroutine ("fadeInManAnimation");
		StartCoroutine ("scaleDownImageManAnimation");

		yield return new WaitForSeconds (10.0f);


		effectAnimator.SetTrigger ("Man3_Eat");
		AS_Eat.Play ();

		// The eat moment tints the man and the particle start color with the same red and shrinks
		// new particles to 0.01.
		ManSprite.color = redColor;
		PS.startColor = redColor;
		PS.startSize = 0.01f;

		yield return new WaitForSeconds (5.0f);

		// Showing the menu has no further effect if didFinishedCameraAnimation already activated
		// it.
		Final_GUI.SetActive (true);

	}

	#region Button Event
	
	public void ShowRank ()
	{
		// Opens the leaderboard UI of the active Social platform.
		Social.ShowLeaderboardUI ();
	}
	
	public void Replay () {
		
		// Replaces the current scene with the named one, so the names used here and in MainMenu
		// must match scenes in the build.
		Application.LoadLevel ("scMoneyKit");
	}
	
	public void MainMenu () {
		
		Application.LoadLevel ("scIntro");
	}
	
	#endregion

	/// <summary>
	/// About (0.71, 0.16, 0.16) with full alpha.
	/// </summary>
	Color redColor = new Color (180f / 255f, 40f / 255f, 40f / 255f, 1f);

	public SpriteRenderer ManSprite;
	public Sprite ManSpriteSource;
	public SpriteRenderer ManFrameSprite;
	public Sprite ManSpriteFrameSource;
}

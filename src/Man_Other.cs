/*
 * Runs a roaming creature that wanders, flees or chases, eats smaller creatures it touches, and
 * grows and changes colour with its size. Awake finds the object tagged Man and the GameManager
 * and picks a collider. Start applies class settings, plus level and colour for objects tagged
 * Man_Other, then starts two coroutines: one sets the Rigidbody2D velocity every frame from
 * oState, and one destroys the creature when it is far from Man. The trigger callbacks write
 * oState and the target that the patrol loop reads. Collisions compare Scale to decide which
 * creature is destroyed, and OnDestroy lowers GM.current_Count.
 */
using UnityEngine;
using System.Collections;

public class Man_Other : MonoBehaviour
{
	public Transform tr;
	public Animator mAnimator;
	public Transform tr_Man;
	public Transform man_OtherTarget;
	public CircleCollider2D cCollider;

	/// <summary>
	/// Written by setOtherState from the trigger callbacks and read each frame by
	/// Routine_RandomPatrol to pick a heading.
	/// </summary>
	public OthersState oState;
	
	public bool flag_Move = false;
	/// <summary>
	/// While set, the heading comes from tr_Man and other creatures in range are ignored as
	/// targets.
	/// </summary>
	public bool flag_isMan = false;

	/// <summary>
	/// Both coroutine loops run while this is true; OnDestroy clears it to end them.
	/// </summary>
	private bool flag_isAlive = false;

	[HideInInspector] public GameManager GM;
	[HideInInspector] public GameObject Man;
	[HideInInspector] public Vector3 birthPosition;
	[HideInInspector] public Vector2 randomDirection;
	/// <summary>
	/// How far an idle leg may take the creature from birthPosition, drawn from 1 to 5 units,
	/// before a new heading is drawn.
	/// </summary>
	[HideInInspector] public float randomRange = 0;
	[HideInInspector] public int Level = 0;
	[HideInInspector] public int Class = 0;
	
	public float Speed_Move = 70f;
	/// <summary>
	/// Grows by the same amount as the transform's x and y scale. SetLevel and SetRGB sort it into
	/// bands, and collisions compare it.
	/// </summary>
	public float Scale = 0.3f;

	/// <summary>
	/// Divisor for growth: a meal adds the eaten creature's Scale divided by this value.
	/// </summary>
	[HideInInspector] public float currentEatRateOfScale = 10f;


	/// <summary>
	/// Per-class speeds that SetClass copies into Speed_Move.
	/// </summary>
	[HideInInspector] private float SpeedOfClass0 = 40f;
	[HideInInspector] private float SpeedOfClass1 = 110f;
	[HideInInspector] private float SpeedOfClass2 = 130f;
	[HideInInspector] private float SpeedOfClass3 = 140f;
	[HideInInspector] private float SpeedOfClass4 = 150f;
	[HideInInspector] private float SpeedOfClass5 = 160f;
	[HideInInspector] private float SpeedOfClass6 = 170f;

	
	/// <summary>
	/// Level n covers Scale from ScaleOfLevel n up to ScaleOfLevel n+1. SetLevel and SetRGB both
	/// use these edges.
	/// </summary>
	[HideInInspector] private float ScaleOfLevel0 = 0.3f;
	[HideInInspector] private float ScaleOfLevel1 = 0.5f;
	[HideInInspector] private float ScaleOfLevel2 = 0.7f;
	[HideInInspector] private float ScaleOfLevel3 = 1f;
	[HideInInspector] private float ScaleOfLevel4 = 1.3f;
	[HideInInspector] private float ScaleOfLevel5 = 1.6f;
	[HideInInspector] private float ScaleOfLevel6 = 2.1f;

	/// <summary>
	/// While at Level n the divisor is eatRateOfLevel n+1, so higher levels gain less from each
	/// meal.
	/// </summary>
	[HideInInspector] private float eatRateOfLevel1 = 10f;
	[HideInInspector] private float eatRateOfLevel2 = 10f;
	[HideInInspector] private float eatRateOfLevel3 = 20f;
	[HideInInspector] private float eatRateOfLevel4 = 20f;
	[HideInInspector] private float eatRateOfLevel5 = 30f;
	[HideInInspector] private float eatRateOfLevel6 = 40f;

	
	void Awake()
	{
		Man = GameObject.FindGameObjectWithTag("Man");
		tr_Man = Man.GetComponent<Transform>();
		GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

		// With several circle colliders, the last trigger one is kept, so SetClass resizes the
		// sensing range rather than the body.
		CircleCollider2D[] tempColliders = gameObject.GetComponents<CircleCollider2D>();
		if (tempColliders.Length > 1)
		{
			for (int i = 0; i < tempColliders.Length; ++i)
			{
				if (tempColliders[i].isTrigger)
					cCollider = tempColliders[i];
			}
		}
		else if (tempColliders != null)
		{
			cCollider = tempColliders[0];
		}
		
		flag_isAlive = true;
	}
	void Start()
	{
		// Only Man_Other gets a level and colour here; other tags get only class speed and radius.
		if (gameObject.tag == "Man_Other")
		{
			initAndApply();
		}
		else
		{
			SetClass();
		}

		birthPosition = tr.position;
		tr.localScale = new Vector3(Scale, Scale, tr.localScale.z);
		randomDirection = new Vector2(0f, 0f);
		randomRange = Random.Range(1f, 5f);

		// Started by name so that OnDestroy can stop them by name.
		StartCoroutine("Routine_RandomPatrol");
		StartCoroutine("Check_Destroy");

	}

	void Update()
	{

	}


	void OnDestroy()
	{
		flag_isAlive = false;
		GM.current_Count--;
		
		StopCoroutine("Routine_RandomPatrol");
		StopCoroutine("Check_Destroy");
	}
	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.tag == "Man_Other" || collision.gameObject.tag == "Man_Other0")
		{
			Man_Other Obj_Man_Other = collision.gameObject.GetComponent<Man_Other>();
			// Equal scale counts as a win. Example: Scale 0.5 (rate 10) eats a creature of Scale
			// 0.3 and grows to 0.53.
			if (Obj_Man_Other.Scale <= Scale)
			{
				Set_Man_Other(Obj_Man_Other.Scale / currentEatRateOfScale);
				if (gameObject.tag == "Man_Other")
				{
					initAndApply();
				}
				Animation_Eat();
				Destroy(collision.gameObject);
			}
			else
			{
				// When the touching creature is larger, this one is destroyed instead.
				Destroy(gameObject);
			}
		}
	}
	public void Animation_Eat()
	{
		// Example: with currentClass 2, this fires the trigger "Man5_Eat".
		mAnimator.SetTrigger("Man" + (GM.currentClass + 3) + "_Eat");
	}
	private void Set_Man_Other(float f_scale)
	{
		Scale = Scale + f_scale;
		transform.localScale = transform.localScale + new Vector3(f_scale, f_scale, 0f);
	}


	void initAndApply()
	{
		// Order matters: SetRGB reads the Level that SetLevel has just set.
		SetClass();
		SetLevel();
		SetRGB();
	}
	
	void SetClass()
	{
		// A class outside 0–6 leaves speed and radius unchanged.
		switch (GM.currentClass)
		{
		case 0:
			Speed_Move = SpeedOfClass0;
			cCollider.radius = 1f;
			break;
		case 1:
			Speed_Move = SpeedOfClass1;
			cCollider.radius = 1f;
			break;
		case 2:
			Speed_Move = SpeedOfClass2;
			cCollider.radius = 1.5f;
			break;
		case 3:
			Speed_Move = SpeedOfClass3;
			cCollider.radius = 1.8f;
			break;
		case 4:
			Speed_Move = SpeedOfClass4;
			cCollider.radius = 2f;
			break;
		case 5:
			Speed_Move = SpeedOfClass5;
			cCollider.radius = 2.5f;
			break;
		case 6:
			Speed_Move = SpeedOfClass6;
			cCollider.radius = 3f;
			break;
		}
	}
	
	void SetLevel()
	{
		// Example: Scale 1.2 is below ScaleOfLevel4, so it gets Level 3 and rate 20.
		if (Scale < ScaleOfLevel1)
		{
			Level = 0;
			currentEatRateOfScale = eatRateOfLevel1;
		}
		else if (Scale < ScaleOfLevel2)
		{
			if (Level != 1)
			{
				Level = 1;
			}
			Level = 1;
			currentEatRateOfScale = eatRateOfLevel2;
		}
		else if (Scale < ScaleOfLevel3)
		{
			if (Level != 2)
			{
				Level = 2;
			}
			Level = 2;
			currentEatRateOfScale = eatRateOfLevel3;
		}
		else if (Scale < ScaleOfLevel4)
		{
			if (Level != 3)
			{
				Level = 3;
			}
			Level = 3;
			currentEatRateOfScale = eatRateOfLevel4;
		}
		else if (Scale < ScaleOfLevel5)
		{
			if (Level != 4)
			{
				Level = 4;
			}
			Level = 4;
			currentEatRateOfScale = eatRateOfLevel5;
		}
		else if (Scale < ScaleOfLevel6)
		{
			if (Level != 5)
			{
				Level = 5;
			}
			Level = 5;
			currentEatRateOfScale = eatRateOfLevel6;
		}
		else
		{
			// Level 6 keeps whatever currentEatRateOfScale it had before.
			if (Level != 6)
			{
				Level = 6;
			}
			Level = 6;
		}

	}

	void SetRGB()
	{
		Color tempColor = new Color();

		if (Level == 0)
		{
			// ratio runs from 0 to 1 across the level's scale band. Example: Scale 0.4 gives ratio
			// 0.5, red (180 + 37.5) / 255.
			float ratio = (Scale - ScaleOfLevel0) / (ScaleOfLevel1 - ScaleOfLevel0);

			float redValue = 75 * ratio;
			float greenValue = 60 * ratio;
			float blueValue = 30 * ratio;

			tempColor = new Color((180 + redValue) / 255f, (40 + greenValue) / 255f, (40 + blueValue) / 255f, 1f);
		}
		else if (Level == 1)
		{
			float ratio = (Scale - ScaleOfLevel1) / (ScaleOfLevel2 - ScaleOfLevel1);

			float redValue = 0 * ratio;
			float greenValue = 155 * ratio;
			float blueValue = 70 * ratio;

			tempColor = new Color((255 + redValue) / 255f, (100 + greenValue) / 255f, (70 + blueValue) / 255f, 1f);
		}
		else if (Level == 2)
		{
			// Red falls from 255 toward 50 across this band. Scale 0.85 gives ratio 0.5 and red
			// 152.5/255.
			float ratio = (Scale - ScaleOfLevel2) / (ScaleOfLevel3 - ScaleOfLevel2);

			float redValue = -205 * ratio;
			float greenValue = 0 * ratio;
			float blueValue = 40 * ratio;

			tempColor = new Color((255 + redValue) / 255f, (255 + greenValue) / 255f, (140 + blueValue) / 255f, 1f);
		}
		else if (Level == 3)
		{
			float ratio = (Scale - ScaleOfLevel3) / (ScaleOfLevel4 - ScaleOfLevel3);

			float redValue = -30 * ratio;
			float greenValue = -95 * ratio;
			float blueValue = 75 * ratio;

			tempColor = new Color((50 + redValue) / 255f, (255 + greenValue) / 255f, (180 + blueValue) / 255f, 1f);
		}
		else if (Level == 4)
		{
			float ratio = (Scale - ScaleOfLevel4) / (ScaleOfLevel5 - ScaleOfLevel4);

			float redValue = 60 * ratio;
			float greenValue = -40 * ratio;
			float blueValue = -55 * ratio;

			tempColor = new Color((20 + redValue) / 255f, (160 + greenValue) / 255f, (255 + blueValue) / 255f, 1f);
		}
		else if (Level == 5)
		{
			float ratio = (Scale - ScaleOfLevel5) / (ScaleOfLevel6 - ScaleOfLevel5);

			float redValue = 60 * ratio;
			float greenValue = -120 * ratio;
			float blueValue = 55 * ratio;

			tempColor = new Color((80 + redValue) / 255f, (120 + greenValue) / 255f, (200 + blueValue) / 255f, 1f);
		}
		else if (Level == 6)
		{
			// The top level is plain white, whatever the Scale.
			tempColor = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
		}
		
		// The root sprite and the animator's sprite get the same tint.
		GetComponent<SpriteRenderer>().color = tempColor;
		mAnimator.GetComponent<SpriteRenderer>().color = tempColor;
	}



	IEnumerator Routine_RandomPatrol()
	{
		randomRange = Random.Range(1f, 5f);
		birthPosition = tr.position;
		// The direction is a velocity at any frame rate and is reused until it is replaced.
		Vector2 tempVector0 = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
		// Example: Speed_Move 70 gives a speed of about 1.17 units per second.
		randomDirection = new Vector2(tempVector0.x * (Speed_Move) / 60f, tempVector0.y * (Speed_Move) / 60f);

		while (flag_isAlive)
		{
			if (oState == OthersState.Idle)
			{
				float Range = Vector2.Distance(tr.position, birthPosition);
				// Once the leg is longer than randomRange, a new origin, length and heading are
				// drawn.
				if (Range > randomRange)
				{
					randomRange = Random.Range(1f, 5f);
					birthPosition = tr.position;
					Vector2 tempVector = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
					randomDirection = new Vector2(tempVector.x * (Speed_Move) / 60f, tempVector.y * (Speed_Move) / 60f);
				}
			}
			else if (oState == OthersState.RunAway)
			{
				// Below class 2, RunAway keeps the current heading.
				if (GM.currentClass > 1)
				{
					if (flag_isMan)
					{
						Vector2 tempVector = new Vector2(tr.position.x - tr_Man.position.x, tr.position.y - tr_Man.position.y).normalized;
						// x and y get separate random factors (0.6–1 and 0.8–1), so the flee
						// heading bends slightly and the speed changes every frame.
						randomDirection = new Vector2(tempVector.x * Random.Range(Speed_Move * 0.6f, Speed_Move) / 60f, tempVector.y * Random.Range(Speed_Move * 0.8f, Speed_Move) / 60f);
					}
					else if (man_OtherTarget != null)
					{
						Vector2 tempVector = new Vector2(tr.position.x - man_OtherTarget.transform.position.x, tr.position.y - man_OtherTarget.transform.position.y).normalized;
						randomDirection = new Vector2(tempVector.x * Random.Range(Speed_Move * 0.6f, Speed_Move) / 60f, tempVector.y * Random.Range(Speed_Move * 0.8f, Speed_Move) / 60f);
					}
					else { setOtherState(1); }
				}
			}
			else if (oState == OthersState.Chase)
			{
				// Chase takes effect only above class 2; otherwise the heading is kept.
				if (GM.currentClass > 2)
				{
					if (flag_isMan)
					{
						Vector2 tempVector = new Vector2(tr_Man.position.x - tr.position.x, tr_Man.position.y - tr.position.y).normalized;
						randomDirection = new Vector2(tempVector.x * Random.Range(Speed_Move * 0.6f, Speed_Move) / 60f, tempVector.y * Random.Range(Speed_Move * 0.8f, Speed_Move) / 60f);
					}
					else if (man_OtherTarget != null)
					{
						Vector2 tempVector = new Vector2(man_OtherTarget.transform.position.x - tr.position.x, man_OtherTarget.transform.position.y - tr.position.y).normalized;
						randomDirection = new Vector2(tempVector.x * Random.Range(Speed_Move * 0.6f, Speed_Move) / 60f, tempVector.y * Random.Range(Speed_Move * 0.8f, Speed_Move) / 60f);
					}
					else { setOtherState(1); }
				}
			}
            // The velocity is set again every frame, even when randomDirection is unchanged.
            GetComponent<Rigidbody2D>().velocity = randomDirection;
			yield return null;
		}
	}
	IEnumerator Check_Destroy()
	{
		while (flag_isAlive)
		{
			// Checked every 6 seconds: a creature more than 35 units from Man is destroyed.
			float distance = Vector3.Distance(tr_Man.position, tr.position);
			if (distance > 35f)
			{
				Destroy(gameObject);
			}
			yield return new WaitForSeconds(6f);
		}
	}
	/// <summary>
	/// 1 is Idle, 2 is RunAway and 3 is Chase; any other value is ignored.
	/// </summary>
	public void setOtherState(int index_State)
	{
		switch (index_State)
		{
		case 1:
			oState = OthersState.Idle;
			break;
		case 2:
			oState = OthersState.RunAway;
			break;
		case 3:
			oState = OthersState.Chase;
			break;
		}
	}

	void OnTriggerStay2D(Collider2D collider)
	{
		// Only solid bodies count, so other creatures' sensing triggers do not change the state.
		if (!collider.isTrigger)
		{
			if(collider.gameObject.tag == "Man")
			{
				// A larger Man (by x scale) means flee; the same size or smaller means chase.
				if(collider.transform.localScale.x > tr.localScale.x)
				{
					flag_isMan = true;
					setOtherState(2);
				}
				else
				{	
					flag_isMan = true;
					setOtherState(3);
				}
			}
			else if (!flag_isMan)
			{
				if (collider.gameObject.tag == "Man_Other" || collider.gameObject.tag == "Man_Other0")
				{
					
					// Same rule for other creatures; whichever one most recently stayed in range
					// becomes the target.
					if (collider.transform.localScale.x > tr.localScale.x)
					{
						man_OtherTarget = collider.transform;
						setOtherState(2);
					}
					else
					{
						man_OtherTarget = collider.transform;
						setOtherState(3);
					}
				}
			}
		}
	}

	void OnTriggerExit2D(Collider2D collider)
	{
		if (!collider.isTrigger)
		{
			if (collider.gameObject.tag == "Man") {
				flag_isMan = false;
			}
			// Any solid body that leaves returns the creature to Idle, even if another is still
			// inside.
			setOtherState(1);
		}
	}

}

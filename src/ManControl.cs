/*
 * Drives the player-controlled blob: each frame it turns keyboard or joystick input into a
 * Rigidbody2D velocity, and Space presses into skill start and stop calls. Collisions with objects
 * tagged Man_Other or Man_Other0 decide whether the player eats or is eaten by comparing Scale.
 * Eating grows Scale, which SetLevel maps to Level 0 to 6 and SetRGB maps to a colour and a
 * particle emission rate. Reaching Level 6 runs the ClassChange coroutine, a 10 second chance
 * phase followed by Evolve, and the public callbacks didFinishCameraZoomAnimation and
 * didFinishScaleAnimation finish the step by raising Class. The skill chosen and upgraded through
 * PlayerPrefs in Start decides how OnTriggerStay2D pulls or pushes rivals, and GM receives score,
 * level, class and game-over notices.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class ManControl : MonoBehaviour {
    /// <summary>
    /// Evolve and Death make Update ignore input, and Death also makes collisions do nothing.
    /// </summary>
    public ManState mState;
    /// <summary>
    /// Set once in Start from the saved selection index; it picks which particle system plays and
    /// how rivals in range are pushed or pulled.
    /// </summary>
    public SkillState sState;

    public GameManager GM;
    public ParticleSystem PS;
    public ParticleSystem PS_Magnet;
    public ParticleSystem PS_Repulsion;
    public ParticleSystem PS_Burst;
    public ParticleSystem PS_Revive;
    
    public Animator mAnimator;
    public Animator mSkillAnimator;

    /// <summary>
    /// Second sprite that Evolve swaps together with the main sprite for each new form.
    /// </summary>
    public SpriteRenderer Man_Frame;

    public Evolve_Animation evolve_Animation;
    public CameraZoom_Animation cameraZoom_Animation;
    public SkillConsume_Animation skillConsume_Animation;
    public SkillRegen_Animation skillRegen_Animation;

    public GameObject gameObject_ActionButton;

    /// <summary>
    /// One body collider per form: Evolve disables the current form's collider and enables the
    /// next, so Col_Man3 belongs to Class 0 and Col_Man9 to Class 6.
    /// </summary>
    public PolygonCollider2D Col_Man3;
    public BoxCollider2D Col_Man4;
    public PolygonCollider2D Col_Man5;
    public PolygonCollider2D Col_Man6;
    public PolygonCollider2D Col_Man7;
    public PolygonCollider2D Col_Man8;
    public CircleCollider2D Col_Man9;

    /// <summary>
    /// Skill range: its radius is 1.6 by default and 2 once the chosen skill's upgrade index is 30
    /// or more, and it also feeds the Magnet and Repulsion particle size.
    /// </summary>
    public CircleCollider2D Col_Range;

    public AudioSource AS_Evolve;

    public CameraMove CM;

    /// <summary>
    /// True while the skill key is held; OnTriggerStay2D only applies force while it is set.
    /// </summary>
    [HideInInspector]
    private bool flag_Skill = false;
    /// <summary>
    /// Set during the chance phase before evolving: every rival touched is eaten whatever its size,
    /// skill forces pause, and skill start and stop calls skip particles and skill points.
    /// </summary>
    [HideInInspector]
    private bool flag_Chance = false;
    /// <summary>
    /// True for ReviveTime seconds after Revive; like flag_Chance it lets the player eat larger
    /// rivals.
    /// </summary>
    [HideInInspector]
    private bool flag_ReviveEffect = false;
    /// <summary>
    /// Loop condition shared by ScaleDownToDeath and ScaleUpToRevive: it is set true before either
    /// starts, and the loop ends when the coroutine clears it at its target size.
    /// </summary>
    [HideInInspector]
    private bool flag_ScaleAnimation = false;
    
    /// <summary>
    /// Derived from Scale by SetLevel, and reset to 0 when Class rises.
    /// </summary>
    public int Level = 0;
    /// <summary>
    /// Evolution stage, raised by one in didFinishScaleAnimation; it multiplies the score and picks
    /// the sprite, collider, base speed and animator trigger names.
    /// </summary>
    public int Class = 0;

    /// <summary>
    /// Start fills in only the selected skill's power (default plus upgrade index); the other two
    /// stay 0.
    /// </summary>
    private float Magnet_Power = 0f;
    private float Repulsion_Power = 0f;
    private float Burst_Power = 0f;

    /// <summary>
    /// Saved upgrade counts; 20 and 30 are the thresholds that change skill behaviour, power or
    /// range.
    /// </summary>
    private int Index_LastSelected = 0;
    private int Index_Magnet = 0;
    private int Index_Repulsion = 0;
    private int Index_Burst = 0;
    
    /// <summary>
    /// Speed_Move is what Update uses each frame, and skills and the chance phase change it for a
    /// time; currentSpeed keeps the class base to return to.
    /// </summary>
    public float Speed_Move = 100f;
    public float currentSpeed = 100f;
    /// <summary>
    /// Logical size that drives eating, levels, colours and particle sizes; eating grows it by the
    /// same amount as transform.localScale so the two stay equal.
    /// </summary>
    public float Scale = 0.3f;
    [HideInInspector]
    public float ChanceTime = 5f;
    /// <summary>
    /// Seconds that backToIdle keeps the revive effect and its size immunity.
    /// </summary>
    [HideInInspector]
    private float ReviveTime = 10f;
    /// <summary>
    /// Growth divisor: eating a rival of Scale s adds s divided by this to Scale, so a larger value
    /// means slower growth.
    /// </summary>
    [HideInInspector]
    public float currentEatRateOfScale = 10f;
    /// <summary>
    /// Points per unit of eaten Scale, multiplied again by Class + 1.
    /// </summary>
    [HideInInspector]
    public float scoreMultiplyer = 1500f;
    /// <summary>
    /// Optional; when present and touched, its direction replaces the keyboard axes.
    /// </summary>
    public Joystick joystick = null;
    /// <summary>
    /// Transform used by the scale coroutines and the skill forces; didFinishScaleAnimation reads
    /// Scale back from it.
    /// </summary>
    public Transform tr;

    //Level Attribute
    [HideInInspector]
    private float ScaleOfLevel0 = 0.3f;
    /// <summary>
    /// Lower bounds of each level: SetLevel picks the first band Scale is below, so 0.5 up to but
    /// not including 0.7 is Level 1, and 2.1 or more is Level 6.
    /// </summary>
    [HideInInspector]
    private float ScaleOfLevel1 = 0.5f;
    [HideInInspector]
    private float ScaleOfLevel2 = 0.7f;
    [HideInInspector]
    private float ScaleOfLevel3 = 1.0f;
    [HideInInspector]
    private float ScaleOfLevel4 = 1.3f;
    [HideInInspector]
    private float ScaleOfLevel5 = 1.6f;
    [HideInInspector]
    private float ScaleOfLevel6 = 2.1f;
    
    /// <summary>
    /// Growth divisors; SetLevel assigns the next level's value, so Level 0 uses eatRateOfLevel1
    /// and Level 5 uses eatRateOfLevel6.
    /// </summary>
    [HideInInspector]
    private float eatRateOfLevel0 = 10f;
    [HideInInspector]
    private float eatRateOfLevel1 = 10f;
    [HideInInspector]
    private float eatRateOfLevel2 = 10f;
    [HideInInspector]
    private float eatRateOfLevel3 = 20f; 
    [HideInInspector]
    private float eatRateOfLevel4 = 20f; 
    [HideInInspector]
    private float eatRateOfLevel5 = 30f; 
    [HideInInspector]
    private float eatRateOfLevel6 = 40f; 
    /// <summary>
    /// Emission rate of PS per level; SetRGB has no rate for Level 6, so the previous rate stays in
    /// place.
    /// </summary>
    [HideInInspector]
    private float emitRateOfLevel0 = 20f;
    [HideInInspector]
    private float emitRateOfLevel1 = 30f;
    [HideInInspector]
    private float emitRateOfLevel2 = 40f;
    [HideInInspector]
    private float emitRateOfLevel3 = 60f;
    [HideInInspector]
    private float emitRateOfLevel4 = 80f;
    [HideInInspector]
    private float emitRateOfLevel5 = 100f;

    //Class Attribute
    [HideInInspector]
    private float SpeedOfClass0 = 150f;
    /// <summary>
    /// Base move speed per class, 150 rising by 5 each class; init_ClassChange copies the matching
    /// one into Speed_Move and currentSpeed.
    /// </summary>
    [HideInInspector]
    private float SpeedOfClass1 = 155f;
    [HideInInspector]
    private float SpeedOfClass2 = 160f;
    [HideInInspector]
    private float SpeedOfClass3 = 165f;
    [HideInInspector]
    private float SpeedOfClass4 = 170f;
    [HideInInspector]
    private float SpeedOfClass5 = 175f;
    [HideInInspector]
    private float SpeedOfClass6 = 180f;

    //Skill Attribute
    private float Magnet_Default = 60f;
    /// <summary>
    /// Base skill power before upgrades; Start adds the upgrade index, so index 15 gives 75.
    /// </summary>
    private float Repulsion_Default = 60f;
    private float Burst_Default = 60f;

    /// <summary>
    /// Extra burst speed at upgrade index 20 and at 30; at index 30 burst power is 60 + 30 + 10 +
    /// 60 = 160.
    /// </summary>
    private float Burst_Upgrade10 = 10f;
    private float Burst_Upgrade30 = 60f;

    /// <summary>
    /// Skill range radius, by default and after an upgrade index of 30.
    /// </summary>
    private float Skill_DefaultRadius = 1.6f;
    private float Skill_UpgradeRadius = 2f;
    
    /// <summary>
    /// init_ClassChange runs after SetLevel, so its eat rate (the Level 0 value) replaces the one
    /// SetLevel chose until the next SetLevel call.
    /// </summary>
    void Start()
    {
        // No skill or revive effect plays until a skill or Revive triggers it.
        PS_Magnet.Stop();
        PS_Repulsion.Stop();
        PS_Burst.Stop();
        PS_Revive.Stop();
        
        // A key that was never saved reads as 0, which selects Magnet.
        Index_LastSelected = PlayerPrefs.GetInt("INDEX_LASTSELECTED");

        Col_Range.radius = Skill_DefaultRadius;

        // Any index other than 0, 1 or 2 leaves sState at its serialized value and every power at
        // 0.
        if (Index_LastSelected == 0)
        {
            sState = SkillState.Magnet;
            Index_Magnet = PlayerPrefs.GetInt("INDEX_MAGNET");
            Magnet_Power = Magnet_Default + Index_Magnet;
            if (Index_Magnet >= 30)
                Col_Range.radius = Skill_UpgradeRadius;
            // Example: radius 1.6 and Scale 0.3 give 1.12 + 0.75 = 1.87.
            PS_Magnet.startSize = Col_Range.radius * 0.7f + Scale * 2.5f;
        }
        else if (Index_LastSelected == 1)
        {
            sState = SkillState.Repulsion;
            Index_Repulsion = PlayerPrefs.GetInt("INDEX_REPULSION");
            Repulsion_Power = Repulsion_Default + Index_Repulsion;
            if (Index_Repulsion >= 30)
                Col_Range.radius = Skill_UpgradeRadius;
            PS_Repulsion.startSize = Col_Range.radius * 0.7f + Scale * 2.5f;
        }
        else if (Index_LastSelected == 2)
        {
            sState = SkillState.Burst;
            Index_Burst = PlayerPrefs.GetInt("INDEX_BURST");
            Burst_Power = Burst_Default + Index_Burst;
            // Burst upgrades add speed: index 20 adds 10, and index 30 adds 60 more and widens the
            // range.
            if (Index_Burst >= 20)
                Burst_Power += Burst_Upgrade10;
            if (Index_Burst >= 30)
            {
                Col_Range.radius = Skill_UpgradeRadius;
                Burst_Power += Burst_Upgrade30;
            }
        }

        // Applies Scale to the transform so the visible and logical sizes start equal.
        transform.localScale = new Vector3(Scale, Scale, 1);
        SetLevel();
        init_ClassChange();
    }
    
    /// <summary>
    /// Input is skipped while evolving or dead, so only those states' own code moves the body.
    /// </summary>
    void Update()
    {
        if (mState != ManState.Evolve && mState != ManState.Death)
        {
            // Normalized so a diagonal is no faster than a straight line.
            Vector2 input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")).normalized;
            if (joystick != null && joystick.flag_Touch)
                input = joystick.direction.normalized;

            // Example: Speed_Move 150 gives a speed of 2.5 at any frame rate.
            GetComponent<Rigidbody2D>().velocity = new Vector2(input.x * Speed_Move / 60f, input.y * Speed_Move / 60f);

            // Holding Space keeps the skill active: key down starts it and key up ends it.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                currentSkillAction();
            }
            if (Input.GetKeyUp(KeyCode.Space))
            {
                currentSkillBreak();
            }
        }
    }

    /// <summary>
    /// Resets speed and base speed to the current Class's value; a Class outside 0 to 6 changes
    /// nothing. Each branch also resets the eat rate to the Level 0 value and clears the skill and
    /// chance flags.
    /// </summary>
    void init_ClassChange()
    {
        if (Class == 0)
        {
            Speed_Move = SpeedOfClass0;
            currentSpeed = SpeedOfClass0;
            currentEatRateOfScale = eatRateOfLevel0;
            flag_Skill = false;
            flag_Chance = false;
            ChanceTime = 0;
        }
        else if (Class == 1)
        {
            Speed_Move = SpeedOfClass1;
            currentSpeed = SpeedOfClass1;
            currentEatRateOfScale = eatRateOfLevel0;
            flag_Skill = false;
            flag_Chance = false;
            ChanceTime = 0;
        }
        else if (Class == 2)
        {
            Speed_Move = SpeedOfClass2;
            currentSpeed = SpeedOfClass2;
            currentEatRateOfScale = eatRateOfLevel0;
            flag_Skill = false;
            flag_Chance = false;
            ChanceTime = 0;
        }
        else if (Class == 3)
        {
            Speed_Move = SpeedOfClass3;
            currentSpeed = SpeedOfClass3;
            currentEatRateOfScale = eatRateOfLevel0;
            flag_Skill = false;
            flag_Chance = false;
            ChanceTime = 0;
        }
        else if (Class == 4)
        {
            Speed_Move = SpeedOfClass4;
            currentSpeed = SpeedOfClass4;
            currentEatRateOfScale = eatRateOfLevel0;
            flag_Skill = false;
            flag_Chance = false;
            ChanceTime = 0;
        }
        else if (Class == 5)
        {
            Speed_Move = SpeedOfClass5;
            currentSpeed = SpeedOfClass5;
            currentEatRateOfScale = eatRateOfLevel0;
            flag_Skill = false;
            flag_Chance = false;
            ChanceTime = 0;
        }
        else if (Class == 6)
        {
            Speed_Move = SpeedOfClass6;
            currentSpeed = SpeedOfClass6;
            currentEatRateOfScale = eatRateOfLevel0;
            flag_Skill = false;
            flag_Chance = false;
            ChanceTime = 0;
        }
    }

    /// <summary>
    /// A rival of equal or smaller Scale is eaten, and so is any rival during the chance phase or
    /// the revive window; otherwise the rival plays its eat animation and the player dies.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (mState != ManState.Death)
        {
            if (collision.gameObject.tag == "Man_Other" || collision.gameObject.tag == "Man_Other0")
            {
                // The collision sound plays for either outcome.
                GetComponent<AudioSource>().Play();
                Man_Other compareMan = collision.gameObject.GetComponent<Man_Other>();
                if (compareMan.Scale <= Scale || flag_Chance || flag_ReviveEffect)
                {
                    eatProcess(compareMan);
                    Destroy(collision.gameObject);
                }
                else
                {
                    // SendMessage calls Animation_Eat on any component of the rival that has it.
                    compareMan.SendMessage("Animation_Eat");

                    // GameOver sets Death and starts the shrink; slowToDeath then eases
                    // Time.timeScale down to 0.3.
                    GameOver();
                    mState = ManState.Death;
                    StartCoroutine("slowToDeath");
                }
            }
        }
    }

    /// <summary>
    /// Reverses a death: stops the slowdown, restores normal time, grants ReviveTime seconds of
    /// immunity and grows the body back to Scale, which did not change while shrinking.
    /// </summary>
    public void Revive()
    {
        StopCoroutine("slowToDeath");
        StartCoroutine("fastToPlay");
        flag_ReviveEffect = true;
        gameObject.SetActive(true);
        mState = ManState.Idle;

        // Cleared so the body does not keep drifting after the revive.
        GetComponent<Rigidbody2D>().velocity = Vector3.zero;

        StartCoroutine("backToIdle");

        flag_ScaleAnimation = true;
        StartCoroutine("ScaleUpToRevive");
    }

    /// <summary>
    /// Each frame adds Time.deltaTime, which is itself scaled by timeScale, so the rise is slower
    /// at low scale; the overshoot is clamped to exactly 1.
    /// </summary>
    IEnumerator fastToPlay()
    {
        float speed = 1;
        while(true)
        {
            if (Time.timeScale >= 1f)
            {
                Time.timeScale = 1f;
                break;
            }

            Time.timeScale += speed * Time.deltaTime;

            yield return null;
        }
        StopCoroutine("fastToPlay");
    }

    /// <summary>
    /// Lowers timeScale by Time.deltaTime each frame and clamps at 0.3, leaving slow motion until
    /// fastToPlay or other code changes it.
    /// </summary>
    IEnumerator slowToDeath()
    {
        float speed = 1;
        while (true)
        {
            if (Time.timeScale <= 0.3f)
            {
                Time.timeScale = 0.3f;
                break;
            }

            Time.timeScale -= speed * Time.deltaTime;

            yield return null;
        }
        StopCoroutine("slowToDeath");
    }

    /// <summary>
    /// WaitForSeconds follows Time.timeScale, so a slowed game stretches the real length of the
    /// immunity.
    /// </summary>
    IEnumerator backToIdle()
    {
        PS_Revive.Play();
        PS_Revive.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(ReviveTime);
        PS_Revive.GetComponent<AudioSource>().Stop();
        PS_Revive.Stop();
        PS_Revive.Clear();

        flag_ReviveEffect = false;
    }

    /// <summary>
    /// Lerping toward a scale 2 smaller by a factor of 2 × deltaTime shrinks the body by 4 ×
    /// deltaTime each frame, for example 0.08 at a deltaTime of 0.02; at 0.1 it pins the size and
    /// stops the body.
    /// </summary>
    IEnumerator ScaleDownToDeath()
    {
        float speed = 2f;
        while(flag_ScaleAnimation)
        {
            tr.localScale = Vector3.Lerp(tr.localScale, new Vector3(tr.localScale.x - speed, tr.localScale.y - speed, 1f), (speed) * Time.deltaTime);
            if (tr.localScale.x <= 0.1f || tr.localScale.y <= 0.1f)
            {
                flag_ScaleAnimation = false;
                tr.localScale = new Vector3(0.1f, 0.1f, 1f);
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            yield return null;
        }
        StopCoroutine("ScaleDownToDeath");
    }

    /// <summary>
    /// Lerping toward a scale 1 larger by deltaTime grows the body by deltaTime each frame until it
    /// reaches Scale, then sets exactly Scale and keeps the current z.
    /// </summary>
    IEnumerator ScaleUpToRevive()
    {
        float speed = 1f;
        while (flag_ScaleAnimation)
        {
            tr.localScale = Vector3.Lerp(tr.localScale, new Vector3(tr.localScale.x + speed, tr.localScale.y + speed, 1f), (speed) * Time.deltaTime);
            if (tr.localScale.x >= Scale || tr.localScale.y >= Scale)
            {
                flag_ScaleAnimation = false;
                tr.localScale = new Vector3(Scale, Scale, tr.localScale.z);
            }
            yield return null;
        }
        StopCoroutine("ScaleUpToRevive");
    }

    /// <summary>
    /// Applies the held skill to solid bodies in range; trigger colliders and the chance phase are
    /// ignored.
    /// </summary>
    void OnTriggerStay2D(Collider2D collider)
    {
        if (!flag_Chance && !(collider.isTrigger))
        {
            if (flag_Skill)
            {
                if (sState == SkillState.Magnet)
                {
                    if (collider.gameObject.tag == "Man_Other" || collider.gameObject.tag == "Man_Other0")
                    {
                        // The upgraded magnet (index 20 or more) only pulls rivals narrower than
                        // the player; below that it pulls every rival.
                        if (Index_Magnet >= 20f)
                        {
                            if (collider.gameObject.transform.localScale.x < tr.localScale.x)
                            {
                                // delta points from the rival to the player, so the force pulls
                                // inward with magnitude Magnet_Power.
                                Vector3 delta = tr.position - collider.gameObject.transform.position;
                                collider.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(delta.normalized * Magnet_Power, tr.position, ForceMode2D.Force);
                            }
                        }
                        else
                        {
                            Vector3 delta = tr.position - collider.gameObject.transform.position;
                            collider.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(delta.normalized * Magnet_Power, tr.position, ForceMode2D.Force);
                        }
                    }
                }
                else if (sState == SkillState.Repulsion)
                {
                    if (collider.gameObject.tag == "Man_Other" || collider.gameObject.tag == "Man_Other0")
                    {
                        // The upgraded repulsion pushes rivals at least as wide as the player and
                        // slows narrower ones by setting their linear drag to Repulsion_Power.
                        if (Index_Repulsion >= 20f)
                        {
                            if (collider.gameObject.transform.localScale.x >= tr.localScale.x)
                            {
                                // delta points from the player to the rival, so the force pushes
                                // outward.
                                Vector3 delta = collider.gameObject.transform.position - tr.position;
                                collider.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(delta.normalized * Repulsion_Power, tr.position, ForceMode2D.Force);
                            }
                            else
                            {
                                collider.gameObject.GetComponent<Rigidbody2D>().drag = Repulsion_Power;
                            }
                        }
                        else
                        {
                            Vector3 delta = collider.gameObject.transform.position - tr.position;
                            collider.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(delta.normalized * Repulsion_Power, tr.position, ForceMode2D.Force);
                        }
                    }
                }
            }
            else if (sState == SkillState.Repulsion)
            {
                // While repulsion is selected but not held, any solid collider still in range has
                // its drag reset to 0.
                collider.gameObject.GetComponent<Rigidbody2D>().drag = 0f;
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        // A rival slowed by the upgraded repulsion loses that drag once it leaves the range.
        if (!(collider.isTrigger) && (collider.gameObject.tag == "Man_Other" || collider.gameObject.tag == "Man_Other0"))
            collider.gameObject.GetComponent<Rigidbody2D>().drag = 0f;
    }

    /// <summary>
    /// Death is set first so Update stops input, and the skill is stopped before the shrink starts;
    /// GM is told last.
    /// </summary>
    void GameOver()
    {
        mState = ManState.Death;

        currentSkillBreak();

        GetComponent<Rigidbody2D>().velocity = Vector3.zero;

        flag_ScaleAnimation = true;
        StartCoroutine("ScaleDownToDeath");

        GM.GameOver();
    }

    void GetScore(int getScore)
    {
        if (GM != null)
        {
            GM.GetScore(getScore);
        }
    }

    /// <summary>
    /// Score is eaten Scale × scoreMultiplyer × (Class + 1), truncated; a rival of Scale 0.4 at
    /// Class 1 gives 0.4 × 1500 × 2 = 1200.
    /// </summary>
    void eatProcess(Man_Other eatMan)
    {
        GM.GetScore((int)(eatMan.Scale * (scoreMultiplyer * (Class + 1))));

        //ManScale
        float delta = eatMan.Scale / currentEatRateOfScale;
        // Example: a rival of Scale 0.4 with divisor 10 adds 0.04 to both Scale and the transform.
        Scale += delta;
        transform.localScale += new Vector3(delta, delta, 0);
        // Particle sizes use the same formulas as Start and didFinishScaleAnimation, now with the
        // grown Scale.
        PS_Magnet.startSize = Col_Range.radius * 0.7f + Scale * 2.5f;
        PS_Repulsion.startSize = Col_Range.radius * 0.7f + Scale * 2.5f;
        PS_Burst.startSize = Scale * 1.3f;
        PS_Revive.startSize = Scale * 0.35f;

        // The trigger name uses Class + 3, so Class 0 fires Man3_Eat.
        mAnimator.SetTrigger("Man" + (Class + 3) + "_Eat");
        skillRegen_Animation.EatAnimation();

        //CheckLevel
        SetLevel();
    }
    
    /// <summary>
    /// Example: Scale 0.85 is below 1.0 but not below 0.7, giving Level 2 and divisor 20. The first
    /// time Level becomes 6, ClassChange starts; later calls at Level 6 do not start it again.
    /// </summary>
    void SetLevel()
    {
        if (Scale < ScaleOfLevel1)
        {
            Level = 0;
            currentEatRateOfScale = eatRateOfLevel1;
        }
        else if (Scale < ScaleOfLevel2)
        {
            // The inner check only logs a change; Level is assigned again after it in either case.
            if (Level != 1)
            {
                Level = 1;
                Debug.Log("Level" + Level);
            }
            Level = 1;
            currentEatRateOfScale = eatRateOfLevel2;
        }
        else if (Scale < ScaleOfLevel3)
        {
            if (Level != 2)
            {
                Level = 2;
                Debug.Log("Level" + Level);
            }
            Level = 2;
            currentEatRateOfScale = eatRateOfLevel3;
        }
        else if (Scale < ScaleOfLevel4)
        {
            if (Level != 3)
            {
                Level = 3;
                Debug.Log("Level" + Level);
            }
            Level = 3;
            currentEatRateOfScale = eatRateOfLevel4;

        }
        else if (Scale < ScaleOfLevel5)
        {
            if (Level != 4)
            {
                Level = 4;
                Debug.Log("Level" + Level);
            }
            Level = 4;
            currentEatRateOfScale = eatRateOfLevel5;
        }
        else if (Scale < ScaleOfLevel6)
        {
            if (Level != 5)
            {
                Level = 5;
                Debug.Log("Level" + Level);
            }
            Level = 5;
            currentEatRateOfScale = eatRateOfLevel6;
        }
        else
        {
            // No divisor is set at Level 6, so the last one assigned stays.
            if (Level != 6)
            {
                Level = 6;
                Debug.Log("Level" + Level);
                StartCoroutine("ClassChange");
            }
            Level = 6;
        }
        GM.currentLevel = Level;
        GM.currentClass = Class;

        SetRGB();
    }

    /// <summary>
    /// Blends each level's base colour toward the next by how far Scale is through that level's
    /// band. Example at Level 2 with Scale 0.85: ratio is (0.85 − 0.7) / 0.3 = 0.5, so red is (255
    /// − 102.5) / 255.
    /// </summary>
    void SetRGB()
    {
        Color newColor = new Color();
        if (Level == 0)
        {
            float ratio = (Scale - ScaleOfLevel0) / (ScaleOfLevel1 - ScaleOfLevel0);

            float R = 75f * ratio;
            float G = 60f * ratio;
            float B = 30f * ratio;

            newColor = new Color((180 + R) / 255f, (40 + G) / 255f, (40 + B) / 255f, 1);
            PS.emissionRate = emitRateOfLevel0;
        }
        else if (Level == 1)
        {
            float ratio = (Scale - ScaleOfLevel1) / (ScaleOfLevel2 - ScaleOfLevel1);

            float R = 0f * ratio;
            float G = 155f * ratio;
            float B = 70f * ratio;

            newColor = new Color((255 + R) / 255f, (100 + G) / 255f, (70 + B) / 255f, 1);
            PS.emissionRate = emitRateOfLevel1;
        }
        else if (Level == 2)
        {
            float ratio = (Scale - ScaleOfLevel2) / (ScaleOfLevel3 - ScaleOfLevel2);

            float R = -205f * ratio;
            float G = 0f * ratio;
            float B = 40f * ratio;

            newColor = new Color((255 + R) / 255f, (255 + G) / 255f, (140 + B) / 255f, 1);
            PS.emissionRate = emitRateOfLevel2;
        }
        else if (Level == 3)
        {
            float ratio = (Scale - ScaleOfLevel3) / (ScaleOfLevel4 - ScaleOfLevel3);

            float R = -30f * ratio;
            float G = -95f * ratio;
            float B = 75f * ratio;

            newColor = new Color((50 + R) / 255f, (255 + G) / 255f, (180 + B) / 255f, 1);
            PS.emissionRate = emitRateOfLevel3;
        }
        else if (Level == 4)
        {
            float ratio = (Scale - ScaleOfLevel4) / (ScaleOfLevel5 - ScaleOfLevel4);

            float R = 10f * ratio;
            float G = -90f * ratio;
            float B = -105f * ratio;

            newColor = new Color((20 + R) / 255f, (160 + G) / 255f, (255 + B) / 255f, 1);
            PS.emissionRate = emitRateOfLevel4;
        }
        else if (Level == 5)
        {
            float ratio = (Scale - ScaleOfLevel5) / (ScaleOfLevel6 - ScaleOfLevel5);

            float R = 110f * ratio;
            float G = -70f * ratio;
            float B = 135f * ratio;

            newColor = new Color((30 + R) / 255f, (70 + G) / 255f, (120 + B) / 255f, 1);
            PS.emissionRate = emitRateOfLevel5;
        }
        else if (Level == 6)
        {
            // Level 6 is plain white and keeps the previous emission rate.
            newColor = new Color(1f, 1f, 1f, 1);
        }
        GetComponent<SpriteRenderer>().color = newColor;
        mAnimator.GetComponent<SpriteRenderer>().color = newColor;
        PS.startColor = newColor;
        GM.currentClass = Class;
        // Caps live particles at emission rate × lifetime, the count alive in a steady stream.
        PS.maxParticles = (int)(PS.emissionRate * PS.startLifetime);

        // Skill and revive particles share the body colour.
        PS_Magnet.startColor = newColor;
        PS_Repulsion.startColor = newColor;
        PS_Burst.startColor = newColor;
        PS_Revive.startColor = newColor;
    }

    /// <summary>
    /// Timeline of an evolution: stop the skill, 10 seconds of chance phase, switch to the Evolve
    /// state, wait 1 second, then Evolve. Both waits are scaled seconds.
    /// </summary>
    IEnumerator ClassChange()
    {
        // Runs before flag_Chance is set, because currentSkillBreak skips its cleanup while that
        // flag is true.
        currentSkillBreak();

        StartClassChange();
        yield return new WaitForSeconds(10f);

        EndClassChange();
        yield return new WaitForSeconds(1f);

        Evolve();
    }

    /// <summary>
    /// Chance phase: the evolve sound replaces the music, size rules are lifted, speed becomes four
    /// times the class base for Class 0 to 6, and PS emits ten times as many particles.
    /// </summary>
    void StartClassChange()
    {
        GM.StopBGM();
        AS_Evolve.Play();
        flag_Chance = true;
        // This still runs with flag_Chance already true, since stopConsumeSkillPoint itself has no
        // flag check.
        stopConsumeSkillPoint();
        mAnimator.SetTrigger("Man_Chance");

        if (Class + 1 == 1)
        {
            Speed_Move = currentSpeed * 4f;
        }
        else if (Class + 1 == 2)
        {
            Speed_Move = currentSpeed * 4f;
        }
        else if (Class + 1 == 3)
        {
            Speed_Move = currentSpeed * 4f;
        }
        else if (Class + 1 == 4)
        {
            Speed_Move = currentSpeed * 4f;
        }
        else if (Class + 1 == 5)
        {
            Speed_Move = currentSpeed * 4f;
        }
        else if (Class + 1 == 6)
        {
            Speed_Move = currentSpeed * 4f;
        }
        else if (Class + 1 == 7)
        {
            Speed_Move = currentSpeed * 4f;
        }

        // maxParticles is recomputed so the tenfold emission is not held to the old cap.
        PS.emissionRate *= 10;
        PS.maxParticles = (int)(PS.emissionRate * PS.startLifetime);
    }

    /// <summary>
    /// The Evolve state blocks input and the camera follows at speed 5. Speed returns to the class
    /// base for Class 0 to 5; Class 6 has no branch, so Speed_Move keeps the boosted value.
    /// </summary>
    void EndClassChange()
    {
        mState = ManState.Evolve;
        CM.changeFollowSpeed(5f);
        mAnimator.SetTrigger("Man_Evolve");
        if (Class + 1 == 1)
        {
            Speed_Move = currentSpeed;
        }
        else if (Class + 1 == 2)
        {
            Speed_Move = currentSpeed;
        }
        else if (Class + 1 == 3)
        {
            Speed_Move = currentSpeed;

        }
        else if (Class + 1 == 4)
        {
            Speed_Move = currentSpeed;
        }
        else if (Class + 1 == 5)
        {
            Speed_Move = currentSpeed;
        }
        else if (Class + 1 == 6)
        {
            Speed_Move = currentSpeed;
        }
    }

    /// <summary>
    /// For Class 0 to 5 this zooms the camera, swaps the collider, loads the next sprite and frame
    /// from Resources and reports an achievement; Class is raised later in didFinishScaleAnimation.
    /// At Class 6 the run ends through EndingRoutine.
    /// </summary>
    void Evolve()
    {
        mAnimator.SetTrigger("Man_Idle");

        // Index is Class + 3, below 10 for Class 0 to 6, and fires the current form's eat trigger.
        int Index = Class + 3;
        if (Index < 10)
        {
            mAnimator.SetTrigger("Man" + Index + "_Eat");
        }

        if (Class + 1 == 1)
        {
            cameraZoom_Animation.SendMessage("StartAnimation");
            Col_Man3.enabled = false;
            GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprite/Man4", typeof(Sprite)) as Sprite;
            Man_Frame.sprite = Resources.Load("Sprite/Man4_Frame", typeof(Sprite)) as Sprite;
            Col_Man4.enabled = true;

            //Evolve1
            SocialControl.AchievementComplete("ACHIEVEMENT_EVOLVE1_ID");
        }
        else if (Class + 1 == 2)
        {
            cameraZoom_Animation.SendMessage("StartAnimation");
            Col_Man4.enabled = false;
            GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprite/Man5", typeof(Sprite)) as Sprite;
            Man_Frame.sprite = Resources.Load("Sprite/Man5_Frame", typeof(Sprite)) as Sprite;
            Col_Man5.enabled = true;

            //Evolve2
            SocialControl.AchievementComplete("ACHIEVEMENT_EVOLVE2_ID");
        }
        else if (Class + 1 == 3)
        {
            cameraZoom_Animation.SendMessage("StartAnimation");
            Col_Man5.enabled = false;
            GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprite/Man6", typeof(Sprite)) as Sprite;
            Man_Frame.sprite = Resources.Load("Sprite/Man6_Frame", typeof(Sprite)) as Sprite;
            Col_Man6.enabled = true;

            //Evolve3
            SocialControl.AchievementComplete("ACHIEVEMENT_EVOLVE3_ID");
        }
        else if (Class + 1 == 4)
        {
            cameraZoom_Animation.SendMessage("StartAnimation");
            Col_Man6.enabled = false;
            GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprite/Man7", typeof(Sprite)) as Sprite;
            Man_Frame.sprite = Resources.Load("Sprite/Man7_Frame", typeof(Sprite)) as Sprite;
            Col_Man7.enabled = true;

            //Evolve4
            SocialControl.AchievementComplete("ACHIEVEMENT_EVOLVE4_ID");
        }
        else if (Class + 1 == 5)
        {
            cameraZoom_Animation.SendMessage("StartAnimation");
            Col_Man7.enabled = false;
            GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprite/Man8", typeof(Sprite)) as Sprite;
            Man_Frame.sprite = Resources.Load("Sprite/Man8_Frame", typeof(Sprite)) as Sprite;
            Col_Man8.enabled = true;

            //Evolve5
            SocialControl.AchievementComplete("ACHIEVEMENT_EVOLVE5_ID");
        }
        else if (Class + 1 == 6)
        {
            cameraZoom_Animation.SendMessage("StartAnimation");
            Col_Man8.enabled = false;
            GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprite/Man9", typeof(Sprite)) as Sprite;
            Man_Frame.sprite = Resources.Load("Sprite/Man9_Frame", typeof(Sprite)) as Sprite;
            Col_Man9.enabled = true;

            //Evolve6
            SocialControl.AchievementComplete("ACHIEVEMENT_EVOLVE6_ID");
        }
        else if (Class + 1 == 7)
        {
            GM.GameOverWithoutUI();
            StartCoroutine("EndingRoutine");
        }
    }

    /// <summary>
    /// After 3.3 seconds this records which ending was reached. ENDING holds 2 for a run without
    /// revive and 1 for a run with one, and becomes 3 once both have been reached; the same number
    /// goes to the leaderboard.
    /// </summary>
    IEnumerator EndingRoutine()
    {
        GM.StopGM();
        PS_Revive.Play();
        PS_Revive.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(3.3f);
        
        SocialControl.AchievementComplete("ACHIEVEMENT_ENDING_ID");
        // GM.flag_Revive picks the branch: false loads the true ending scene and true loads the
        // bad ending scene.
        if (!GM.flag_Revive)
        {
            if (PlayerPrefs.GetInt("ENDING") == 1 || PlayerPrefs.GetInt("ENDING") == 3)
            {
                SocialControl.LeaderboardRegister(3, "LEADERBOARD_ID_1");
                PlayerPrefs.SetInt("ENDING", 3);
                PlayerPrefs.Save();
            }
            else
            {
                SocialControl.LeaderboardRegister(2, "LEADERBOARD_ID_1");
                PlayerPrefs.SetInt("ENDING", 2);
                PlayerPrefs.Save();
            }
            SocialControl.AchievementComplete("ACHIEVEMENT_ENDING_TRUE_ID");
            Application.LoadLevel("scEndingTrue");
        }
        else
        {
            if (PlayerPrefs.GetInt("ENDING") == 2 || PlayerPrefs.GetInt("ENDING") == 3)
            {
                SocialControl.LeaderboardRegister(3, "LEADERBOARD_ID_1");
                PlayerPrefs.SetInt("ENDING", 3);
                PlayerPrefs.Save();
            }
            else
            {
                SocialControl.LeaderboardRegister(1, "LEADERBOARD_ID_1");
                PlayerPrefs.SetInt("ENDING", 1);
                PlayerPrefs.Save();
            }
            SocialControl.AchievementComplete("ACHIEVEMENT_ENDING_BAD_ID");
            Application.LoadLevel("scEndingBad");
        }

        yield return null;

        StopCoroutine("EndingRoutine");
    }

    #region Animation
    /// <summary>
    /// Finishes an evolution: ends the chance phase, starts the next Class at Level 0, and takes
    /// Scale from the transform so the logical size matches what the animation left.
    /// init_ClassChange runs before SetLevel so the eat rate suits the new Scale.
    /// </summary>
    public void didFinishScaleAnimation()
    {
        AS_Evolve.Stop();
        mState = ManState.Idle;
        flag_Chance = false;
        Level = 0;
        Class = Class + 1;

        Scale = tr.localScale.x;
        GM.currentLevel = 0;
        GM.currentClass = Class;

        PS_Magnet.startSize = Col_Range.radius * 0.7f + Scale * 2.5f;
        PS_Repulsion.startSize = Col_Range.radius * 0.7f + Scale * 2.5f;
        PS_Burst.startSize = Scale * 1.3f;
        PS_Revive.startSize = Scale * 0.35f;

        init_ClassChange();
        SetLevel();
        // StartCoroutine by name on GM runs GM's ChapterOpen coroutine.
        GM.StartCoroutine("ChapterOpen");

        // Camera follow speed goes back from the 5 set in EndClassChange to 3.
        CM.changeFollowSpeed(3f);
    }

    /// <summary>
    /// Called after the camera zoom: starts the evolve animation and stops GM.
    /// </summary>
    public void didFinishCameraZoomAnimation()
    {
        evolve_Animation.SendMessage("StartAnimation");
        GM.StopGM();
    }
    #endregion

    #region Skill
    /// <summary>
    /// flag_Skill is set even during the chance phase, but particles, burst speed and skill points
    /// are skipped then.
    /// </summary>
    public void currentSkillAction()
    {
        flag_Skill = true;

        if (!flag_Chance)
        {
            switch (sState)
            {
                case SkillState.None:
                    break;
                case SkillState.Burst:
                    // Burst adds Burst_Power to the class base, for example 165 + 160 = 325 at
                    // Class 3 with full upgrades.
                    Speed_Move = currentSpeed + Burst_Power;
                    PS_Burst.Play();
                    PS_Burst.GetComponent<AudioSource>().Play();
                    break;
                case SkillState.Magnet:
                    PS_Magnet.Play();
                    PS_Magnet.GetComponent<AudioSource>().Play();
                    break;
                case SkillState.Repulsion:
                    PS_Repulsion.Play();
                    PS_Repulsion.GetComponent<AudioSource>().Play();
                    break;
                default:
                    break;
            }

            consumeSkillPoint();
        }
    }

    /// <summary>
    /// During the chance phase only flag_Skill is cleared, and every effect keeps its state.
    /// </summary>
    public void currentSkillBreak()
    {
        flag_Skill = false;


        if (!flag_Chance)
        {
            switch (sState)
            {
                case SkillState.None:
                    break;
                case SkillState.Burst:
                    PS_Burst.Stop();
                    PS_Burst.GetComponent<AudioSource>().Stop();
                    PS_Burst.Clear();
                    // Speed returns to the class base.
                    Speed_Move = currentSpeed;
                    break;
                case SkillState.Magnet:
                    PS_Magnet.Stop();
                    PS_Magnet.GetComponent<AudioSource>().Stop();
                    PS_Magnet.Clear();
                    break;
                case SkillState.Repulsion:
                    PS_Repulsion.Stop();
                    PS_Repulsion.GetComponent<AudioSource>().Stop();
                    PS_Repulsion.Clear();
                    break;
                default:
                    break;
            }


            stopConsumeSkillPoint();
        }
    }

    /// <summary>
    /// Starts both the consume and regen animations; stopConsumeSkillPoint stops consume but starts
    /// regen.
    /// </summary>
    public void consumeSkillPoint()
    {
        skillConsume_Animation.StartAnimation();
        skillRegen_Animation.StartAnimation();
    }

    public void stopConsumeSkillPoint()
    {
        skillConsume_Animation.StopAnimation();
        skillRegen_Animation.StartAnimation();
    }
    #endregion
}

/*
 * Drives a unit's legacy Animation clips and its looping sound through idle, moving, attacking,
 * dying, crystal death, electrocution and resurrection, and reports finished moments back to the
 * ShootingObject and TDLogic components. Awake sorts the child Animation's states into a fixed
 * array by substrings of their names, then sets each clip's wrap mode, layer and speed. Other
 * components call the public Start methods, which crossfade a clip and set flags; Update polls
 * those flags each frame and fires the Report callbacks once a clip stops or passes a set time.
 * When a clip is missing, most paths stop the other clips or report completion at once. Only one
 * looped sound handle is held, and it is stopped on every sound change and on destroy.
 */
using UnityEngine;

[RequireComponent(typeof(ShootingObject))]
public class AnimatingObjectTD : MonoBehaviour 
{
	//Public
	public enum EAnimState
	{
		Idle,
		Moving,
		Dead,
		Electrecuted,
		Nothing,
		Electrecuted_Recovery
	};
	public enum EAnimation 
	{
		Idle,
		Move,
		Attack,
		Die,
		DieFromCrystal,
		Fighting_Idle,
		Resurrect,
		Electrecute_start,
		death_idle,
		funny_idle,
		Electrecute_loop,
		Electrecute_end,
		Count
	};
	/// <summary>
	/// Serves both as the Update timeout for a crystal death with no clip and as the length
	/// GetCrystalDeathAnimLen returns in that case.
	/// </summary>
	private const float m_DefualtCrystalDeathLen = 0.5f;		//Default in case there are no crystal death animations

	//Private
	private EAnimState m_AnimState = EAnimState.Nothing;
	private EAnimation m_CurrAnimation;
	private Animation m_AnimationComponent;
	private bool m_IsShooting;
	/// <summary>
	/// Moving speed the walk clip was last scaled to; Update compares it with the current speed so
	/// the clip is rescaled only when the speed changes.
	/// </summary>
	private float m_MoveAnimAdjToSpeed;
	/// <summary>
	/// True from StartDeathAnim until ReportDeathEnd, and also keeps a second StartDeathAnim call
	/// from restarting the death.
	/// </summary>
	private bool m_IsDieing;
	private bool m_IsDieingCrystal;
	public  bool m_DieWithGoingUnderGround;
	/// <summary>
	/// Distance sunk so far after the death clip ended, reset to zero in StartDeathAnim.
	/// </summary>
	private float m_DieUnderGroundTranslation;
	private bool m_IsResurrecting;
	private ShootingObject m_ShootObj;
	private TDLogic m_Logic;
	private MovableObject m_MovableObject;
	/// <summary>
	/// Time spent in the crystal death, checked against the default length only when no crystal
	/// death clip exists.
	/// </summary>
	private float m_CrystalDeathAnimDuration;

	/// <summary>
	/// Chooses the fighting idle over the plain idle, and stops the funny idle countdown while set.
	/// </summary>
	private bool m_IsFighting;

	/// <summary>
	/// Indexed by EAnimation; a null slot means no clip name matched, which HasAnim tests before
	/// most uses.
	/// </summary>
	private AnimationState[] m_AnimationStates = new AnimationState[ (int) EAnimation.Count];

	//Critical anims
	public float m_ShotTime = 1;							//the time at which we consider the bullet leaving the barrel
	public float m_AnimationMoveSpeed = 2.7f;				//In what speed does the moving animation play
	
	//death and resurrection
	public float m_DieUndergroundTransNeeded = 1; 			// How much the special effect of underground transition will translate the game object down
	public float m_DieUndergroundTransSpeed = 1;			// How fast units used to go down on death

	/// <summary>
	/// Blend time used by every crossfade; OnUpgradeStart zeroes it so clips switch instantly, and
	/// OnUpgradeEnd restores it from m_AnimBlendTime.
	/// </summary>
	private float m_CurrAnimBlendingTime = 0.1f;
	private float m_AnimBlendTime = 0.1f;

	public AudioClip m_WalkSound;
	public AudioClip m_DeathSound;
	public AudioClip m_AttackSound;

	public int m_WalkSoundPriority = 255;
	public int m_DeathSoundPriority = 255;
	public int m_AttackSoundPriority = 255;

	/// <summary>
	/// Handle of the current looped sound, kept so it can be stopped later; one-shot sounds are not
	/// stored.
	/// </summary>
	private AudioSource m_CurrentCreatedSound;

	public EffectAnim m_EffectToCreateOnDeath;

	/// <summary>
	/// Seconds left before the funny idle plays; the large start value keeps it from firing before
	/// StartIdleAnimInternal sets a real countdown.
	/// </summary>
	private float m_TimeTillFunnyIdle = 1000;

	//Methods:
	void Awake ()
	{
		m_CurrAnimBlendingTime = m_AnimBlendTime;

		// get owning object components
		m_ShootObj 			= (ShootingObject)GetComponent(typeof(ShootingObject));		
		m_Logic             = (TDLogic)GetComponent(typeof(TDLogic));
		m_MovableObject     = (MovableObject)GetComponent(typeof(MovableObject));
		MenuStatsIncreaseObject stats	    = (MenuStatsIncreaseObject)GetComponent(typeof(MenuStatsIncreaseObject));
		if(stats)
		{ //if this object is calcuating it's stats - calc now due to order importance
			stats.Awake();
		}

		// store animations
		// we don't use the animation's name because it's arbitrary
		m_AnimationComponent = (Animation) GetComponentInChildren(typeof(Animation));
		// Returning here leaves every slot null, so HasAnim reports false for each clip.
		if ( m_AnimationComponent == null)
		{
			return;
		}

		// LastIndexOf != -1 is a plain substring test, and earlier tests in a chain win: a name
		// holding both "idle" and "fun" lands in Idle, and one holding "death" and "dloop" lands
		// in Die. A later clip matching the same slot overwrites an earlier one.
		foreach(AnimationState anim in m_AnimationComponent)
		{
            if (anim.name.LastIndexOf("walk") != -1)
            {
                m_AnimationStates[(int)EAnimation.Move] = anim;
            }
            else if (anim.name.LastIndexOf("attack") != -1)
            {
                m_AnimationStates[(int)EAnimation.Attack] = anim;
            }
            else if (anim.name.LastIndexOf("idle") != -1)
            {
                m_AnimationStates[(int)EAnimation.Idle] = anim;
            }
            else if (anim.name.LastIndexOf("death") != -1)
            {
                m_AnimationStates[(int)EAnimation.Die] = anim;
            }
            else if (anim.name.LastIndexOf("drain_crystal") != -1)
            {
                m_AnimationStates[(int)EAnimation.DieFromCrystal] = anim;
            }
            else if (anim.name.LastIndexOf("fight_idl") != -1)
            {
                m_AnimationStates[(int)EAnimation.Fighting_Idle] = anim;
            }
            else if (anim.name.LastIndexOf("ressurect") != -1)
            {
                m_AnimationStates[(int)EAnimation.Resurrect] = anim;
            }
            else if (anim.name.LastIndexOf("estart") != -1)
            {
                m_AnimationStates[(int)EAnimation.Electrecute_start] = anim;
            }
            else if (anim.name.LastIndexOf("dloop") != -1)
            {
                m_AnimationStates[(int)EAnimation.death_idle] = anim;
            }
            else if (anim.name.LastIndexOf("eloop") != -1)
            {
                m_AnimationStates[(int)EAnimation.Electrecute_loop] = anim;
            }
            else if (anim.name.LastIndexOf("eend") != -1)
            {
                m_AnimationStates[(int)EAnimation.Electrecute_end] = anim;
            }
            else if (anim.name.LastIndexOf("fun") != -1)
            {
                m_AnimationStates[(int)EAnimation.funny_idle] = anim;
            }

            // This second chain runs whatever the first one matched, so one clip can fill a slot
            // in each chain.
            if (anim.name.LastIndexOf("ch_d") != -1)
            {
                m_AnimationStates[(int)EAnimation.Move] = anim;
            }
            else if (anim.name.LastIndexOf("atak") != -1)
            {
                m_AnimationStates[(int)EAnimation.Attack] = anim;
            }
            else if (anim.name.LastIndexOf("idle") != -1)
            {
                m_AnimationStates[(int)EAnimation.Idle] = anim;
            }
            else if (anim.name.LastIndexOf("smierc") != -1)
            {
                m_AnimationStates[(int)EAnimation.Die] = anim;
            }
		}	
		// Stops every clip so nothing plays until a Start method picks one.
		m_AnimationComponent.Stop();

		// Looping base clips sit on layer 0; attack and funny idle on layer 1 and the death,
		// resurrect and electrocution clips on layer 2 take precedence over them while playing.
		if(HasAnim(EAnimation.Move))
		{
			m_AnimationStates[(int)EAnimation.Move].wrapMode = WrapMode.Loop;
			m_AnimationStates[(int)EAnimation.Move].layer = 0;
		}

		// Reads the MovableObject speed even with no walk clip, so that component has to be
		// present.
		AdjustMoveAnimSpeed();

		if(HasAnim(EAnimation.Idle))
		{
			m_AnimationStates[(int)EAnimation.Idle].wrapMode = WrapMode.Loop;
			m_AnimationStates[(int)EAnimation.Idle].layer = 0;
		}

		if(HasAnim(EAnimation.Fighting_Idle))
		{
			m_AnimationStates[(int)EAnimation.Fighting_Idle].wrapMode = WrapMode.Loop;
			m_AnimationStates[(int)EAnimation.Fighting_Idle].layer = 0;
		}

		if(HasAnim(EAnimation.Attack))
		{
			if(m_ShootObj)
			{
				// The attack clip is sped up only when it would outlast the shoot interval minus
				// 0.2 s; for example an interval of 1.0 gives a needed length of 0.8, and a 1.2 s
				// clip gets speed 1.5. Shorter clips keep their normal speed.
				float Fake_extra = 0.2f;
				if(m_ShootObj.m_ShootInterval-Fake_extra < m_AnimationStates[(int) EAnimation.Attack].length)
				{	//adjust to be the same as the shoot interval
					float needed_length = m_ShootObj.m_ShootInterval-Fake_extra;
					float needed_speed = m_AnimationStates[(int) EAnimation.Attack].length / needed_length;
					m_AnimationStates[(int) EAnimation.Attack].speed = needed_speed;
				}
			}

			m_AnimationStates[(int) EAnimation.Attack].wrapMode = WrapMode.Once;
			m_AnimationStates[(int) EAnimation.Attack].layer = 1;
		}

		if(HasAnim(EAnimation.Die))
		{			
			m_AnimationStates[(int) EAnimation.Die].wrapMode = WrapMode.Once;
			m_AnimationStates[(int) EAnimation.Die].layer = 2;
		}

		if(HasAnim(EAnimation.Resurrect))
		{
			m_AnimationStates[(int) EAnimation.Resurrect].wrapMode = WrapMode.Once;
			m_AnimationStates[(int) EAnimation.Resurrect].layer = 2;
		}

		if(HasAnim(EAnimation.death_idle))
		{
			m_AnimationStates[(int) EAnimation.death_idle].wrapMode = WrapMode.Loop;
			m_AnimationStates[(int) EAnimation.death_idle].layer = 2;
		}



		if(HasAnim(EAnimation.Electrecute_loop))
		{
			m_AnimationStates[(int) EAnimation.Electrecute_loop].wrapMode = WrapMode.Loop;
			m_AnimationStates[(int) EAnimation.Electrecute_loop].layer = 2;
		}

		if(HasAnim(EAnimation.Electrecute_start))
		{
			m_AnimationStates[(int) EAnimation.Electrecute_start].wrapMode = WrapMode.Once;
			m_AnimationStates[(int) EAnimation.Electrecute_start].layer = 2;
		}

		if(HasAnim(EAnimation.Electrecute_end))
		{
			m_AnimationStates[(int) EAnimation.Electrecute_end].wrapMode = WrapMode.Once;
			m_AnimationStates[(int) EAnimation.Electrecute_end].layer = 2;

			// Speed equals the clip length over one second, so the end clip always lasts one
			// second; a 2.5 s clip plays at 2.5.
			float needed_len = 1.0f;
			float needed_speed = m_AnimationStates[(int) EAnimation.Electrecute_end].length / needed_len;
			m_AnimationStates[(int) EAnimation.Electrecute_end].speed = needed_speed;
		}

		// Played once on layer 1 over the idle loop, so the idle shows again when it ends.
		if(HasAnim(EAnimation.funny_idle))
		{
			m_AnimationStates[(int) EAnimation.funny_idle].wrapMode = WrapMode.Once;
			m_AnimationStates[(int) EAnimation.funny_idle].layer = 1;
		}
	}	


	/// <summary>
	/// Copies the animation state onto the component of the upgraded copy and restarts the matching
	/// clip there.
	/// </summary>
	public void OnUpgrade(Transform copy)
	{
		AnimatingObjectTD copy_anims = (AnimatingObjectTD) copy.GetComponent(typeof(AnimatingObjectTD));

		copy_anims.m_AnimState = m_AnimState;
		copy_anims.m_IsFighting = m_IsFighting;

		if( m_AnimState == EAnimState.Moving )
			copy_anims.StartMovingAnim();
		else if( m_AnimState == EAnimState.Idle )
		{
			// StartIdleAnim returns early when the state is already Idle, and the state was just
			// copied as Idle, so it is reset first.
			copy_anims.m_AnimState = EAnimState.Nothing;
			copy_anims.StartIdleAnim();
		}

		else if( m_AnimState == EAnimState.Dead )
		{
			// Setting normalizedTime to 1 jumps the restarted death clip to its last frame, so the
			// copy shows the finished pose without replaying it.
			copy_anims.StartDeathAnim();
			if(copy_anims.HasAnim(EAnimation.Die))
				copy_anims.m_AnimationStates[(int) EAnimation.Die].normalizedTime = 1;
		}
		else if( m_AnimState == EAnimState.Electrecuted )
			copy_anims.StartElectrecuteAnim();
	}

	void Update ()
	{
		// Fires the shot once the attack clip passes m_ShotTime; ReportShot clears m_IsShooting,
		// so it fires only once per attack.
		if(m_IsShooting && m_AnimationStates[(int) EAnimation.Attack].time > m_ShotTime)
		{
			ReportShot();
		}

		// A Once clip disables itself when done; the unit then either sinks at
		// m_DieUndergroundTransSpeed until it has moved m_DieUndergroundTransNeeded (1 unit at 1
		// unit/s takes about a second) or reports the end at once. ReportDeathEnd clears
		// m_IsDieing, which stops the sinking.
		if(m_IsDieing && !m_AnimationStates[(int) EAnimation.Die].enabled)
		{
			if(m_DieWithGoingUnderGround)
			{
				float translation = m_DieUndergroundTransSpeed * Time.deltaTime;
				transform.Translate(0, -translation, 0, Space.World);
				m_DieUnderGroundTranslation += translation;
				if(m_DieUnderGroundTranslation> m_DieUndergroundTransNeeded)
				{
					ReportDeathEnd();
				}
			}
			else
			{
				ReportDeathEnd();
			}
		}

		// The crystal death ends when its clip stops or, with no clip, after the default 0.5 s.
		if(m_IsDieingCrystal)
		{
			m_CrystalDeathAnimDuration += Time.deltaTime;
			if(HasAnim(EAnimation.DieFromCrystal))
			{
				if(!m_AnimationStates[(int) EAnimation.DieFromCrystal].enabled)
				{
					ReportDeathEndCrystal();
				}
			}
			else
			{
				if(m_CrystalDeathAnimDuration > m_DefualtCrystalDeathLen)
				{
					ReportDeathEndCrystal();
				}
			}
		}

		if(m_AnimState == EAnimState.Electrecuted)
		{
			if(HasAnim(EAnimation.Electrecute_start) && HasAnim(EAnimation.Electrecute_loop))
			{
				// Crossfades into the loop only once the start clip has finished, and only while
				// the loop is not already playing, so the crossfade is not reissued every frame.
				if( !m_AnimationStates[(int) EAnimation.Electrecute_start].enabled &&
				   !m_AnimationStates[(int) EAnimation.Electrecute_loop].enabled)
				{
					m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.Electrecute_loop].name, m_CurrAnimBlendingTime);
				}
			}
		}
		// The recovery ends when the end clip stops; OnElectrecuteRessurectAnimEnd sets the state
		// to Nothing, so this fires once.
		if(m_AnimState == EAnimState.Electrecuted_Recovery)
		{
				if( !m_AnimationStates[(int) EAnimation.Electrecute_end].enabled)
				{
				OnElectrecuteRessurectAnimEnd();
				}
		}

		if(m_IsResurrecting)
		{
			if(HasAnim(EAnimation.Resurrect))
			{
				if(!m_AnimationStates[(int) EAnimation.Resurrect].enabled)
				{
					ReportResurrectEnd();
				}
			}
			else
			{
				ReportResurrectEnd();
			}
		}

		if(m_AnimState == EAnimState.Moving)
		{
			// Rescales the walk clip only when the speed has moved by more than 0.01 since the
			// last scaling.
			if(Mathf.Abs(m_MovableObject.GetCurrMovingSpeed() - m_MoveAnimAdjToSpeed) > 0.01f)
				AdjustMoveAnimSpeed();
		}

		// The funny idle countdown runs only in the plain, non-fighting idle.
		if(	m_AnimState == EAnimState.Idle && !m_IsFighting)
		{
			m_TimeTillFunnyIdle -= Time.deltaTime;
			if(m_TimeTillFunnyIdle < 0)
			{
				StartFunnIdleAnim();
			}
		}
	}

	/// <summary>
	/// Starts an attack whose shot is reported later from Update at m_ShotTime. If a shot is still
	/// pending, it is fired now and the clip rewound, so a quick second call does not drop the
	/// first shot.
	/// </summary>
	public void PlayShootAnimWithCallback()
	{
		if(m_IsShooting)
		{ // force shoot!
			ReportShot();

			if(HasAnim(EAnimation.Attack))			
				m_AnimationComponent.Rewind(m_AnimationStates[(int) EAnimation.Attack].name);

			return;
		}
		if(!m_IsFighting)
			Debug.LogError("Shoot but not fighting?");

		m_IsShooting = true;

		if(HasAnim(EAnimation.Attack))
		{
			// Rewinding a clip that is already playing makes the crossfade start the attack from
			// its first frame.
			if(m_AnimationStates[(int) EAnimation.Attack].enabled)
				m_AnimationComponent.Rewind(m_AnimationStates[(int) EAnimation.Attack].name);

			m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.Attack].name, m_CurrAnimBlendingTime);
		}
		else
		{
			// With no attack clip the shot is reported at once, which also clears m_IsShooting.
			ReportShot();
		}

	}

	/// <summary>
	/// Fades the attack clip's weight to zero and drops the pending shot without calling the
	/// ShootingObject callback.
	/// </summary>
	private void CancelShotIfShooting()
	{
		if(!m_IsShooting)
			return;

		if(HasAnim(EAnimation.Attack))
			m_AnimationComponent.Blend(m_AnimationStates[(int) EAnimation.Attack].name, 0, m_CurrAnimBlendingTime);

		m_IsShooting = false;
	}

	
	
	private void ReportShot()
	{
		// Playing a one-shot sound through ChangePlayedSound also stops any looped sound, such as
		// walking.
		ChangePlayedSound(m_AttackSound, false, m_AttackSoundPriority);

		// The flag is cleared before the callback, so the pending shot is marked done before the
		// ShootingObject handles it.
		m_IsShooting = false;
		m_ShootObj.OnShootAnimCallback();
	}

	public void StartIdleAnim()
	{
		// Makes repeat calls a no-op, so the idle clip and the funny idle timer are not restarted.
		if(m_AnimState==EAnimState.Idle)
		{
			return;
		}

		if(m_IsFighting)
		{
			StartFightingIdleAnimInternal();
		}
		else
		{
			StartIdleAnimInternal();
		}
	}

	private void StartIdleAnimInternal()
	{
		// Stops the looped walk sound.
		ChangePlayedSound(null, true, 0);

		if(HasAnim(EAnimation.Idle))
		{
			m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.Idle].name, m_CurrAnimBlendingTime);
		}
		else
		{
			// With no idle clip, the other base loops are switched off so the unit does not keep
			// walking.
			if(HasAnim(EAnimation.Move))
			{
				m_AnimationStates[(int) EAnimation.Move].enabled = false;
			}
			if(HasAnim(EAnimation.Fighting_Idle))
			{
				m_AnimationStates[(int) EAnimation.Fighting_Idle].enabled = false;
			}
		}
		CancelShotIfShooting();

		// Random.Range with integers excludes the upper bound, so the funny idle comes after 15 to
		// 29 whole seconds.
		m_TimeTillFunnyIdle = Random.Range(15, 30);
		m_AnimState = EAnimState.Idle;
	}
	private void StartFunnIdleAnim()
	{
		if(HasAnim(EAnimation.funny_idle))
		{
			m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.funny_idle].name, m_CurrAnimBlendingTime);
			// With no clip, the huge countdown stops the funny idle from being retried.
			m_TimeTillFunnyIdle = Random.Range(20, 40);
		}
		else
		{
			m_TimeTillFunnyIdle = 1000000;
		}
	}

	private void StartFightingIdleAnimInternal()
	{
		ChangePlayedSound(null, true, 0);
		
		if(HasAnim(EAnimation.Fighting_Idle))
		{
			m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.Fighting_Idle].name, m_CurrAnimBlendingTime);
		}
		else
		{
			if(HasAnim(EAnimation.Move))
			{
				m_AnimationStates[(int) EAnimation.Move].enabled = false;
			}
			if(HasAnim(EAnimation.Fighting_Idle))
			{
				m_AnimationStates[(int) EAnimation.Fighting_Idle].enabled = false;
			}
			// With no fighting idle clip, falls back to the plain idle unless it is already
			// playing.
			if(HasAnim(EAnimation.Idle) && !m_AnimationStates[(int) EAnimation.Idle].enabled)
			{
				m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.Idle].name, m_CurrAnimBlendingTime);
			}
		}

		CancelShotIfShooting();
		
		m_AnimState = EAnimState.Idle;


	}
	
	public void StartMovingAnim()
	{
		ChangePlayedSound(m_WalkSound, true, m_WalkSoundPriority);

		if(HasAnim(EAnimation.Move))
		{
			m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.Move].name, m_CurrAnimBlendingTime);
		}
		else
		{
			if(HasAnim(EAnimation.Idle))
			{
				m_AnimationStates[(int) EAnimation.Idle].enabled = false;
			}
			if(HasAnim(EAnimation.Fighting_Idle))
			{
				m_AnimationStates[(int) EAnimation.Fighting_Idle].enabled = false;
			}
		}

		// The funny idle is on layer 1 above the walk loop, so it is faded out or it would hide
		// the walk.
		if(HasAnim(EAnimation.funny_idle) && m_AnimationStates[(int) EAnimation.funny_idle].enabled)
		{
			m_AnimationComponent.Blend(m_AnimationStates[(int) EAnimation.funny_idle].name, 0, m_CurrAnimBlendingTime);
		}

		m_AnimState = EAnimState.Moving;
		CancelShotIfShooting();
	}	
	
	private void AdjustMoveAnimSpeed()
	{
		float actualSpeed = m_MovableObject.GetCurrMovingSpeed();
		m_MoveAnimAdjToSpeed = actualSpeed;

		if(HasAnim(EAnimation.Move))
		{
			// Scales playback to match the real speed: a speed of 5.4 with m_AnimationMoveSpeed
			// 2.7 plays the walk clip at 2.0.
			m_AnimationStates[(int) EAnimation.Move].speed = actualSpeed / m_AnimationMoveSpeed;
		}
	}

	public void StartDeathAnim()
	{
		// The death sound plays on every call, before the guard; it is a one-shot, so the
		// silencing below does not stop it.
		ChangePlayedSound(m_DeathSound, false, m_DeathSoundPriority);

		if(m_IsDieing)
		{//restarting death?
			return;
		}


		if(m_EffectToCreateOnDeath)
		{
			//Locate
			Transform loc_transform;
			// The effect spawns at the BoneManager's death effect bone, or at this object when
			// there is no BoneManager.
			BoneManager manager = (BoneManager) GetComponentInChildren(typeof(BoneManager));
			if(manager)
				loc_transform = manager.GetDeathEffectBone();
			else 
				loc_transform = transform;

			//Create
			EffectAnim effect = (EffectAnim)Object.Instantiate(m_EffectToCreateOnDeath, loc_transform.position, Quaternion.identity);
			effect.Initialize(loc_transform);
		}

		m_IsDieing = true;
		m_IsFighting = false;
		m_IsShooting = false;
		m_DieUnderGroundTranslation = 0;


		ChangePlayedSound(null, true, 0);

		if(HasAnim(EAnimation.Die))
		{
			// StopAll ends every other clip, including a playing attack.
			m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.Die].name, m_CurrAnimBlendingTime, PlayMode.StopAll);
		}
		else
		{
			if(m_AnimationComponent) m_AnimationComponent.Stop();
			// With no death clip the death ends at once, which starts the looped death pose if
			// there is one.
			ReportDeathEnd();
		}
		
		m_AnimState = EAnimState.Dead;
	}

	public void StartElectrecuteAnim()
	{
		ChangePlayedSound(null, true, 0);

		if(HasAnim(EAnimation.Electrecute_start))
		{
			m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.Electrecute_start].name, m_CurrAnimBlendingTime, PlayMode.StopAll);
		}
		else
		{
			if(m_AnimationComponent) m_AnimationComponent.Stop();
		}
		// The flags are cleared without CancelShotIfShooting, because StopAll above already ends
		// the attack clip.
		m_IsFighting = false;
		m_IsShooting = false;

		m_AnimState = EAnimState.Electrecuted;
	}
	public void StartElectrecuteResurrectAnim()
	{
		// The state is set before the crossfade so that, with no end clip,
		// OnElectrecuteRessurectAnimEnd can reset it to Nothing straight away.
		if(m_AnimState == EAnimState.Electrecuted_Recovery)
			return;
		m_AnimState = EAnimState.Electrecuted_Recovery;

		if(HasAnim(EAnimation.Electrecute_end))
		{
			m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.Electrecute_end].name, m_CurrAnimBlendingTime, PlayMode.StopAll);
		}
		else
		{
			OnElectrecuteRessurectAnimEnd();
		}	
	}

	private void OnElectrecuteRessurectAnimEnd()
	{
		// Nothing lets the next StartIdleAnim run instead of being skipped as already idle.
		m_AnimState = EAnimState.Nothing;
		m_Logic.OnElectrecuteRessurectAnimEnd();
	}

	public void StartResurrectAnim()
	{
		// Ignores calls while a resurrection is running; Update reports its end when the clip
		// stops.
		if(m_IsResurrecting)
			return;

		m_IsResurrecting = true;
		if(HasAnim(EAnimation.Resurrect))
		{
			m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.Resurrect].name, m_CurrAnimBlendingTime, PlayMode.StopAll);
		}
		else
		{
			if(m_AnimationComponent) m_AnimationComponent.Stop();
			ReportResurrectEnd();
		}
	}

	public void StartDeathCrystalAnim()
	{
		ChangePlayedSound(null, true, 0);

		if(m_IsDieingCrystal)
		{
			return;
		}
		m_IsDieingCrystal = true;

		if(HasAnim(EAnimation.DieFromCrystal))
		{
			m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.DieFromCrystal].name, m_CurrAnimBlendingTime, PlayMode.StopAll);
		}
		else
		{
			// With no clip, Update ends the crystal death after the default 0.5 s.
			if(m_AnimationComponent) m_AnimationComponent.Stop();
		}

		m_AnimState = EAnimState.Dead;
	}
	
	private void ReportDeathEndCrystal()
	{
		m_Logic.OnDeathAnimCrystalEnded();
		m_IsDieingCrystal = false;
	}
					
	private void ReportResurrectEnd()
	{ // animation ended
		m_IsResurrecting = false;
		m_Logic.OnResurrectAnimEnded();
	}

	private void ReportDeathEnd()
	{ // animation ended
		// TDLogic is told first, then the flag is cleared so Update stops checking, and the looped
		// death pose starts if that clip exists.
		m_Logic.OnDeathAnimEnded();
		m_IsDieing = false;

		StartLoopedDeathAnim();
	}
	private void StartLoopedDeathAnim()
	{
		if(HasAnim(EAnimation.death_idle))
		{
			m_AnimationComponent.CrossFade(m_AnimationStates[(int) EAnimation.death_idle].name, m_CurrAnimBlendingTime, PlayMode.StopAll);
		}
	}

	public float GetCrystalDeathAnimLen()
	{
		if(HasAnim(EAnimation.DieFromCrystal))
			return m_AnimationStates[(int) EAnimation.DieFromCrystal].length;

		return m_DefualtCrystalDeathLen;
	}
	

	
	public void SetFighting(bool fighting)
	{	// this is called per a unit - at bear controller when adding or remove units from pslot
		// While idle, a change of the fighting flag swaps the idle clip at once; in other states
		// the value is only stored and used by the next StartIdleAnim.
		if(m_AnimState == EAnimState.Idle && m_IsFighting != fighting)
		{
			if(m_IsFighting)
			{ // fighting -> not fighting
				StartIdleAnimInternal();
			}
			else
			{ // not fighting -> fighting
				StartFightingIdleAnimInternal();
			}
		}
		m_IsFighting = fighting;
	}

	public void OnUpgradeStart()
	{
		// With no blending, the upgraded copy's clips switch instantly until OnUpgradeEnd.
		m_CurrAnimBlendingTime = 0;
	}

	public void OnUpgradeEnd()
	{
		m_CurrAnimBlendingTime = m_AnimBlendTime;
	}

	//Utility
	private bool HasAnim(EAnimation anim)
	{
		return m_AnimationStates[(int) anim] != null;
	}

	public bool IsPlayingShootAnim()
	{
		return m_IsShooting;
	}

	/// <summary>
	/// Stops the held looped sound, then plays the new clip either looped, keeping its handle, or
	/// once, untracked; a null clip only silences.
	/// </summary>
	private void ChangePlayedSound(AudioClip new_sound, bool looped, int priority)
	{
		if(m_CurrentCreatedSound)
		{
			GameSoundManager.GetPointer().StopSound2DLooped(m_CurrentCreatedSound);
			m_CurrentCreatedSound = null;
		}

		if(new_sound != null)
		{
			if(looped)
			{
				m_CurrentCreatedSound = GameSoundManager.GetPointer().PlaySound2DLooped(new_sound, priority);
			}
			else
			{
				GameSoundManager.GetPointer().PlaySound2DOnce(new_sound, priority);
			}
		}

	}

	void OnDestroy()
	{
		// Stops the looped sound so it does not outlive this object.
		if(m_CurrentCreatedSound)
		{
			GameSoundManager.GetPointer().StopSound2DLooped(m_CurrentCreatedSound);
			m_CurrentCreatedSound = null;
		}
	}
};

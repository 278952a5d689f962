/*
 * Plays a spawn effect for a newly created robot. A lightning effect travels from 8 units above
 * the robot down to its position. When it arrives, the robot and its health bar grow from zero
 * scale to full size. The robot's TDLogic updates stay frozen the whole time and are unfrozen at
 * full size, after which this component removes itself. Awake also calls the setup of several
 * sibling components directly so their state exists before the zero scale is applied.
 */
using UnityEngine;

public class RobotCreationEffect : MonoBehaviour {

	public TDLightening m_LightningEffect = null;
	

	TDLightening	m_CreatedLightning = null;

	bool			m_Resizing = false;
	float			m_CurrSize = 0.0f;

	TDLogic			m_Logic = null;
	LivingObject    m_Living = null;


	bool			m_LightningFlying = true;

	public AudioClip m_Sound;

	public bool     m_CreationEffectEnabled = true; 

	// Use this for initialization

	
	void Awake ( )
	{
        // Turning the effect off in the inspector removes the component before anything is
        // spawned, frozen or scaled.
        if (!m_CreationEffectEnabled)
        {
            Destroy(this);
            return;
        }

		if( m_LightningEffect == null )
		{
			Debug.LogError( "Something missing" );
			Destroy( this );
			return;
		}

		Vector3 offset = transform.position;
		offset.y +=8.0f;
		m_CreatedLightning = ( TDLightening )Instantiate( m_LightningEffect, offset, Quaternion.identity );
		m_CreatedLightning.m_EndPosition = transform.position;
		m_CreatedLightning.Initialize();

        MenuStatsIncreaseObject menuStatsIncreaseObject = (MenuStatsIncreaseObject)GetComponent(typeof(MenuStatsIncreaseObject));
        if (menuStatsIncreaseObject)
        {
            menuStatsIncreaseObject.Awake();
        }

        m_Logic = (TDLogic)GetComponent(typeof(TDLogic));

        // Keeps the robot from acting while it is still invisible or growing; Update undoes this
        // only at full size.
        m_Logic.FreezeUpdates();

        UserControlledLogic userControlLogic = (UserControlledLogic)GetComponent(typeof(UserControlledLogic));
        if (userControlLogic != null)
        {
            userControlLogic.CreateRotatingStars();
        }

		m_Living =  (LivingObject)GetComponent(typeof(LivingObject));
		// Called directly from this Awake so the health bar can be fetched and scaled to zero a
		// few lines below.
		m_Living.Start();

		BlobShadowObject shadow = (BlobShadowObject)GetComponent(typeof(BlobShadowObject));
		shadow.Start();
		// add shadow

		transform.localScale = new Vector3( m_CurrSize, m_CurrSize, m_CurrSize );
		m_Living.GetHealthbar().transform.localScale = new Vector3( m_CurrSize, m_CurrSize, m_CurrSize );
	}

	void Start () 
	{
		if( m_Sound )
		{
			GameSoundManager.GetPointer().PlaySound2DOnce( m_Sound, 64 );
		}
	}
	
	void Update () 
	{
		if( m_LightningFlying == true )
		{
			// Polled every frame; scaling starts only after the lightning reports it has reached
			// the robot.
			if( m_CreatedLightning.HasArrived() == true )
			{
				Destroy( m_CreatedLightning.gameObject );
				m_Resizing = true;
				m_LightningFlying = false;
			}
		}

		if( m_Resizing == true )
		{
			// Growing at 8 per second reaches full size in about 0.125 seconds, roughly 8 frames
			// at 60 frames per second.
			m_CurrSize += 8.0f * Time.deltaTime;
			if( m_CurrSize >= 1.0f )
			{
				// Set to exactly 1 because the last step usually overshoots, for example 0.95 +
				// 0.133 = 1.083.
				transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				
				m_Living.GetHealthbar().transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				
				m_Logic.UnfreezeUpdates();
				Destroy( this );
			}
			else
			{
				transform.localScale = new Vector3( m_CurrSize, m_CurrSize, m_CurrSize );
				m_Living.GetHealthbar().transform.localScale = new Vector3( m_CurrSize, m_CurrSize, m_CurrSize );
			}

		}
	}
}

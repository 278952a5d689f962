/*
 * Drives enemy robot AI as a state machine on top of TDLogic. UpdateOnInterval dispatches on
 * m_LogicState. Idle robots try a list of options whose order depends on m_Behavior. The grid,
 * movement and shooting callbacks from the base move the state between moving, fighting and idle.
 * Separately, a crystal death sequence plays an animation and removes the robot, and a static flag
 * shared by every robot gates whether robots can be clicked.
 */
using UnityEngine;
using System.Collections;

public class RobotLogicTD : TDLogic 
{
	/// <summary>
	/// The tutorials compare this type against the enemies on the grid to decide when to appear.
	/// </summary>
	public enum ERobotType
	{
		Unkonown,
		Armored,
		Shooting,
		Electric,
	};

	public ERobotType			m_RobotType = ERobotType.Unkonown;

	/// <summary>
	/// Selects the order in which TryToGetOutOfIdleState and OnNextGridFieldReached weigh crystals
	/// against enemies.
	/// </summary>
	public enum ERobotBehavior
	{
		NORMAL = 0,
		CRYSTAL_ATTACKER,
		AGRESSIVE,
	}

	public ERobotBehavior		m_Behavior = ERobotBehavior.NORMAL;

	enum ERobotLogicState
	{
		IDLE = 0,
		MOVING_TO_CRYSTAL,
		SHOOTING_TO_CRYSTAL,
		SHOOTING_OR_MOVING_TO_ENEMY
	};

	ERobotLogicState	m_LogicState = ERobotLogicState.IDLE;

	public SelfDestroyer	m_CrystalDeathAftereffect = null;
	
	/// <summary>
	/// Shared by all robots and false at start, so no robot is clickable until TurnOnRobotClicks
	/// runs.
	/// </summary>
	private static bool m_RobotsClickable = false;
	public static void TurnOffRobotsClicks()
	{
		m_RobotsClickable = false;
	}

	public static void TurnOnRobotClicks()
	{
		m_RobotsClickable = true;
	}

	/// <summary>
	/// The guard makes repeated Start calls no-ops; the two flags are set after base.Start so any
	/// values it set are overwritten.
	/// </summary>
	public override void Start () 
	{
		if( IsStarted() == true )
		{ 
			return;
		}

		base.Start();

		m_ReactOnlyToClicks = true;
		m_DoNotSeeEnemiesFurtherFromCrystal = true;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Separate if checks, not else-if: when the idle handler switches to
	/// SHOOTING_OR_MOVING_TO_ENEMY, that handler runs in the same interval.
	/// </summary>
	protected override void UpdateOnInterval()
	{
		base.UpdateOnInterval();

		if( m_LogicState == ERobotLogicState.IDLE )
		{
			UpdateIdleState();
		}

		if( m_LogicState == ERobotLogicState.SHOOTING_TO_CRYSTAL )
		{
			UpdateShootingToCrystal();
		}

		if( m_LogicState == ERobotLogicState.SHOOTING_OR_MOVING_TO_ENEMY )
		{
			UpdateShootingToEnemy();
		}
	}

	void UpdateIdleState( )
	{
		TryToGetOutOfIdleState();
	}

	void UpdateShootingToCrystal( )
	{
		
	}

	void UpdateShootingToEnemy(  )
	{
		// Stops on the next field, not mid-field, once the chased target is within shooting range.
		if( m_MovableObj.IsMoving() == true && m_ShootObj.IsTargetInRange( ) == true )
		{
			m_MovableObj.StopMovementOnNextField( );
			return;
		}
	}

	/// <summary>
	/// Tries options in priority order and stops at the first that succeeds. NORMAL shoots a target
	/// in range, then heads for a crystal, then engages the closest seen enemy, then takes the
	/// closest crystal path, then ignores the fighting rule. If nothing succeeds the state stays
	/// IDLE and the next interval tries again; dead robots never leave idle.
	/// </summary>
	void TryToGetOutOfIdleState()
	{
		if( m_Dead )
		{
			return;
		}

		if( m_Behavior == ERobotBehavior.NORMAL )
		{
			if( TryToShootAtAnyTarget( ) )
			{
				return;
			}

			if( StartMovingToCrystal() )
			{
				return;
			}

			if( EngageClosestSeenEnemy() == true )
			{
				m_LogicState = ERobotLogicState.SHOOTING_OR_MOVING_TO_ENEMY;
				return;
			}

			if( StartGoingAsCloseToCrystalAsPossible() )
			{
				return;
			}

			if( TryToKillSomethingByIgnoringFightingRule() )
			{
				return;
			}
		}

		if( m_Behavior == ERobotBehavior.CRYSTAL_ATTACKER )
		{
			if( StartMovingToCrystal() )
			{
				return;
			}

			if( StartGoingAsCloseToCrystalAsPossible() )
			{
				return;
			}
		}

		if( m_Behavior == ERobotBehavior.AGRESSIVE )
		{
			if( TryToShootAtAnyTarget( ) )
			{
				return;
			}

			if( EngageClosestSeenEnemy() == true )
			{
				m_LogicState = ERobotLogicState.SHOOTING_OR_MOVING_TO_ENEMY;
				return;
			}

			if( StartMovingToCrystal() )
			{
				return;
			}

			if( StartGoingAsCloseToCrystalAsPossible() )
			{
				return;
			}

			if( TryToKillSomethingByIgnoringFightingRule() )
			{
				return;
			}			
		}
	}


	// for towers that are found in fog of war
	
	bool TryToKillSomethingByIgnoringFightingRule()
	{
		// Only acts when fighting enemies are normally ignored, and restores that flag on every
		// path before returning.
		if( m_ShootObj.m_IgnoreFightingEnemies == false )
		{
			return false;
		}

		m_ShootObj.m_IgnoreFightingEnemies = false;

		if( EngageClosestSeenEnemy( ) == true )
		{
			m_LogicState = ERobotLogicState.SHOOTING_OR_MOVING_TO_ENEMY;
			m_ShootObj.m_IgnoreFightingEnemies = true;
			return true;
		}	

		m_ShootObj.m_IgnoreFightingEnemies = true;

		return false;
	}

	GridObject GetClosestCrystal()
	{
		// Scans all crystals by squared grid distance and returns null when there are none. Ties
		// keep the earlier one: for squared distances 9, 4, 4 the second crystal wins.
		ArrayList shootableCrystals = FloorGridManager.m_Singleton.GetCrystals( );
		if( shootableCrystals.Count == 0 )
		{
			return null;
		}

		GridObject crystal = ( GridObject )shootableCrystals[0];
		int distsqr = m_GridObj.GetGridDistSq( ( GridObject )shootableCrystals[0] );
		
		for( int i=1; i<shootableCrystals.Count; i++ )
		{
			if( distsqr > m_GridObj.GetGridDistSq( ( GridObject )shootableCrystals[i] ) )
			{
				crystal = ( GridObject )shootableCrystals[i];
				distsqr = m_GridObj.GetGridDistSq( crystal );
			}
		}

		return crystal;
	}

	bool StartGoingAsCloseToCrystalAsPossible()
	{
		if( ( bool )m_MovableObj == false )
		{
			return false;
		}

		// A user path is handled by StartMovingToCrystal, so this fallback declines.
		if( m_MovableObj.HasUserPathToMoveOn() == true )
		{
			// will be moving to crystal if has user path defined
			return false;
		}

		if( m_MovableObj.StartMovingOnClosestCrystalPath() )
		{
			m_LogicState = ERobotLogicState.MOVING_TO_CRYSTAL;
			return true;
		}

		return false;
	}

	bool StartMovingToCrystal()
	{
		if( ( bool )m_MovableObj == false )
		{
			return false;
		}

		// A user-defined path takes priority over picking the nearest crystal; failing to continue
		// it returns false without trying a crystal.
		if( m_MovableObj.HasUserPathToMoveOn() == true )
		{
			if( m_MovableObj.ContinuePathMovement() == true )
			{
				m_LogicState = ERobotLogicState.MOVING_TO_CRYSTAL;
				return true;
			}
			else
			{
				return false;
			}

		}

		GridObject crystal = GetClosestCrystal();

		if( crystal == null )
		{
			return false;
		}

		ObjectWithGridPosition.Point2 pos = crystal.currPos;


		if( m_MovableObj.MoveTo( pos.x, pos.z, true, true ) )
		{
			m_LogicState = ERobotLogicState.MOVING_TO_CRYSTAL;
			return true;
		}
		else
		{
			// Retries with static robots no longer counted as blocking, then re-adds the
			// attribute, so the removal is always paired with the re-add.
			m_MovableObj.RemoveBlockingFieldAttribute( FloorGridManager.EFieldAttributesFlags.static_robot );
			bool moving = m_MovableObj.MoveTo( pos.x, pos.z, true, true );
			m_MovableObj.AddBlockingFieldAtributte( FloorGridManager.EFieldAttributesFlags.static_robot );

			if( moving )
			{
				m_LogicState = ERobotLogicState.MOVING_TO_CRYSTAL;
				return true;
			}
		}	


		return false;
	}

	bool TryToShootAtAnyTarget( )
	{
		if( TargetEnemyInRange() == true )
		{
			m_LogicState = ERobotLogicState.SHOOTING_OR_MOVING_TO_ENEMY;
			return true;
		}

		return false;
	}

	public override void OnNextGridFieldReached()
	{
		// Reaching an end field switches straight to attacking the closest crystal and skips the
		// behavior rules below.
		if( FloorGridManager.m_Singleton.DoesFieldHaveAnyAttribute( m_GridObj.currPos.x, m_GridObj.currPos.z, FloorGridManager.EFieldAttributesFlags.end ) == true )
		{
			GridObject crystal = GetClosestCrystal();

			m_ShootObj.AttackCrystal( crystal.GetLivingObj() );
			return;
		}

		if( m_LogicState == ERobotLogicState.MOVING_TO_CRYSTAL )
		{
			// On a field marked as under crystal attack, the robot re-paths; if both path attempts
			// fail it goes idle.
			if(	FloorGridManager.m_Singleton.DoesFieldHaveAnyAttribute( m_GridObj.currPos.x, m_GridObj.currPos.z, FloorGridManager.EFieldAttributesFlags.crystal_attacked ) == true )
			{
				if( StartMovingToCrystal() == false && StartGoingAsCloseToCrystalAsPossible() == false )
				{
					m_LogicState = ERobotLogicState.IDLE;
					return;
				}
			}
		}


		if( m_Behavior == ERobotBehavior.NORMAL )
		{
			if( m_LogicState == ERobotLogicState.MOVING_TO_CRYSTAL )
			{
				if( TryToShootAtAnyTarget() == true )
				{
					m_MovableObj.StopMovementOnNextField();
				}
				return;
			}

			if( m_LogicState == ERobotLogicState.SHOOTING_OR_MOVING_TO_ENEMY )
			{
				if( TryToShootAtAnyTarget() == true )
				{
					m_MovableObj.StopMovementOnNextField();
				}
				return;
			}
		}

		if( m_Behavior == ERobotBehavior.CRYSTAL_ATTACKER )
		{
			if( m_LogicState == ERobotLogicState.SHOOTING_OR_MOVING_TO_ENEMY )
			{
				// A crystal attacker that was drawn into a fight heads back to the crystal as soon
				// as a path exists.
				if( StartMovingToCrystal() == true )
				{
					return;
				}
			}
		}

		if( m_Behavior == ERobotBehavior.AGRESSIVE )
		{
			if( m_LogicState == ERobotLogicState.MOVING_TO_CRYSTAL )
			{
				if( TryToShootAtAnyTarget() == true)
				{
					m_MovableObj.StopMovementOnNextField( );  
				}

				// Runs even when a target in range was just found, so an engaged enemy can still
				// set the fighting state.
				if( EngageClosestSeenEnemy() == true)
				{
					m_LogicState = ERobotLogicState.SHOOTING_OR_MOVING_TO_ENEMY;
				}
				return;
			}

			if( m_LogicState == ERobotLogicState.SHOOTING_OR_MOVING_TO_ENEMY )
			{
				if( TryToShootAtAnyTarget() == true )
				{
					m_MovableObj.StopMovementOnNextField();
				}
				return;
			}
		}
	}

	public override void OnMovementStopped()
	{
		// Keeps fighting if the target is still in range; otherwise the target is dropped and the
		// robot goes idle.
		if( m_LogicState == ERobotLogicState.SHOOTING_OR_MOVING_TO_ENEMY )
		{
			if( m_ShootObj.IsTargetInRange() == true )
			{
				return;
			}

			m_ShootObj.ShootAt( null );
		}

		m_LogicState = ERobotLogicState.IDLE;
	}

	public override void OnShootTargetOutOfRange( )
	{
		// First looks for another target already in range, then chases the current one if the
		// robot is standing still, and finally drops it and goes idle.
		if( m_Behavior == ERobotBehavior.NORMAL || m_Behavior == ERobotBehavior.AGRESSIVE )
		{
				if( TryToShootAtAnyTarget() == true )
				{
					return;
				}

				if( m_MovableObj.IsMoving() == false )
				{
					if( m_MovableObj.MoveToTarget( m_ShootObj.GetShootTargetGridObj(), m_ShootObj.m_Range ) == true )
					{
						return;
					}
				}

				m_ShootObj.ShootAt( null );
				m_LogicState = ERobotLogicState.IDLE;
				return;
		}

		// Crystal attackers never chase; they drop the target and go idle.
		if( m_Behavior == ERobotBehavior.CRYSTAL_ATTACKER  )
		{
			m_ShootObj.ShootAt( null );
			m_LogicState = ERobotLogicState.IDLE;

			return;
		}

	}

	public override void OnShootTargetDestroyed()
	{
		// Picks the next action right away instead of waiting for the next interval.
		m_LogicState = ERobotLogicState.IDLE;
		TryToGetOutOfIdleState( );
	}

	public override void OnDamageTaken( float damage,  GridObject agressor )
	{
		// Retaliation happens only while shooting at a crystal, when the aggressor is known and
		// can be shot and engaged; crystal attackers ignore damage.
		if( m_LogicState == ERobotLogicState.SHOOTING_TO_CRYSTAL )
		{
			if( agressor != null )
			{
				if( m_Behavior == ERobotBehavior.NORMAL || m_Behavior == ERobotBehavior.AGRESSIVE )
				{
					// if can engage changes state to SHOOTING_TO_ENEMY
					if( m_ShootObj.CanShootAt( agressor ) && EngageTarget( agressor ) )
					{
						m_LogicState = ERobotLogicState.SHOOTING_OR_MOVING_TO_ENEMY;
					}
				}
			}
		}
	}



	public override void OnDie()
	{
		// Clickability is turned off so a dying robot no longer responds to clicks.
		base.OnDie();
		m_LogicState = ERobotLogicState.IDLE;
		SetClickable( false );
	}


	public void StartCrystalDeathSequence()
	{
		// Setting m_Dead first makes TryToGetOutOfIdleState return early; shooting and movement
		// are stopped before the animation starts.
		m_Dead = true;

		m_ShootObj.Die();
		m_MovableObj.Die();
		m_AnimationController.StartDeathCrystalAnim();

	}

	public override void OnDeathAnimCrystalEnded()
	{
		// OnDeathAnimCrystalEnded is where the animation finishes; it spawns the aftereffect at
		// the hit bone, or at the root when there is no hit bone, and then destroys the whole
		// robot object.
		if( m_CrystalDeathAftereffect )
		{
			Instantiate( m_CrystalDeathAftereffect, GetHitTransform().position, transform.rotation );
		}

		Destroy(gameObject);
	}

	public float GetCrystalDeathAnimLen()
	{
		return m_AnimationController.GetCrystalDeathAnimLen();
	}

	public Transform GetHitTransform()
	{
		// Falls back to the robot's own transform when no bone manager or hit bone is set.
		if( m_BoneManager && m_BoneManager.m_HitBone )
		{
			return m_BoneManager.m_HitBone;
		}

		return transform;
	}

	public override bool IsClickable()
	{
		// Both the base rule and the shared static flag must allow clicks.
		return base.IsClickable() && m_RobotsClickable;
	}


}

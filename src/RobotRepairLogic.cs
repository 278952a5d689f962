/*
 * Turns a robot into a healer that picks targets with the healer search methods and drops a target
 * once it would reach full health.
 */
using UnityEngine;

public class RobotRepairLogic : RobotLogicTD 
{
	
	
	/// <summary>
	/// Left empty so being hit never makes this robot switch to an attacker.
	/// </summary>
	public override void OnDamageTaken( float damage, GridObject agressor )
	{
		// will not attack robot enemies
	}

	protected override bool TargetEnemyInRange()
	{
		return TargetEnemyInRangeHealer();
	}

	protected override bool EngageClosestSeenEnemy()
	{
		return EngageClosestSeenEnemyHealer();
	}

	public override void OnShoot()
	{
		base.OnShoot();

		// With Life 90, max life 100 and a damage value of -10, 90 - (-10) = 100 meets the limit,
		// so the robot drops the target and looks for a new one.
		float decreasedHp =	m_ShootObj.GetShootTargetLiving().Life - m_ShootObj.GetDamage().GetCurrVal();

		if( decreasedHp >= m_ShootObj.GetShootTargetLiving().GetMaxLife() )
		{
			m_ShootObj.ShootAt( null );
			OnShootTargetDestroyed();
		}
	}

}

/*
 * Healer bear logic that flees from an aggressor while inside a unit or in WorkerCoward behavior;
 * after each shot it marks the target electrocution-healed if needed, clears its target and passes
 * 1.0 to SetNextUpdateTimeTo.
 */
using UnityEngine;

public class BearHealerLogic : UserControlledLogic 
{
	public override void OnDamageTaken(float damage, GridObject agressor)
	{
		if(null == agressor)
		{
			return;
		}
		
		if(m_Behavior == EBehavior.NONE )
			return;

		// The AI state becomes MovingToField before RunFrom moves it away from the aggressor's
		// grid position.
		if(m_BearAIState == EBearAIState.InsideUnit 
		   || m_Behavior == EBehavior.WorkerCoward)
		{ // coward!
			m_BearAIState = EBearAIState.MovingToField;
			m_MovableObj.RunFrom(agressor.currPos.x, agressor.currPos.z);
		}
	}

	override protected bool TargetEnemyInRange()
	{
		return TargetEnemyInRangeHealer();
	}


	override protected bool EngageClosestSeenEnemy()
	{
		return EngageClosestSeenEnemyHealer();
	}

	public override void OnShoot()
	{
		base.OnShoot();
		m_ShootObj.GetShootTargetGridObj().MarkElectrecutionHealedIfNeeded();
		m_ShootObj.ShootAt(null);
		OnShootTargetDestroyed();

		SetNextUpdateTimeTo(1.0f);
	}

}

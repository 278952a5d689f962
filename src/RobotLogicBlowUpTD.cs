/*
 * Makes a robot explode when its death animation ends. It spawns a blast effect scaled to the
 * explosion radius and deals flat damage to nearby living objects, then the normal death handling
 * runs.
 */
using UnityEngine;
using System.Collections;

public class RobotLogicBlowUpTD : RobotLogicTD 
{
	public Transform	m_BlowUpEffectPrefab;
	public float		m_ExplosionRadius = 1.0f;
	public float		m_ExplosionDamage = 25.0f;

	
	public override void OnDeathAnimEnded( )
	{
		Transform exp = ( Transform )Instantiate( m_BlowUpEffectPrefab, transform.position, Quaternion.identity );
		// Only scaled when the prefab carries a ScalableExplosion; otherwise it plays at its own
		// size.
		ScalableExplosion expscale = ( ScalableExplosion )exp.GetComponent( typeof( ScalableExplosion ) );
		if( expscale)
		{
			expscale.Initialize( m_ExplosionRadius );
		}

		// The search radius adds the shooting range tolerance and only returns living objects on
		// the side this robot shoots at.
		ArrayList objectsInRange = FloorGridManager.m_Singleton.GetGridObjectsInRange( transform.position, m_ExplosionRadius + ShootingObject.GetRangeTolerance(), m_ShootObj.m_ShootAtConflictSide, GridObjectFinder.GridObjectSearchResult.FlagLivingObjects );

		for( int i=0; i<objectsInRange.Count; i++ )
		{
			GridObject gridObj = ( GridObject )objectsInRange[i];
			LivingObject livingObj = ( LivingObject )gridObj.GetComponent( typeof( LivingObject ) );

			// no base calculations

			livingObj.Damage( m_ExplosionDamage, null, LivingObject.EDamageType.explosion, Vector3.zero, Vector3.zero );
		}

		// Base handling runs after the blast and damage have been applied.
		base.OnDeathAnimEnded();
	}
}

/*
 * Holds bone transforms of a unit model and hands out fallbacks: one point at this object's
 * position, and this transform when no death bone is set.
 */
using UnityEngine;

public class BoneManager : MonoBehaviour {
	//public variables
	public Transform m_HitBone;
	public Transform m_Barrel;
	public Transform m_ShadowParent;
	public Transform m_DeathEffectBone;

	public Vector3[] GetPointsForCrystalThunder()
	{
		Vector3[] points = new Vector3[1];
		points[0] = transform.position;
		return points;
	}

	public Transform GetDeathEffectBone()
	{
		if(m_DeathEffectBone)
			return m_DeathEffectBone;

		return transform;
	}
}

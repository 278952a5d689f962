using UnityEngine;

public class BlobShadowObject : MonoBehaviour
{
	public Transform m_ShadowPrefab;

	Transform m_Shadow;

	public void Start()
	{
		if (m_Shadow || !m_ShadowPrefab)
		{
			return;
		}

		BoneManager bones = (BoneManager)GetComponentInChildren(typeof(BoneManager));
		Transform parent = (bones && bones.m_ShadowParent) ? bones.m_ShadowParent : transform;
		m_Shadow = (Transform)Instantiate(m_ShadowPrefab, parent.position, Quaternion.identity);
		m_Shadow.parent = parent;
	}
}

using UnityEngine;

public class TDPath : MonoBehaviour
{
	public Transform[] m_Nodes;		// empty: the child transforms are the nodes

	public Transform[] GetNodes()
	{
		if (m_Nodes != null && m_Nodes.Length > 0)
		{
			return m_Nodes;
		}
		Component[] all = GetComponentsInChildren(typeof(Transform));
		System.Collections.ArrayList nodes = new System.Collections.ArrayList();
		for (int i = 0; i < all.Length; ++i)
		{
			if (all[i] != transform) nodes.Add(all[i]);
		}
		m_Nodes = (Transform[])nodes.ToArray(typeof(Transform));
		return m_Nodes;
	}
}

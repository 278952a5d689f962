using UnityEngine;

public class ThunderGeneratorSimple : MonoBehaviour
{
	public Transform StartPoint;
	public Transform EndPoint;

	void Update()
	{
		if (StartPoint && EndPoint)
		{
			Vector3 s = StartPoint.position;
			Vector3 e = EndPoint.position;
			transform.position = new Vector3((s.x + e.x) * 0.5f, (s.y + e.y) * 0.5f, (s.z + e.z) * 0.5f);
		}
	}
}

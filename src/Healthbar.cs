using UnityEngine;

public class Healthbar : MonoBehaviour
{
	public void SetLifeFraction(float fraction)
	{
		if (renderer)
		{
			renderer.enabled = fraction < 1.0f;
		}
	}
}

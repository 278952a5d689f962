using UnityEngine;

public class TDClickManager : MonoBehaviour
{
	public class CTouch
	{
		public IClickableObject last_pointer_obj;	// the object under the pointer now
		public IClickableObject listner;			// who gets the touch, when set
		public IClickableObject down_obj;			// the object the touch began on
		public Vector3 hit_point;					// the world point under the pointer
	}

	public static TDClickManager m_Singleton = null;

	CTouch m_Touch = null;

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		m_Singleton = null;
	}

	void Update()
	{
		if (Camera.main == null)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{
			m_Touch = new CTouch();
			UpdatePointerObject();
			m_Touch.down_obj = m_Touch.last_pointer_obj;

			IClickableObject target = GetTouchTarget();
			if (target != null)
			{
				target.HandleMouseDown(m_Touch);
			}
		}
		else if (Input.GetMouseButton(0) && m_Touch != null)
		{
			UpdatePointerObject();

			// a drag is handed on only while something clickable is under the pointer
			IClickableObject target = GetTouchTarget();
			if (target != null && m_Touch.last_pointer_obj != null)
			{
				target.HandleMouseDrag(m_Touch);
			}
		}

		if (Input.GetMouseButtonUp(0) && m_Touch != null)
		{
			UpdatePointerObject();

			IClickableObject target = GetTouchTarget();
			if (target != null && (!target.ReactsOnlyToClicks() || m_Touch.last_pointer_obj == target))
			{
				target.HandleMouseUp(m_Touch);
			}

			m_Touch = null;
		}
	}

	IClickableObject GetTouchTarget()
	{
		if (m_Touch.listner != null)
		{
			return m_Touch.listner;
		}

		if (m_Touch.down_obj != null && m_Touch.down_obj.IsClickable())
		{
			return m_Touch.down_obj;
		}

		return null;
	}

	void UpdatePointerObject()
	{
		m_Touch.last_pointer_obj = null;

		// the nearest clickable object under the pointer
		float nearest = Mathf.Infinity;
		foreach (RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition)))
		{
			IClickableObject obj = (IClickableObject)hit.collider.GetComponent(typeof(IClickableObject));
			if (obj != null && obj.IsClickable() && hit.distance < nearest)
			{
				nearest = hit.distance;
				m_Touch.last_pointer_obj = obj;
				m_Touch.hit_point = hit.point;
			}
		}
	}

	public void SetListner(IClickableObject listner)
	{
		if (m_Touch != null)
		{
			m_Touch.listner = listner;
		}
	}

	public void RemoveListner(IClickableObject listner)
	{
		if (m_Touch != null && m_Touch.listner == listner)
		{
			m_Touch.listner = null;
		}
	}
}

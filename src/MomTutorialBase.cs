using UnityEngine;

public class MomTutorialBase : MonoBehaviour, TutorialTextDisplayControlListner
{
	public TutorialTextDisplayControl m_TextControl;
	public HerePointer m_HerePointerPrefab;

	HerePointer m_CreatedHerePointer;

	// one tutorial a visit: the first that is due runs to its end, the others wait for a later visit
	static MomTutorialBase m_RunningTutorial = null;

	bool m_TimeDependantActionRunning = false;
	float m_TimeTillAction;

	bool m_StartPanelsAfterTexts;

	public virtual bool ShouldBeStarted()
	{
		return false;
	}

	public virtual void StartTutorial()
	{
	}

	protected virtual void TakeNextAction()
	{
	}

	protected virtual void Start()
	{
		if (m_RunningTutorial == null && ShouldBeStarted())
		{
			m_RunningTutorial = this;
			StartTutorial();
		}
		else
		{
			Destroy(this);
		}
	}

	protected virtual void OnDestroy()
	{
		if (m_RunningTutorial == this)
		{
			m_RunningTutorial = null;
		}
	}

	protected virtual void Update()
	{
		if (!m_TimeDependantActionRunning)
		{
			return;
		}

		m_TimeTillAction -= Time.deltaTime;
		if (m_TimeTillAction <= 0.0f)
		{
			m_TimeDependantActionRunning = false;
			TakeNextAction();
		}
	}

	protected void StartTimeDependantAction(float time)
	{
		m_TimeTillAction = time;
		m_TimeDependantActionRunning = true;
	}

	protected void StartTextsAction(string[] texts, bool start_panels_after_texts = true)
	{
		m_StartPanelsAfterTexts = start_panels_after_texts;
		m_TextControl.Reveal();
		m_TextControl.DisplayTexts(texts, this);
	}

	public void OnAllTextsFinished()
	{
		if (m_StartPanelsAfterTexts)
		{
			HUDLogicBase.m_SingletonBase.SetActivePanelsToStartPanels();
		}

		TakeNextAction();
	}

	protected void StartPointingAtObject(Transform target, bool is_ui_object, float height_change = 0.0f)
	{
		DestroyPointer();

		m_CreatedHerePointer = (HerePointer)Instantiate(m_HerePointerPrefab);
		m_CreatedHerePointer.m_AdditionalHeightChange = height_change;
		m_CreatedHerePointer.PointAt(target, is_ui_object);
	}

	protected void DestroyPointer()
	{
		if (m_CreatedHerePointer != null)
		{
			Destroy(m_CreatedHerePointer.gameObject);
			m_CreatedHerePointer = null;
		}
	}

	protected void StartMovingCameraToScriptedPostion(Vector3 pos)
	{
		CameraMoverOnTouch.m_Singleton.MoveToScriptedPoint(pos);
	}

	protected void DisableAllSceneClickableObjects()
	{
		SetAllSceneObjectsClickable(false);
	}

	protected void EnableAllSceneClickableObjects()
	{
		SetAllSceneObjectsClickable(true);
	}

	void SetAllSceneObjectsClickable(bool clickable)
	{
		foreach (IClickableObject obj in FindObjectsOfType(typeof(IClickableObject)))
		{
			obj.SetClickable(clickable);
		}
	}
}

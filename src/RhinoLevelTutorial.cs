/*
 * Shows a one-time text about the rhino after a 1 s delay, first hiding the buy and unit panels
 * and clearing the spawn place selection. When the text control reports the text finished, it
 * opens the start panel and saves a flag so later loads skip it.
 */
using UnityEngine;

public class RhinoLevelTutorial : MonoBehaviour, TutorialTextDisplayControlListner
{
	public TutorialTextDisplayControl		m_TutorialTextControl;	
	
	/// <summary>
	/// Public, so the inspector can change the first delay.
	/// </summary>
	public float							m_TimeTillAction = 1.0f;
	
	/// <summary>
	/// Starting at -1, the first expiry of the timer moves to step 0, which has no block. The timer
	/// is still negative, so the next frame moves to step 1.
	/// </summary>
	int										m_ActionNumber = -1;
	bool									m_ActionTimeDependant = true;
	
	
	void Start() 
	{
		// Already shown: only the start panel is opened, and the component removes itself.
		if(GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.Rhino_tutorial_displayed) > 0)
		{
			HUDLogic.m_Singleton.ShowPanel((int)HUDLogic.PanelFlags.StartPanel);
			Destroy(this);
			return;
		}

		if(m_TutorialTextControl == null)
		{
			Debug.LogError("Something is missing");
			Destroy(this);
			return;
		}
	}
	
	void Update()
	{
		if(m_ActionTimeDependant)
		{
			m_TimeTillAction -= Time.deltaTime;
			if(m_TimeTillAction < 0.0f)
			{
				TakeNextAction();
			}
		}
	}
	
	void TakeNextAction()
	{
		m_ActionNumber++;
		if(m_ActionNumber == 1)
		{
			HUDLogic.m_Singleton.HidePanelIfDisplayed((int)HUDLogic.PanelFlags.BuyPanel | (int)HUDLogic.PanelFlags.UnitPanel);
			HUDLogic.m_Singleton.GetButtonsManager().UnselectSpawnPlace();
			// Turning timed mode off stops Update from advancing, so step 2 comes only from
			// OnAllTextsFinished.
			m_ActionTimeDependant = false;
			string[] tutorial_1_texts = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("Rhino_Tutorial_text_1")};
			m_TutorialTextControl.Reveal();		
			m_TutorialTextControl.DisplayTexts(tutorial_1_texts, this);		
		}
		if(m_ActionNumber == 2)
		{
			HUDLogic.m_Singleton.ShowPanel((int)HUDLogic.PanelFlags.StartPanel);
			// The saved flag is checked in Start on the next load.
			GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.Rhino_tutorial_displayed, 1);
		}
	}
	
	public void OnAllTextsFinished()
	{
		TakeNextAction();
	}
}

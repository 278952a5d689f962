/*
 * Shows a one-time text when a shooting robot first appears on a level with no stars. Step 1 polls
 * the enemy list every 1 s. When a shooting robot is found, step 2 waits 2.5 s, and step 3 shows
 * the text, pauses through TimeManagerTD and clears the spawn place selection. The text callback
 * then moves to step 4, which resumes the game.
 */
using UnityEngine;
using System.Collections;

public class ShootingRobotTutorial : MonoBehaviour, TutorialTextDisplayControlListner
{
	public TutorialTextDisplayControl		m_TutorialTextControl;	
	
	float									m_TimeTillAction = 1.0f;
	
	int										m_ActionNumber = 1;
	bool									m_ActionTimeDependant = true;
	
	
	void Start() 
	{
		// Any stars on the current level skip the tutorial.
		if(CampaignManager.GetPointer().GetNumStarsForCurrentLvl() > 0)
		{
			Destroy(this);
			return;
		}

		if(m_TutorialTextControl == null)
		{
			Debug.LogError("Something is missing");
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
				// Only step 1 polls. Other timed steps advance directly.
				if(m_ActionNumber == 1)
				{
					m_ActionTimeDependant = false;
					ArrayList robotsList = FloorGridManager.m_Singleton.GetEnemies();
					for(int i = 0; i < robotsList.Count; i++)
					{
						GridObject robotGridObject = (GridObject)robotsList[i];
						RobotLogicTD robotLogic = (RobotLogicTD)robotGridObject.GetComponent(typeof(RobotLogicTD));
						// Enemies without a RobotLogicTD component are skipped.
						if(robotLogic && robotLogic.m_RobotType == RobotLogicTD.ERobotType.Shooting)
						{
							TakeNextAction();
							return;
						}
					}
					// With no shooting robot found, the poll runs again 1 s later.
					m_ActionTimeDependant = true;
					m_TimeTillAction = 1.0f;
				}
				else
				{
					TakeNextAction();
				}
			}
		}
	}
	
	void TakeNextAction()
	{
		m_ActionNumber++;
		// Timed mode stays on, giving a 2.5 s delay before the text.
		if(m_ActionNumber == 2)
		{
			m_ActionTimeDependant = true;
			m_TimeTillAction = 2.5f;
		}
		if(m_ActionNumber == 3)
		{
			m_ActionTimeDependant = false;
			string[] tutorial_1_texts = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("Shooting_Tutorial_text_1")};
			m_TutorialTextControl.Reveal();		
			m_TutorialTextControl.DisplayTexts(tutorial_1_texts, this);
			TimeManagerTD.GetPointer().PauseGame();
			HUDLogic.m_Singleton.GetButtonsManager().UnselectSpawnPlace();
		}
		if(m_ActionNumber == 4)
		{
			TimeManagerTD.GetPointer().ResumeGame();
		}
	}
	
	public void OnAllTextsFinished()
	{
		TakeNextAction();
	}
}

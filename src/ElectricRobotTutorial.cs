/*
 * Shows the electric robot tutorial once per save. Once per second it scans the enemies until an
 * Electric robot appears, then waits 2.5 seconds, pauses the game, clears the spawn place
 * selection and displays one localized text. Steps 1 and 2 advance through the timer in Update.
 * Step 4 comes from the text control's OnAllTextsFinished callback; it resumes the game and
 * records in the save that the tutorial was shown.
 */
using UnityEngine;
using System.Collections;

public class ElectricRobotTutorial : MonoBehaviour, TutorialTextDisplayControlListner 
{

	public TutorialTextDisplayControl m_TutorialTextControl = null;

	float m_TimeTillAction = 1.0f;
	int		m_ActionNumber = 1;
	bool	m_ActionTimeDependant = true;
	
	
	void Start() 
	{
		// A saved value above zero means the tutorial already finished, so this component removes
		// itself.
		if( GameSaveManager.GetPointer().GetIntToSave( GameSaveManager.ESavedIntsTypes.Electric_tutorial_displayed ) > 0 )
		{
			Destroy(this);
			return;
		}
		if( m_TutorialTextControl == null )
		{
			Debug.LogError( "Something is missing" );
			return;
		}
		
		
	}
	
	void Update () 
	{
		if( m_ActionTimeDependant )
		{
			m_TimeTillAction -= Time.deltaTime;
			if( m_TimeTillAction < 0.0f )
			{
				if( m_ActionNumber == 1 )
				{
					// Cleared during the scan; if no Electric robot is found, the next scan is set
					// one second later.
					m_ActionTimeDependant = false;
					ArrayList enemies = FloorGridManager.m_Singleton.GetEnemies();
					for( int i=0; i<enemies.Count; i++ )
					{
						RobotLogicTD robotLogic = ( RobotLogicTD ) ( ( GridObject )enemies[i]).GetComponent( typeof( RobotLogicTD ) );
						if( robotLogic  && robotLogic.m_RobotType == RobotLogicTD.ERobotType.Electric )
						{
							TakeNextAction();
							return;
						}
						
						
					}
					
					m_ActionTimeDependant = true;
					m_TimeTillAction = 1.0f;
					
					return;
				}
				else
				{
					// Only step 2 reaches this branch, once its 2.5 second wait ends.
					TakeNextAction();
					return;
				}
			}
		}
	}
	
	void TakeNextAction()
	{
		m_ActionNumber ++;
		if( m_ActionNumber == 2 )
		{
			m_ActionTimeDependant = true;
			m_TimeTillAction = 2.5f;
		}
		
		if( m_ActionNumber == 3 )
		{
			// With the timer off, the game stays paused until the player closes the text.
			m_ActionTimeDependant = false;
			string[] strings = new string[1];
			strings[0] = LocalizationSystem.m_Singleton.GetLocalizedString("Electric_Tutorial_text_1");
			m_TutorialTextControl.Reveal();
			m_TutorialTextControl.DisplayTexts(strings, this);
			TimeManagerTD.GetPointer().PauseGame();
			
			HUDLogic.m_Singleton.GetButtonsManager().UnselectSpawnPlace();
		}
		
		if( m_ActionNumber == 4 )
		{
			TimeManagerTD.GetPointer().ResumeGame();
			// Recorded only after the text was closed and the game resumed.
			GameSaveManager.GetPointer().SetIntToSave( GameSaveManager.ESavedIntsTypes.Electric_tutorial_displayed, 1 );
		}
	}
	
	
	public void OnAllTextsFinished()
	{
		TakeNextAction();
	}
	
}

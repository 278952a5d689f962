/*
 * Runs a one-time tutorial on levels that have no stars yet. Once per second it scans the enemies
 * until an Armored robot appears, then waits three seconds, pauses the game and shows one
 * localized text. m_ActionNumber holds the current step and TakeNextAction advances it. Update
 * only counts down while m_ActionTimeDependant is true. The text control's OnAllTextsFinished
 * callback moves to the last step, which resumes the game.
 */
using UnityEngine;
using System.Collections;

public class ArmoredRobotTutorial : MonoBehaviour, TutorialTextDisplayControlListner {

	public TutorialTextDisplayControl m_TutorialTextControl = null;

	float	m_TimeTillAction = 1.0f;
	int		m_ActionNumber = 1;
	bool	m_ActionTimeDependant = true;

	void Start () 
	{
		// A level already rated with at least one star skips the tutorial by removing this
		// component.
		if( CampaignManager.GetPointer().GetNumStarsForCurrentLvl() > 0 )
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
					// Cleared before the scan so that a found robot leaves the timing to
					// TakeNextAction; when none is found, the scan is rescheduled one second later
					// below.
					m_ActionTimeDependant = false;
					ArrayList enemies = FloorGridManager.m_Singleton.GetEnemies();
					for( int i=0; i<enemies.Count; i++ )
					{
						RobotLogicTD robotLogic = ( RobotLogicTD ) ( ( GridObject )enemies[i]).GetComponent( typeof( RobotLogicTD ) );
						if( robotLogic  && robotLogic.m_RobotType == RobotLogicTD.ERobotType.Armored )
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
					// Reached only at step 2, after its 3 second wait, to move into the text step.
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
			m_TimeTillAction = 3.0f;
		}

		if( m_ActionNumber == 3 )
		{
			// The timer stays off from here on, so only OnAllTextsFinished can move to step 4.
			m_ActionTimeDependant = false;
            string[] strings = new string[1];
            strings[0] = LocalizationSystem.m_Singleton.GetLocalizedString("Armored_Tutorial_text_1");
            m_TutorialTextControl.Reveal();
            m_TutorialTextControl.DisplayTexts(strings, this);
            TimeManagerTD.GetPointer().PauseGame();

            HUDLogic.m_Singleton.GetButtonsManager().UnselectSpawnPlace();
		}

		if( m_ActionNumber == 4 )
		{
			TimeManagerTD.GetPointer().ResumeGame();
		}
	}


	public void OnAllTextsFinished()
	{
		TakeNextAction();
	}
}

/*
 * Runs a one-time scripted tutorial as a numbered sequence of steps. m_ActionNumber counts up from
 * -5, and TakeNextAction does the setup for each new number. A step advances in one of three ways:
 * a countdown in Update while m_ActionTimeDependant is true, a polled player action in Update
 * while it is false, or OnAllTextsFinished once the text control has shown its texts. Start skips
 * the whole sequence when the saved flag is set. Step 8 restores the money, restarts the spawners
 * and sets that flag.
 */
using UnityEngine;

public class PathBlockingLvl5Tutorial : MonoBehaviour, TutorialTextDisplayControlListner
{
	public TutorialTextDisplayControl		m_TutorialTextControl;	
	public HerePointer						m_HerePointer;
	public AllySpawnPlace					m_PlaceForLion;
	public SpawnPlace[]						m_SpawnPlacesToTurnOff;
	public HUDBuyBearButtonLogic			m_BuyLionButton;
	public SpawnPlaceTD						m_RobotSpawnPlace;
	public RobotLogicTD						m_RobotToCreatePrefab;
	public Transform						m_PinguinsPlaceMarker;
	public UserControlledLogic				m_PinguinsPrefab;
	
	UserControlledLogic 					m_CreatedPinguins;
	HerePointer								m_CreatedHerePointer;
	UserControlledLogic 					m_CreatedLion;
	int 									m_MoneyToRestore;
	
	/// <summary>
	/// The first wait is 2 s. It is spent at step -4 and ends in the first texts at step -3.
	/// </summary>
	float									m_TimeTillAction = 2.0f;
	
	/// <summary>
	/// Step -5 is handled inline in Update on the first frame, not in TakeNextAction. It then
	/// becomes -4, which waits for the timer.
	/// </summary>
	int										m_ActionNumber = -5;
	bool									m_ActionTimeDependant = true;
	
	
	void Start() 
	{
		// A saved value above zero means step 8 ran in an earlier session, so only the start panel
		// is shown and the lion place is removed.
		if(GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.Lvl5_tutorial_displayed) > 0)
		{
			HUDLogic.m_Singleton.ShowPanel((int)HUDLogic.PanelFlags.StartPanel);
			
			Destroy(m_PlaceForLion.gameObject);
			enabled = false;	// Destroy waits for the frame's end: no Update (step -5) before it
			Destroy(this);
			return;
		}

		// If any scene reference is unassigned, the component removes itself and no tutorial step
		// runs.
		if(m_TutorialTextControl == null || m_HerePointer == null ||
			m_PlaceForLion == null || m_BuyLionButton == null || 
			m_RobotSpawnPlace == null || m_RobotToCreatePrefab == null)
		{
			enabled = false;
			Destroy(this);
			return;
		}

		if(m_PinguinsPlaceMarker == null || m_PinguinsPrefab == null)
		{
			enabled = false;
			Destroy(this);
			return;
		}
		
		// Spawner animations stay stopped until step 8 restarts them.
		TDSpawnManager.m_Singleton.StopSpawnersAnims();
		// The start money is kept here because step -5 overwrites the energy with the lion price.
		// Step 8 writes it back.
		m_MoneyToRestore = TDLevelManager.m_Singleton.m_StartMoney;
	}
	
	/// <summary>
	/// Sets the energy to an absolute amount by applying the difference. For example, current 120
	/// and amount 50 give a change of -70, which leaves 50.
	/// </summary>
	void SetNewMoneyAmount(int amount)
	{
		int currentMoney = HUDLogic.m_Singleton.GetEnergyCounter().GetEnergyAmount();
		int moneyChange = amount - currentMoney;
		HUDLogic.m_Singleton.GetEnergyCounter().ModifyAmount(moneyChange);
	}
	
	void Update()
	{
		// First-frame setup: hides the spawn places, places the pinguins and sets up the energy.
		if(m_ActionNumber == -5)
		{
			for(int i = 0; i < m_SpawnPlacesToTurnOff.Length; i++)
			{
				m_SpawnPlacesToTurnOff[i].Vanish();
			}
			m_PlaceForLion.Vanish();
			int lionPrice = GameNumbersManager.GetPointer().GetUnitPrice(UserControlledLogic.EBearTypes.Lion);
			// The energy is set to exactly one lion's price, so the player can afford one lion.
			SetNewMoneyAmount(lionPrice);
			m_CreatedPinguins = (UserControlledLogic)GameObject.Instantiate(m_PinguinsPrefab, m_PinguinsPlaceMarker.transform.position, m_PinguinsPrefab.transform.rotation);
			// The pinguins cannot be clicked. Step 8 removes them from the grid and destroys them.
			m_CreatedPinguins.SetClickable(false);
			m_ActionNumber = -4;
		}
		if(m_ActionTimeDependant)
		{
			// Each step reached from this timer either sets a new time or turns timed mode off, so
			// the timer does not keep firing.
			m_TimeTillAction -= Time.deltaTime;
			if(m_TimeTillAction < 0.0f)
			{
				TakeNextAction();
			}
		}
		else
		{
			
			// Step 1 waits for the player to select the lion place. Clicks on it are turned off
			// before moving on.
			if(m_ActionNumber == 1 && m_PlaceForLion.IsSelected())
			{
				m_PlaceForLion.SetIsClickable(false);
				TakeNextAction();
			}
			// Step 3 waits for more than one allied unit, then takes the unit at index 1 as the
			// newly bought lion.
			if(m_ActionNumber == 3 && FloorGridManager.m_Singleton.GetAlliedUnitsCount() > 1)
			{
				GridObject lionGridObj = (GridObject)FloorGridManager.m_Singleton.GetAlliedUnits()[1];
				m_CreatedLion = (UserControlledLogic)lionGridObj.GetComponent(typeof(UserControlledLogic));
				m_CreatedLion.SetClickable(false);
				TakeNextAction();
			}
		}
	}
	
	/// <summary>
	/// Increments the step, then runs the block matching the new number. No block here changes
	/// m_ActionNumber again, so each call runs at most one block. Steps -3, 0, 4 and 7 show texts
	/// and wait for OnAllTextsFinished.
	/// </summary>
	void TakeNextAction()
	{
		m_ActionNumber++;
		if(m_ActionNumber == -3)
		{
			m_ActionTimeDependant = false;
			string[] tutorial_1_texts = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("PathBlocking_Tutorial_text_1"),
														LocalizationSystem.m_Singleton.GetLocalizedString("PathBlocking_Tutorial_text_2")};
			m_TutorialTextControl.Reveal();		
			m_TutorialTextControl.DisplayTexts(tutorial_1_texts, this);		
		}
		if(m_ActionNumber == -2)
		{
			// The first robot is spawned, and timed mode gives it 4 s at this step plus 2 s at
			// step -1 before the next text.
			GameObject.Instantiate(m_RobotToCreatePrefab, m_RobotSpawnPlace.transform.position, m_RobotSpawnPlace.transform.rotation);
			m_ActionTimeDependant = true;
			m_TimeTillAction = 4.0f;
		}
		if(m_ActionNumber == -1)
		{
			m_ActionTimeDependant = true;
			m_TimeTillAction = 2.0f;
		}
		if(m_ActionNumber == 0)
		{
			m_ActionTimeDependant = false;
			string[] tutorial_1_texts = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("PathBlocking_Tutorial_text_4")};
			m_TutorialTextControl.Reveal();		
			m_TutorialTextControl.DisplayTexts(tutorial_1_texts, this);		
			// The lion place, hidden at step -5, gets OnSpawnedBearDestroyed here. Step 8 does the
			// same for the other spawn places.
			m_PlaceForLion.OnSpawnedBearDestroyed();
		}
		if(m_ActionNumber == 1)
		{
			// This step is entered from the text callback. The pointer marks the lion place, and
			// Update waits for it to be selected.
			m_CreatedHerePointer = (HerePointer)GameObject.Instantiate(m_HerePointer);
			m_CreatedHerePointer.PointAt(m_PlaceForLion.transform, false);
			m_PlaceForLion.SetIsClickable(true);
		}
		if(m_ActionNumber == 2)
		{
			// The pointer is removed, and a 0.5 s wait leads into step 3.
			Destroy(m_CreatedHerePointer.gameObject);
			m_ActionTimeDependant = true;
			m_TimeTillAction = 0.5f;
		}
		if(m_ActionNumber == 3)
		{
			m_ActionTimeDependant = false;
			m_CreatedHerePointer = (HerePointer)GameObject.Instantiate(m_HerePointer);
			// A height change of zero is set before PointAt on the HUD button.
			m_CreatedHerePointer.m_AdditionalHeightChange = 0.0f;
			m_CreatedHerePointer.PointAt(m_BuyLionButton.transform, true);
		}
		if(m_ActionNumber == 4)
		{
			Destroy(m_CreatedHerePointer.gameObject);
			m_ActionTimeDependant = false;
			string[] tutorial_1_texts = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("PathBlocking_Tutorial_text_5")};
			m_TutorialTextControl.Reveal();		
			m_TutorialTextControl.DisplayTexts(tutorial_1_texts, this);		
		}
		if(m_ActionNumber == 5)
		{
			// The second robot is spawned, with 5 s here and 2 s at step 6 before the last text.
			GameObject.Instantiate(m_RobotToCreatePrefab, m_RobotSpawnPlace.transform.position, m_RobotSpawnPlace.transform.rotation);
			m_ActionTimeDependant = true;
			m_TimeTillAction = 5.0f;
		}
		if(m_ActionNumber == 6)
		{
			m_ActionTimeDependant = true;
			m_TimeTillAction = 2.0f;
		}
		if(m_ActionNumber == 7)
		{
			m_ActionTimeDependant = false;
			string[] tutorial_1_texts = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("PathBlocking_Tutorial_text_6")};
			m_TutorialTextControl.Reveal();		
			m_TutorialTextControl.DisplayTexts(tutorial_1_texts, this);		
			// The spawn place link is cleared before the lion object is destroyed.
			m_CreatedLion.SetSpawnPlace(null);
			Destroy(m_CreatedLion.gameObject);
		}
		if(m_ActionNumber == 8)
		{
			// Step 8 follows the last text and undoes the setup from step -5.
			m_CreatedPinguins.GetGridObj().RemoveFromGrid();
			Destroy(m_CreatedPinguins.gameObject);
			for(int i = 0; i < m_SpawnPlacesToTurnOff.Length; i++)
			{
				m_SpawnPlacesToTurnOff[i].OnSpawnedBearDestroyed();
			}
			HUDLogic.m_Singleton.ShowPanel((int)HUDLogic.PanelFlags.StartPanel);
			TDSpawnManager.m_Singleton.StartSpawnersWaveAnimInfinite();
			SetNewMoneyAmount(m_MoneyToRestore);
			// Setting this flag makes Start skip the tutorial on later loads.
			GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.Lvl5_tutorial_displayed, 1);
		}
		
	}
	
	/// <summary>
	/// Called by TutorialTextDisplayControl after the texts passed to DisplayTexts with this
	/// listener are finished.
	/// </summary>
	public void OnAllTextsFinished()
	{
		TakeNextAction();
	}
}

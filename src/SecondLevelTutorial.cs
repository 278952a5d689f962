/*
 * Runs the walking tutorial as a numbered sequence of steps. TakeNextAction raises m_ActionNumber
 * from -1 and sets up each step. Update either counts down a timer or polls for the player's
 * action: selecting places, buying the lion and the monkey, moving the lion, having enough energy
 * and buying the monkey's upgrade. Texts pause the game through TDLevelManager, and
 * OnAllTextsFinished moves on afterwards. Step 21 resumes play and saves the flag that makes Start
 * skip the tutorial.
 */
using UnityEngine;

public class SecondLevelTutorial : MonoBehaviour, TutorialTextDisplayControlListner
{
	public TutorialTextDisplayControl		m_TutorialTextControl;	
	public HerePointer						m_HerePointer;
	public AllySpawnPlace					m_PlaceForLion;
	public AllySpawnPlace					m_PlaceForMonkey;
	public HUDBuyBearButtonLogic			m_BuyLionButton;
	public HUDBuyBearButtonLogic			m_BuyMonkeyButton;
	public UIButton							m_UpgradeMonkeyButton;
	public Transform						m_DummyMoveHereSurface;
	public Transform						m_BestLevelViewPoint;
	public HUDBottomPanelLogic 				m_BottomPanelLogic;
	
	HerePointer								m_CreatedHerePointer;
	/// <summary>
	/// Cached at step 13 from upgrade level 0 and compared with the energy at steps 15 and 19.
	/// </summary>
	int 									m_MonkeyUpgradePrice;
	UserControlledLogic 					m_Monkey;
	UserControlledLogic 					m_Lion;
	
	/// <summary>
	/// The first 1 s wait leads from step -1 to the opening text at step 0.
	/// </summary>
	float									m_TimeTillAction = 1.0f;
	
	int										m_ActionNumber = -1;
	bool									m_ActionTimeDependant = true;
	
	
	void Start() 
	{
		if(GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.Walking_tutorial_displayed) > 0)
		{
			HUDLogic.m_Singleton.ShowPanel((int)HUDLogic.PanelFlags.StartPanel);
			Destroy(this);
			return;
		}

		if(m_TutorialTextControl == null || m_HerePointer == null ||
			m_PlaceForLion == null || m_PlaceForMonkey == null || 
			m_BuyLionButton == null || m_BuyMonkeyButton == null ||
			m_UpgradeMonkeyButton == null || m_DummyMoveHereSurface == null ||
			m_BestLevelViewPoint == null || m_BottomPanelLogic == null)
		{
			Destroy(this);
			return;
		}
		
		TDSpawnManager.m_Singleton.StopSpawnersAnims();
		// Both places stay unclickable until steps 1 and 9 enable them.
		m_PlaceForLion.SetIsClickable(false);
		m_PlaceForMonkey.SetIsClickable(false);
	}
	
	void Update()
	{
		if(m_ActionTimeDependant)
		{
			// Counts with TimeManagerTD.GetRealTimeDelta. The timed waits at steps 12 and 18 fall
			// between PauseGame and ResumeGame calls.
			m_TimeTillAction -= TimeManagerTD.GetPointer().GetRealTimeDelta();
			if(m_TimeTillAction < 0.0f)
			{
				TakeNextAction();
			}
		}
		else
		{
			if(m_ActionNumber == 1 && m_PlaceForLion.IsSelected())
			{
				m_PlaceForLion.SetIsClickable(false);
				TakeNextAction();
			}
			// Step 3 takes the first allied unit, at index 0, as the lion, and makes its place
			// clickable again.
			if(m_ActionNumber == 3 && FloorGridManager.m_Singleton.GetAlliedUnitsCount() > 0)
			{
				m_PlaceForLion.SetIsClickable(true);
				GridObject lionGridObj = (GridObject)FloorGridManager.m_Singleton.GetAlliedUnits()[0];
				m_Lion = (UserControlledLogic)lionGridObj.GetComponent(typeof(UserControlledLogic));
				TakeNextAction();
			}
			// Step 5 waits for the player to select the lion.
			if(m_ActionNumber == 5 && m_Lion.IsSelected())
			{
				TakeNextAction();
			}
			// Step 6 waits until the lion's MovableObject reports that it is moving.
			if(m_ActionNumber == 6)
			{
				MovableObject lionMovable = (MovableObject)m_Lion.GetComponent(typeof(MovableObject));
				if(lionMovable.IsMoving())
				{
					TakeNextAction();
				}
			}
			// Step 9 starts after StartGame and waits until the energy covers the monkey's price.
			if(m_ActionNumber == 9 && 
				HUDLogic.m_Singleton.GetEnergyCounter().GetEnergyAmount() >= 
					TDLevelManager.m_Singleton.GetBearPrice(UserControlledLogic.EBearTypes.Monkey))
			{
				TakeNextAction();
			}
			if(m_ActionNumber == 11 && m_PlaceForMonkey.IsSelected())
			{
				m_PlaceForMonkey.SetIsClickable(false);
				TakeNextAction();
			}
			// Step 13 takes index 1 as the monkey and caches its level-0 upgrade price before
			// moving on.
			if(m_ActionNumber == 13 && FloorGridManager.m_Singleton.GetAlliedUnitsCount() > 1)
			{
				GridObject monkeyGridObj = (GridObject)FloorGridManager.m_Singleton.GetAlliedUnits()[1];
				UpgradableObjectTD monkeyUpgradable = (UpgradableObjectTD)monkeyGridObj.GetComponent(typeof(UpgradableObjectTD));
				m_MonkeyUpgradePrice = monkeyUpgradable.GetPriceForUpgrade(0);
				m_Monkey = (UserControlledLogic)monkeyGridObj.GetComponent(typeof(UserControlledLogic));
				TakeNextAction();
			}
			if(m_ActionNumber == 15 && 
				HUDLogic.m_Singleton.GetEnergyCounter().GetEnergyAmount() >= m_MonkeyUpgradePrice)
			{
				TakeNextAction();
			}
			if(m_ActionNumber == 17 && m_Monkey.IsSelected())
			{
				TakeNextAction();
			}
			// Step 19 advances once the energy falls below the cached price, as it does after the
			// upgrade is paid for.
			if(m_ActionNumber == 19 && 
				HUDLogic.m_Singleton.GetEnergyCounter().GetEnergyAmount() < m_MonkeyUpgradePrice)
			{
				TakeNextAction();
			}
		}
	}
	
	/// <summary>
	/// Increments the step, then runs the matching block. Step 14 increments again inside its
	/// block, so one call runs blocks 14 and 15.
	/// </summary>
	void TakeNextAction()
	{
		m_ActionNumber++;
		if(m_ActionNumber == 0)
		{
			m_ActionTimeDependant = false;
			string[] tutorial_1_texts = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("Tutorial_2_text_1")};
			m_TutorialTextControl.Reveal();		
			m_TutorialTextControl.DisplayTexts(tutorial_1_texts, this);		
		}
		if(m_ActionNumber == 1)
		{
			m_CreatedHerePointer = (HerePointer)GameObject.Instantiate(m_HerePointer);
			m_CreatedHerePointer.PointAt(m_PlaceForLion.transform, false);
			// The camera is moved to each place or unit that the pointer marks.
			CameraMoverOnTouch.m_Singleton.MoveToScriptedPoint(m_PlaceForLion.transform.position);
			m_PlaceForLion.SetIsClickable(true);
		}
		if(m_ActionNumber == 2)
		{
			Destroy(m_CreatedHerePointer.gameObject);
			m_ActionTimeDependant = true;
			m_TimeTillAction = 0.5f;
		}
		if(m_ActionNumber == 3)
		{
			m_ActionTimeDependant = false;
			m_CreatedHerePointer = (HerePointer)GameObject.Instantiate(m_HerePointer);
			m_CreatedHerePointer.m_AdditionalHeightChange = 0.0f;
			m_CreatedHerePointer.PointAt(m_BuyLionButton.transform, true);
		}
		if(m_ActionNumber == 4)
		{
			Destroy(m_CreatedHerePointer.gameObject);
			m_ActionTimeDependant = false;
			string[] tutorial_3_texts = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("Tutorial_2_text_3"),
														LocalizationSystem.m_Singleton.GetLocalizedString("Tutorial_2_text_5")};
			m_TutorialTextControl.DisplayTexts(tutorial_3_texts, this);		
			m_TutorialTextControl.Reveal();	
			HUDLogic.m_Singleton.HidePanelIfDisplayed((int)HUDLogic.PanelFlags.BuyPanel);
		}
		if(m_ActionNumber == 5)
		{
			m_CreatedHerePointer = (HerePointer)GameObject.Instantiate(m_HerePointer);
			// The pointer over the lion is raised by 0.3, unlike the HUD buttons, where it is set
			// to zero.
			m_CreatedHerePointer.m_AdditionalHeightChange = 0.3f;
			m_CreatedHerePointer.PointAt(m_Lion.transform, false);
		}
		if(m_ActionNumber == 6)
		{
			Destroy(m_CreatedHerePointer.gameObject);
			m_CreatedHerePointer = (HerePointer)GameObject.Instantiate(m_HerePointer);
			// The pointer marks the surface to move to, while Update polls for the lion's
			// movement.
			m_CreatedHerePointer.PointAt(m_DummyMoveHereSurface.transform, false);
		}
		if(m_ActionNumber == 7)
		{
			Destroy(m_CreatedHerePointer.gameObject);
			m_ActionTimeDependant = true;
			m_TimeTillAction = 1.5f;
		}
		if(m_ActionNumber == 8)
		{
			m_ActionTimeDependant = false;
			string[] tutorial_1_texts = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("Tutorial_2_text_7")};
			m_TutorialTextControl.DisplayTexts(tutorial_1_texts, this);		
			m_TutorialTextControl.Reveal();	
			CameraMoverOnTouch.m_Singleton.MoveToScriptedPoint(m_BestLevelViewPoint.position);
			// Spawner animations, stopped in Start, run again from here on.
			TDSpawnManager.m_Singleton.StartSpawnersWaveAnimInfinite();
		}
		if(m_ActionNumber == 9)
		{
			m_PlaceForMonkey.SetIsClickable(true);
			// The game starts and the monkey place becomes clickable. Update then waits for enough
			// energy.
			TDSpawnManager.m_Singleton.StartGame();
		}
		if(m_ActionNumber == 10)
		{
			// The game stays paused through steps 10 to 14, while the buy lion button and the lion
			// are disabled.
			TDLevelManager.m_Singleton.PauseGame();
			string[] tutorial_4_text = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("Tutorial_2_text_8")};
			m_TutorialTextControl.Reveal();		
			m_TutorialTextControl.DisplayTexts(tutorial_4_text, this);	
			HUDLogic.m_Singleton.GetButtonsManager().UnselectSpawnPlace();
			m_BuyLionButton.SetEnabled(false);
			m_Lion.SetClickable(false);
		}
		if(m_ActionNumber == 11)
		{
			m_CreatedHerePointer = (HerePointer)GameObject.Instantiate(m_HerePointer);
			m_CreatedHerePointer.PointAt(m_PlaceForMonkey.transform, false);
			CameraMoverOnTouch.m_Singleton.MoveToScriptedPoint(m_PlaceForMonkey.transform.position);
		}
		if(m_ActionNumber == 12)
		{
			Destroy(m_CreatedHerePointer.gameObject);
			// The monkey place is kept selected while the player is pointed at the buy monkey
			// button.
			m_PlaceForMonkey.m_CanBeUnselected = false;
			m_ActionTimeDependant = true;
			m_TimeTillAction = 0.5f;
		}
		if(m_ActionNumber == 13)
		{
			m_ActionTimeDependant = false;
			m_CreatedHerePointer = (HerePointer)GameObject.Instantiate(m_HerePointer);
			m_CreatedHerePointer.m_AdditionalHeightChange = 0.0f;
			m_CreatedHerePointer.PointAt(m_BuyMonkeyButton.transform, true);
		}
		if(m_ActionNumber == 14)
		{
			Destroy(m_CreatedHerePointer.gameObject);
			// Skips ahead so the step 15 block below runs in this same call. For example, a call
			// at 13 ends at 15 with the game resumed.
			m_ActionNumber++;
			m_PlaceForMonkey.SetIsClickable(true);
			m_Lion.SetClickable(true);
		}
		if(m_ActionNumber == 15)
		{
			// Play resumes, and Update waits at step 15 until the upgrade price is affordable.
			TDLevelManager.m_Singleton.ResumeGame();
		}
		if(m_ActionNumber == 16)
		{
			TDLevelManager.m_Singleton.PauseGame();
			string[] tutorial_5_text = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("Tutorial_2_text_10")};
			m_TutorialTextControl.Reveal();		
			m_TutorialTextControl.DisplayTexts(tutorial_5_text, this);	
		}
		if(m_ActionNumber == 17)
		{
			m_CreatedHerePointer = (HerePointer)GameObject.Instantiate(m_HerePointer);
			m_CreatedHerePointer.PointAt(m_Monkey.transform, false);
			CameraMoverOnTouch.m_Singleton.MoveToScriptedPoint(m_Monkey.transform.position);
			 m_Lion.SetClickable(false);
		}
		if(m_ActionNumber == 18)
		{
			Destroy(m_CreatedHerePointer.gameObject);
			// The bottom panel is shown but made unclickable. The monkey ignores orders and keeps
			// its selection until step 20 restores both.
			m_BottomPanelLogic.ForcePanelVisible();
			m_BottomPanelLogic.SetClickable(false);
			m_ActionTimeDependant = true;
			m_TimeTillAction = 0.5f;
			m_Monkey.m_ProcessUserOrders = false;
			m_Monkey.m_BlockUnselection = true;
		}
		if(m_ActionNumber == 19)
		{
			m_ActionTimeDependant = false;
			m_CreatedHerePointer = (HerePointer)GameObject.Instantiate(m_HerePointer);
			m_CreatedHerePointer.PointAt(m_UpgradeMonkeyButton.transform, true);
		}
		if(m_ActionNumber == 20)
		{
			Destroy(m_CreatedHerePointer.gameObject);
			string[] tutorial_6_text = new string[]{	LocalizationSystem.m_Singleton.GetLocalizedString("Tutorial_2_text_11")};
			m_TutorialTextControl.Reveal();		
			m_TutorialTextControl.DisplayTexts(tutorial_6_text, this);	
			m_Monkey.m_ProcessUserOrders = true;
			m_Monkey.m_BlockUnselection = false;
			// The monkey is unselected explicitly once blocking is lifted.
			m_Monkey.OnUnSelected();
			m_BottomPanelLogic.SetClickable(true);
			m_Lion.SetClickable(true);
		}
		if(m_ActionNumber == 21)
		{
			TDLevelManager.m_Singleton.ResumeGame();
			// After the last text the game resumes and the flag is saved.
			GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.Walking_tutorial_displayed, 1);
		}
	}
	
	public void OnAllTextsFinished()
	{
		TakeNextAction();
	}
}

using UnityEngine;

public class MomLevelInfoWindowLogic : MonoBehaviour
{
	public SpriteText m_LevelNameText;
	public SpriteText m_StarsText;

	int m_LevelId = -1;
	MoMHut m_Hut;

	public void SetLevel(int level_id, MoMHut hut)
	{
		m_LevelId = level_id;
		m_Hut = hut;

		CampaignLevel level = CampaignManager.GetPointer().GetLevelWithId(level_id);
		m_LevelNameText.Text = LocalizationSystem.m_Singleton.GetLocalizedString(level.m_NameTextId);
		m_StarsText.Text = LocalizationSystem.m_Singleton.GetLocalizedNumber(level.GetNumStars().ToString()) + "/" + LocalizationSystem.m_Singleton.GetLocalizedNumber("3");
	}

	public void OnPlayClicked()
	{
		CampaignManager.GetPointer().SetCurrentLevel(m_LevelId);
		InformationExchanger.GetPointer().LoadNextSceneWithLoading(CampaignManager.GetPointer().GetLevelWithId(m_LevelId).m_SceneName);
	}

	public void OnCloseClicked()
	{
		MomHUDLogic.m_Singleton.HideLevelInfoWindow();
		m_Hut.OnUnselected();
	}
}

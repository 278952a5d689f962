using UnityEngine;

public class TutorialTextDisplayControl : MonoBehaviour
{
	public SpriteText m_Text;

	string[] m_Texts;
	int m_CurrentTextIdx;
	TutorialTextDisplayControlListner m_Listner;

	UIInteractivePanel m_Panel;

	void Awake()
	{
		m_Panel = (UIInteractivePanel)GetComponent(typeof(UIInteractivePanel));

		if (m_Text == null || m_Panel == null)
		{
			Debug.LogError("Something missing in the text control");
		}
	}

	public void Reveal()
	{
		m_Panel.Reveal();
	}

	public void Hide()
	{
		m_Panel.Hide();
	}

	public void DisplayTexts(string[] texts, TutorialTextDisplayControlListner listner)
	{
		m_Texts = texts;
		m_Listner = listner;
		m_CurrentTextIdx = 0;
		m_Text.Text = m_Texts[0];
	}

	// the "next" control
	public void OnNextClicked()
	{
		if (m_Listner == null)
		{
			return;
		}

		m_CurrentTextIdx++;
		if (m_CurrentTextIdx < m_Texts.Length)
		{
			m_Text.Text = m_Texts[m_CurrentTextIdx];
			return;
		}

		TutorialTextDisplayControlListner listner = m_Listner;
		m_Listner = null;
		Hide();
		listner.OnAllTextsFinished();
	}
}

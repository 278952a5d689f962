using UnityEngine;
using System.Collections;

// The hero's spells: each cast puts the spell's modifier on the animals round the hero.
public class HeroSpellsChooser : MonoBehaviour
{
	public int m_NumSpells = 1;
	public ParamModifierSpell m_Spell = new ParamModifierSpell();
	public float m_SpellRadius = 3.0f;
	public UIButton m_SpellButton = null;
	public SpriteText m_SpellsLeftText = null;

	int m_SpellsCast = 0;

	void Start()
	{
		UpdateControls();
	}

	public int GetSpellsLeft()
	{
		return m_NumSpells - m_SpellsCast;
	}

	void UpdateControls()
	{
		if (m_SpellButton) m_SpellButton.controlIsEnabled = GetSpellsLeft() > 0;
		if (m_SpellsLeftText) m_SpellsLeftText.Text = GetSpellsLeft().ToString();
	}

	// the spell control's methodToInvoke
	public void OnSpellPressed()
	{
		if (GetSpellsLeft() <= 0 || FloorGridManager.m_Singleton == null)
		{
			return;
		}
		m_SpellsCast++;
		ArrayList allies = FloorGridManager.m_Singleton.GetGridObjectsInRange(transform.position, m_SpellRadius, GridObject.ConflictSide.Animals, GridObjectFinder.GridObjectSearchResult.FlagLivingObjects);
		for (int i = 0; i < allies.Count; ++i)
		{
			TDLogic logic = (TDLogic)((GridObject)allies[i]).GetComponent(typeof(TDLogic));
			if (logic)
			{
				logic.AddModifier(m_Spell.Copy());
			}
		}
		Debug.Log("Spell cast on " + allies.Count + " animals");
		UpdateControls();
	}
}

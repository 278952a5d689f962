using UnityEngine;

public class HeroSpellsChooser : MonoBehaviour
{
	public int m_NumSpells = 1;
}

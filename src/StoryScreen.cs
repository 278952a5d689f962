using UnityEngine;

[System.Serializable]
public class StoryScreen
{
	public UIInteractivePanel panel_to_display;
	public string text_to_display;
	public float display_time_without_trans;
	public bool simoultanous_bring_in;
}

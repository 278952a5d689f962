using UnityEngine;

public class GridObjectFinder
{
	public enum GridObjectSearchResult
	{
		All = 0,
		FlagLivingObjects = 1
	}
}

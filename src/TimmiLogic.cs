/*
 * Losing this unit outside level shutdown defeats the level.
 */
using UnityEngine;

public class TimmiLogic : UserControlledLogic
{
    public override void Start()
    {
        base.Start();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (!FloorGridManager.m_LevelClosing) TDLevelManager.m_Singleton.Defeat();
    }
}

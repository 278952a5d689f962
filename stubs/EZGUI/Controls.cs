// Stand-in for the EZ GUI kit (its controls and sprites), not the real kit: no drawing, only the state the game reads and sets.
// A "press" is made by the host (Press()); it calls methodToInvoke on scriptWithMethodToInvoke as EZ GUI does.
using System;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class AutoSpriteControlBase : MonoBehaviour
{
    [SerializeField] bool m_ControlIsEnabled = true;
    [SerializeField] string m_Text = "";
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";

    public bool controlIsEnabled { get => m_ControlIsEnabled; set => m_ControlIsEnabled = value; }
    public virtual string Text { get => m_Text; set => m_Text = value ?? ""; }

    // host side: a click on the control
    public virtual void Press() { if (controlIsEnabled) InvokeMethod(); }
    protected void InvokeMethod()
    {
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
            Engine.CallMethod(scriptWithMethodToInvoke, methodToInvoke);
    }
}

public class UIButton : AutoSpriteControlBase { }

public class UIRadioBtn : AutoSpriteControlBase { }

public class UIStateToggleBtn : AutoSpriteControlBase
{
    public string[] states = { "ON", "OFF" };
    [SerializeField] int m_State;

    public string StateName => m_State >= 0 && m_State < states.Length ? states[m_State] : null;
    public void SetToggleState(string stateName)
    {
        int i = Array.IndexOf(states, stateName);
        if (i < 0) Debug.LogError("UIStateToggleBtn '" + name + "' has no state named '" + stateName + "'");
        else m_State = i;
    }
    public void SetToggleState(int s)
    {
        if (s < 0 || s >= states.Length) Debug.LogError("UIStateToggleBtn '" + name + "' has no state " + s);
        else m_State = s;
    }
    public override void Press()
    {
        if (!controlIsEnabled) return;
        if (states.Length > 0) m_State = (m_State + 1) % states.Length;
        InvokeMethod();
    }
}

[RequireComponent(typeof(Renderer))]
public class SpriteText : MonoBehaviour
{
    [SerializeField] string m_Text = "";
    public string Text { get => m_Text; set => m_Text = value ?? ""; }
}

[RequireComponent(typeof(Renderer))]
public class PackedSprite : MonoBehaviour
{
    public enum ANIM_ARVES
    {
        ANIM_DONE_NORMAL, ANIM_DONE_SELECTED, ANIM_MAPPED_NORMAL, ANIM_MAPPED_SLELECTED, ANIM_BLOCKED_NORMAL, ANIM_BLOCKED_SELECTED
    }
    [SerializeField] int m_CurAnim = -1;
    public int CurAnimIndex => m_CurAnim;
    public void PlayAnim(int index) { m_CurAnim = index; }
}

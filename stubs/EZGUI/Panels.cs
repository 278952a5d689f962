// Stand-in for the EZ GUI kit (its panels), not the real kit: a panel only keeps its shown state and a timed transition.
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
    public const float TransitionLength = 0.3f;   // seconds of real (unscaled) time
    public bool startHidden;
    bool m_Changed, m_Shown, m_HideAtEnd;
    float m_Left;

    // Until the first Reveal/Hide the shown state comes from startHidden (the host sets it before Awake).
    public bool IsShown { get { return m_Changed ? m_Shown : !startHidden; } }
    public bool IsTransitioning { get { return m_Left > 0; } }

    public void Reveal() { Begin(true); }
    public void BringIn() { Begin(true); }
    public void Hide() { Begin(false); }
    public void Dismiss() { Begin(false); }

    // the shown state flips at the start of a bring-in and at the end of a dismiss
    void Begin(bool show)
    {
        if (!m_Changed) m_Shown = !startHidden;
        m_Changed = true;
        m_Left = TransitionLength;
        m_HideAtEnd = !show;
        if (show) m_Shown = true;
    }

    internal override void StubStep(float dt, float realDt)
    {
        if (m_Left <= 0) return;
        m_Left -= realDt;
        if (m_Left > 0) return;
        m_Left = 0;
        if (m_HideAtEnd) { m_Shown = false; m_HideAtEnd = false; }
    }
}

public class UIInteractivePanel : UIPanelBase { }

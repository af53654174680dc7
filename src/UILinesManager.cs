/*
 * Shows the slot's paylines: ShowAllLines and ShowCurrentLines draw lines at once, while
 * ShowWonLines plays the won lines one after another in an endless loop, each ShowLine callback
 * starting the next. Init must supply the model and controller first. Spins, bet or line-count
 * changes and a lost double all call ResetAnimation, which empties won_lines so the loop stops at
 * the next callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILinesManager : MonoBehaviour
{
    public Texture              winLines;
    SlotModel                   m_slot;
    UISlotController            m_slot_controller;

    List<SpinResult.WonLineInfo>      won_lines = new List<SpinResult.WonLineInfo>();
    int                         current_animationLine;

    void Awake()
    {
        // Hands the lines container to LineInfo through a static field.
        LineInfo.linesParent = linesParent;
        WinDoubleManager.OnDoubleLoseEvent += ResetAnimation;
        UISlotController.OnSpinEvent += ResetAnimation;
        Player.onLinesCountUpdated += OnLinesCountChanged;
        Player.onPlayerBetChanged += OnBetChanged;
    }

    void OnLinesCountChanged(int lines_count)
    {
        ResetAnimation();
    }
    void OnBetChanged(float _old, float _new)
    {
        ResetAnimation();
    }

    public void Init(SlotModel model, UISlotController controller)
    {
        m_slot = model;
        m_slot_controller = controller;
    }

    internal void ResetAnimation()
    {
        // Replaces the list with an empty one, so AnimateNextWonLine finds nothing and the loop
        // ends.
        won_lines = new List<SpinResult.WonLineInfo>();
    }

    public Transform linesParent;

    internal void ShowAllLines()
    {
        won_lines = m_slot.GetSpinResult().GetWonLines();

        foreach(SpinResult.WonLineInfo wli in won_lines)
        {
            m_slot.lines_info[wli.line_id].ShowLine(m_slot_controller, null, null);
        }
    }

    internal void ShowWonLines()
    {
        current_animationLine = 0;
        won_lines = m_slot.GetSpinResult().GetWonLines();
        AnimateNextWonLine();
    }

    internal void ShowCurrentLines(int lines)
    {
        // lines_info is read from index 1 up to lines inclusive.
        for (int i = 1;i<= lines;i++)
        {
            m_slot.lines_info[i].ShowLine(m_slot_controller, null, null);
        }
    }

    void AnimateNextWonLine()
    {
        if (won_lines.Count > 0)
        {
            // Wraps to the first won line, so the sequence repeats until reset.
            if (current_animationLine >= won_lines.Count)
            {
                current_animationLine = 0;
            }
            SoundManager.PlayFX("win_line");
            m_slot.lines_info[won_lines[current_animationLine].line_id].ShowLine(m_slot_controller, won_lines[current_animationLine], ()=> 
            {
                OnEndLineAnimation();
            });
        }
    }

    void OnEndLineAnimation()
    {
        current_animationLine++;
        AnimateNextWonLine();
    }

    void OnDestroy()
    {
        WinDoubleManager.OnDoubleLoseEvent -= ResetAnimation;
        UISlotController.OnSpinEvent -= ResetAnimation;
        Player.onLinesCountUpdated -= OnLinesCountChanged;
        Player.onPlayerBetChanged -= OnBetChanged;
    }
}

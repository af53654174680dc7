/*
 * Writes the wheel's prize amounts onto six labels and shows or hides the magic-box picture. Awake
 * ties each WheelWin to a fixed index of m_WinLbls, so the array needs at least six labels in that
 * order before Init runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelWinManager : MonoBehaviour
{
    [SerializeField]
    private UILabel[] m_WinLbls;

    [SerializeField]
    private UITexture m_WBS;

    private Dictionary<WheelWin, UILabel> m_map = new Dictionary<WheelWin, UILabel>();

    void ShowWBS(bool show)
    {
        m_WBS.gameObject.SetActive(show);
    }

    internal static string GetWinText(string val, WheelWinExt ext)
    {
        if (ext == WheelWinExt.discount)
            return Localization.Get("lbl_discount") + "\n +" + val + "%";

        return "+" + val;
    }

    internal void Init(Dictionary<WheelWin, int> values, WheelWinExt ext)
    {
        foreach (KeyValuePair<WheelWin, int> pair in values)
        {
            UILabel label;
            if (!m_map.TryGetValue(pair.Key, out label))
                continue;

            if (pair.Key == WheelWin.magic_box)
            {
                // The picture is shown for an extra pack and hidden for a discount.
                ShowWBS(ext != WheelWinExt.discount);
                label.text = GetWinText(pair.Value.ToString(), ext);
            }
            else
            {
                label.text = pair.Value.ToString();
            }
        }
    }

    void Awake()
    {
        m_map[WheelWin.crystals] = m_WinLbls[0];
        m_map[WheelWin.treasury] = m_WinLbls[1];
        m_map[WheelWin.magic_box] = m_WinLbls[2];
        m_map[WheelWin.wild] = m_WinLbls[3];
        m_map[WheelWin.bonus] = m_WinLbls[4];
        m_map[WheelWin.scatter] = m_WinLbls[5];
    }
}

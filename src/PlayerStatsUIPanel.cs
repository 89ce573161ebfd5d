/*
 * Holds the gold and income texts Player fills, and shows or hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsUIPanel : MonoBehaviour
{
    public Text m_goldText;
    public Text m_incomeText;

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}

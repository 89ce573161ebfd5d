/*
 * Only shows or hides its own game object.
 */
using UnityEngine;

public class UI_Timer : MonoBehaviour
{
    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}

using UnityEngine;
using UnityEngine.UI;

public class ChatScript : MonoBehaviour
{
    public static ChatScript current;
    public Text m_chatText;

    private void Awake()
    {
        current = this;
    }

    /// <summary>
    /// A game line: shown in the chat and kept in the action log.
    /// </summary>
    public void SendSystemMessage(string message)
    {
        m_chatText.text += message + "\n";
        ActionTracker.Instance.addActionLog(message);
    }
}

/// <summary>
/// Who or what a status concerns: a player by name, or a building by its card id or name.
/// </summary>
public class StatusTarget
{
    public StatusTargetType m_targetType;
    public string m_id;

    public StatusTarget(StatusTargetType type, string id)
    {
        m_targetType = type;
        m_id = id;
    }
}

/// <summary>
/// An effect left by a building power on a player or a building.
/// </summary>
public class Status
{
    public StatusType m_statusType;
    public StatusTarget m_target;
    public StatusTarget m_source;
    public string m_title;
    public string m_description;
    /// <summary>
    /// Days until the status ends; -1 for a status with no countdown.
    /// </summary>
    public int m_daysLeft = -1;

    public Status(StatusType type, StatusTarget target, StatusTarget source = null)
    {
        m_statusType = type;
        m_target = target;
        m_source = source;
    }

    public void Initialize()
    {
        switch (m_statusType)
        {
            case StatusType.ALCHEMY:
                m_title = "ALCHEMY";
                m_description = "Misses all turns until the next morning, then gains 5 gold.";
                m_daysLeft = 1;
                break;
            case StatusType.INVESTMENT:
                m_title = "INVESTMENT";
                m_description = "Misses the next morning's income, then gains a random amount of gold, up to 25.";
                m_daysLeft = 2;
                break;
            case StatusType.TOPDOG:
                m_title = "TOPDOG";
                m_description = "Further gold takes contribution shares away from the founders.";
                break;
            case StatusType.COUPS:
                m_title = "COUPS";
                m_description = "Contribution shares rotate amongst the founders each day.";
                break;
            case StatusType.CATSDOGS:
                m_title = "CATS AND DOGS";
                m_description = "Loses AP when opposing buildings are completed, gains AP when they are removed.";
                break;
            case StatusType.ENCHANTED:
                m_title = "ENCHANTED BLUEPRINTS";
                m_description = "Enchanted upon completion.";
                break;
            default:
                m_title = m_statusType.ToString();
                m_description = "";
                break;
        }
    }

    public string GetDescription()
    {
        return m_description;
    }

    public string GetTimeLeft()
    {
        return m_daysLeft < 0 ? "PASSIVE" : m_daysLeft + " DAY(S)";
    }
}

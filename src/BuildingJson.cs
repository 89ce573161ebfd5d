using System.Collections.Generic;

/// <summary>
/// What a status can land on.
/// </summary>
public interface IStatusTarget
{
    void AddStatus(Status status);
}

/// <summary>
/// A location slot's building, as the game's data holds it; CardDetails.Id is -1 on an empty slot.
/// </summary>
public class BuildingJson : IStatusTarget
{
    public string SlotName;
    public CardJson CardDetails;
    /// <summary>
    /// 1 once the building is completed.
    /// </summary>
    public int Completed;
    /// <summary>
    /// One founder name per gold invested.
    /// </summary>
    public List<string> BuildingInvestors = new List<string>();
    public BuildingPower buildingPower;
    public List<Status> m_statuses = new List<Status>();

    public void AddStatus(Status status)
    {
        m_statuses.Add(status);
    }
}

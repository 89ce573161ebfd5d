using UnityEngine;

public abstract class Power
{
    /// <summary>
    /// Indexed by founder rank, matching MaxUses.
    /// </summary>
    protected int[] m_usesLeft = null; // The number of uses that the player has remaining before he can perform an action to regain one of its uses.

    protected int[] m_maxUses = null; // The max number of uses that the player can have for the current power.

    protected string m_title = null;
    protected string m_description = null;

    protected int powerType;
    public abstract int[] UsesLeft { get; set; }
    public abstract int[] MaxUses { get; }
    public abstract string Title { get; }
    public abstract string Description { get; }
    public abstract int PowerType { get; set; }
    public abstract void UsePower(IStatusTarget target);
}

using UnityEngine;
using UnityEngine.UI;

public class AllegiancesUIPanel : MonoBehaviour
{
    public static AllegiancesUIPanel current;

    public Text[] m_allegiancesText;
    public int[] m_allegiancesCount;

    private void Awake(){
        current = this;
    }

    void Start()
    {
        // Seven counters, one per allegiance; replaced in Start, so any inspector values are
        // discarded.
        m_allegiancesCount = new int[7];   

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

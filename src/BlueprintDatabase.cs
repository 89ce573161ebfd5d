/*
 * Parses the card blueprint JSON asset with Newtonsoft.Json into a Deck, then answers base build
 * price and allegiance point queries by card index into that deck.
 */
using UnityEngine;
using Newtonsoft.Json;

public class BlueprintDatabase : MonoBehaviour
{
    public static BlueprintDatabase instance;
    public TextAsset m_cardBluePrintJson;
    public Deck m_deckJson;

    // Start is called before the first frame update
    void Start()
    {
        readyBlueprint();
        // instance is published only after parsing, so code that waits for a non-null instance (as
        // CardPool does) always finds m_deckJson filled.
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    //以Newtonsoft內建套件讀取Json檔案
    void readyBlueprint(){
        m_deckJson = JsonConvert.DeserializeObject<Deck>(m_cardBluePrintJson.text);
    }

    public int getOriPrice(int index){
        return m_deckJson.Card[index].PriceToBuild;
    }

    public int getOriAllegiance(int index, int allegiance){
        return m_deckJson.Card[index].AllegiancesVictoryPoint[allegiance];
    }
}

/*
 * Shows copies of upcoming cards in a fixed row of UI slots. SetFutureDisplay empties the slots
 * first, then clones each card the pool returns and places the copy at the front of the next free
 * slot, with zeroed position and unit scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class FutureBlueprintsPanel : MonoBehaviour
{
    [SerializeField] private Transform[] blueprintSlots;

    public void SetFutureDisplay(List<int> upcomingIDs)
    {
        ClearBlueprintSlots();

        // j advances only when a card is placed, so ids the pool cannot supply leave no gap. The
        // ids must not yield more cards than there are slots.
        int j = 0;
        for (int i = 0; i < upcomingIDs.Count; i++)
        {
            GameObject card = CardPool.current.GetCard(upcomingIDs[i]);

            if (card == null)
                continue;
            
            GameObject smallCard = Instantiate(card);
            smallCard.SetActive(true);

            smallCard.transform.position = transform.position;
            smallCard.transform.SetParent(blueprintSlots[j] );   
                        
            smallCard.transform.SetAsFirstSibling();
            smallCard.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            smallCard.GetComponent<RectTransform>().localScale = Vector3.one;
            j += 1;
            
        }
    }

    private void ClearBlueprintSlots()
    {
        foreach (Transform t in blueprintSlots)
        {
            // Removes the child at index 0, where SetAsFirstSibling places each copy.
            if (t.childCount != 1)
            {
                Destroy(t.GetChild(0).gameObject);
            }
        }
    }

}

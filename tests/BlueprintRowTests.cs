/*
 * Each test starts a game with Play.Start, feeds it input lines through Play.Run, and checks the
 * blueprint row. Clicking a slot selects only its card and makes its slot the history panel.
 * SelectCard is refused under each of four conditions and allowed once all are undone. Hovering
 * shows a power tooltip only on a card with a power, key L deals the next five pool cards, and a
 * faction card's select-and-confirm flow sets the faction without naming it in chat.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BlueprintRowTests
{
    [Fact]
    public void ClickingASlot_SelectsItsCardAndClearsTheOthers()
    {
        Play.Start();
        Play.Run("click " + Play.Row + "Slot1", "click " + Play.Row + "Slot2");

        // Slot 2 was clicked last, so its card must be selected and slot 1's earlier selection
        // cleared.
        CardScript[] cards = Play.RowSlots.Select(x => x.m_card.GetComponent<CardScript>()).ToArray();
        Assert.True(cards[2].m_selected);
        Assert.False(cards[1].m_selected);
        // The history panel points at the game object of the slot clicked last.
        Assert.Same(Play.RowSlots[2].gameObject, GameManager.current.m_historyBlueprintPanel);
    }

    [Fact]
    public void SelectCard_IsRefusedOffTurn_AsAdmin_WhenBlackened_OrWhileLocked()
    {
        Play.Start();
        BlueprintScript slot = Play.RowSlots[0];
        CardScript card = slot.m_card.GetComponent<CardScript>();
        // Setting isOn fires the toggle's listeners, and the card's flag is cleared after it, so
        // every attempt below starts with an unselected card and a refusal shows as m_selected
        // staying false.
        slot.m_thisToggle.isOn = true;
        card.m_selected = false;

        // Each pair sets one refusing condition and undoes it, so each check sees that condition
        // alone; a Turn of 0 is the off-turn case and 1 restores Alice's turn.
        var refusals = new (Action set, Action reset)[]
        {
            (() => Play.PlayerNamed("Alice").Turn = 0, () => Play.PlayerNamed("Alice").Turn = 1),
            (() => GameManager.current.IsAdmin = true, () => GameManager.current.IsAdmin = false),
            (() => slot.BlackenImg.SetActive(true), () => slot.BlackenImg.SetActive(false)),
            (() => GameManager.current.m_actionLocked = true, () => GameManager.current.m_actionLocked = false),
        };
        foreach (var refusal in refusals)
        {
            refusal.set();
            slot.SelectCard();
            Assert.False(card.m_selected);
            refusal.reset();
        }
        // With all four conditions undone, the same call now selects the card, which shows the
        // earlier false results came from the conditions.
        slot.SelectCard();
        Assert.True(card.m_selected);
    }

    [Fact]
    public void Hover_ShowsThePowerTooltip_OnlyForACardWithAPower()
    {
        Play.Start();
        Play.Run("hover " + Play.Row + "Slot2 on");
        Assert.True(Play.RowSlots[2].m_tooltip.activeSelf);
        // Slot 2's card has a power, and its tooltip opens with the power's bold title.
        Assert.StartsWith("<b>CATS AND DOGS<CIVIL></b>", Play.RowSlots[2].m_tooltipText.text);

        // Slot 2's tooltip must close on hover off, and slot 0's card gets none on hover on.
        Play.Run("hover " + Play.Row + "Slot2 off", "hover " + Play.Row + "Slot0 on");
        Assert.False(Play.RowSlots[2].m_tooltip.activeSelf);
        Assert.False(Play.RowSlots[0].m_tooltip.activeSelf);
    }

    [Fact]
    public void KeyL_ReturnsTheRowToThePool_AndDealsTheNextCards()
    {
        Play.Start();
        // The ids are taken before the key press: Skip(5).Take(5) gives pool positions 5 to 9, the
        // five cards after the first five.
        List<int> next = Play.PoolIds.Skip(5).Take(5).ToList();
        GameObject returned = Play.RowSlots[0].m_card;
        Play.Run("key L");

        Assert.Equal(next, Play.RowSlots.Select(x => x.m_card.GetComponent<CardScript>().m_cardInfo.Id));
        // The card that left slot 0 is parented back under the pool's collector.
        Assert.Same(GameManager.current.m_cardPoolCollector.transform, returned.transform.parent);
    }

    [Fact]
    public void FactionCard_SelectConfirmBoxAndConfirm_SetTheHiddenFaction()
    {
        Play.Start();
        BlueprintScript slot = Play.RowSlots[1];
        CardScript card = slot.m_card.GetComponent<CardScript>();
        // The first click shows the confirm button and the selected image and hides the arrow.
        Play.Run("click " + Play.Row + "Slot1");
        Assert.True(slot.btn_BlueprintConfirm.activeSelf);
        Assert.True(card.CardSelectedImg.activeSelf);
        Assert.False(slot.cardArrowF.activeSelf);

        Play.Run("click " + Play.Row + "Slot1/Select");
        Assert.True(GameManager.current.ConfirmCardFPBox.activeSelf);
        // While the confirm box is open, every slot's arrow image is disabled; confirming enables
        // them again.
        Assert.All(Play.RowSlots, x => Assert.False(x.cardArrowF.GetComponent<Image>().enabled));

        Play.Run("click ResizeableCanvas/ConfirmCardFPBox/Confirm");
        Assert.False(GameManager.current.ConfirmCardFPBox.activeSelf);
        Assert.All(Play.RowSlots, x => Assert.True(x.cardArrowF.GetComponent<Image>().enabled));
        // Confirming gives Alice the card's main allegiance as her faction.
        Assert.Equal(card.m_cardInfo.MainAllegiance, Play.PlayerNamed("Alice").Faction);
        string chat = Play.Text("ResizeableCanvas/Chat/Log");
        Assert.Contains("has chosen a faction", chat);
        // The chat announces the choice without the faction's name, so the faction stays hidden
        // from the others.
        Assert.DoesNotContain(((FactionType)card.m_cardInfo.MainAllegiance).ToString(), chat);
    }
}

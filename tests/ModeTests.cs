/*
 * Checks powers that put ModeController into a targeting mode, Informants and Barriers. It covers
 * how picking a target or cancelling returns the mode to NORMAL, spends or refunds a use, and
 * decides whether the turn passes on.
 */
using UnityEngine;
using Xunit;

public class ModeTests
{
    [Fact]
    public void Informants_RevealsAnotherPlayersFaction_AndEndsTheTurn()
    {
        Play.Start();
        // Informants hides PlayerStats, greys the row cards and shows a Reveal button only for
        // players who can be revealed; Player2 has none here.
        Play.Use(6);
        Assert.Equal(ModeType.INFORMANTS, ModeController.current.modeType);
        Assert.Null(GameObject.Find("PlayerStats"));
        Assert.True(Play.RowSlots[0].m_card.GetComponent<CardScript>().m_greyImg.activeSelf);
        Assert.Equal("Carol", Play.Text("ResizeableCanvas/OtherPlayers/Player1/Name"));
        Assert.False(Commands.Find("ResizeableCanvas/OtherPlayers/Player2/Reveal").activeSelf);

        // Revealing Player1 shows their faction as coloured rich text, restores NORMAL mode and
        // ends the turn.
        Play.Run("click ResizeableCanvas/OtherPlayers/Player1/Reveal");
        Assert.Equal("<color=#338705>GREEN</color>", Play.Text("ResizeableCanvas/OtherPlayers/Player1/Faction"));
        Assert.Equal(ModeType.NORMAL, ModeController.current.modeType);
        Assert.NotNull(GameObject.Find("PlayerStats"));
        Assert.Equal(1, Play.PlayerNamed("Bob").Turn);
        // Slot 6's UsesLeft is expected at 2, 1, 1 after one use, whereas the no-rank cancel below
        // leaves it at 2, 2, 1.
        Assert.Equal(new[] { 2, 1, 1 }, Play.Building(6).m_buildingInfo.buildingPower.UsesLeft);
    }

    [Fact]
    public void Barriers_ProtectsThePickedCardOrBuilding_WhichCantBePickedAgain()
    {
        Play.Start();
        // Barriers marks valid targets with m_targetImg on both placed buildings and row cards.
        Play.Use(9);
        Assert.True(Play.Building(0).m_targetImg.activeSelf);
        CardScript rowCard = Play.RowSlots[2].m_card.GetComponent<CardScript>();
        Assert.True(rowCard.m_targetImg.activeSelf);

        // Picking row slot 2 puts a barrier on its card, logs the Blueprint Id and ends the turn.
        Play.Run("click " + Play.Row + "Slot2");
        Assert.True(rowCard.cardBarrier.activeSelf);
        Assert.Contains("protected Blueprint 39 with Barriers", Play.Text("ResizeableCanvas/Chat/Log"));
        Assert.Equal(ModeType.NORMAL, ModeController.current.modeType);
        Assert.Equal(1, Play.PlayerNamed("Bob").Turn);

        // Turn is set back by hand so the user can act again. The protected card is then no longer
        // a target, and selecting it leaves BARRIERS mode in place.
        Play.PlayerNamed("Alice").Turn = 1;
        Play.Use(9);
        Assert.False(rowCard.m_targetImg.activeSelf);
        Play.RowSlots[2].SelectCard();
        Assert.Equal(ModeType.BARRIERS, ModeController.current.modeType);

        // A placed building can also be protected; after that, a further Use on slot 9 is expected
        // to leave the mode at NORMAL.
        Play.Run("click ResizeableCanvas/Slots/Slot0");
        Assert.True(Play.Building(0).cardBarrier.activeSelf);
        Play.Use(9);
        Assert.Equal(ModeType.NORMAL, ModeController.current.modeType);
    }

    [Fact]
    public void Cancel_GivesTheUseBack_WithoutEndingTheTurn()
    {
        Play.Start();
        Play.Use(9);
        Play.Run("click ResizeableCanvas/Barriers/Cancel");

        // After Cancel, UsesLeft is expected at 2, 1, 0, the lock is released, the user's Turn
        // stays at 1 and the target highlights are cleared.
        Assert.Equal(ModeType.NORMAL, ModeController.current.modeType);
        Assert.Equal(new[] { 2, 1, 0 }, Play.Building(9).m_buildingInfo.buildingPower.UsesLeft);
        Assert.False(GameManager.current.m_actionLocked);
        Assert.Equal(1, Play.PlayerNamed("Alice").Turn);
        Assert.False(Play.Building(0).m_targetImg.activeSelf);
    }

    [Fact]
    public void Cancel_ByAPlayerWithNoRank_GivesNoUseBack()
    {
        Play.Start("Carol");
        // The state a targeting power leaves behind, its building in m_historyForUndo and the
        // action lock, is set by hand; SetNormalMode(true) then acts as the cancel.
        GameManager.current.m_historyForUndo = Play.Building(6).gameObject;
        GameManager.current.m_actionLocked = true;
        ModeController.current.SetNormalMode(true);

        // For this player no use is returned, yet the lock is still released.
        Assert.Equal(new[] { 2, 2, 1 }, Play.Building(6).m_buildingInfo.buildingPower.UsesLeft);
        Assert.False(GameManager.current.m_actionLocked);
    }
}

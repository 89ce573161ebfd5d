/*
 * Checks camera panning and zoom limits through simulated drag and scroll commands. It also checks
 * the ActionTracker log files written to the ActionLogs folder under the temporary DataPath.
 * Camera looks up MainCamera again on each access, so it refers to the current scene after every
 * Play.Start.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class CameraAndLogTests
{
    static Transform Camera => GameObject.Find("MainCamera").transform;

    [Fact]
    public void Drag_PansAwayWithinBounds_ScrollZoomsWithinLimits_AndOpenPanelsHoldTheCamera()
    {
        Play.Start();
        // Dragging from the screen centre 960 pixels to the left is expected to move the camera 15
        // units along +x and leave cameraIsMoving false once the drag ends.
        Play.Run("drag 960 540 0 540");
        Assert.Equal(new Vector3(15, 0, -10), Camera.position);
        Assert.False(Camera.GetComponent<CameraDrag>().cameraIsMoving);
        // An oversized drag is clamped, and x stops at -690.
        Play.Run("drag 0 0 1920000 0");
        Assert.Equal(new Vector3(-690, 0, -10), Camera.position);

        // After two scrolls up the size is expected to be 500, and after three scrolls down it is
        // expected to be 540.
        Play.Run("scroll 1", "scroll 1");
        Assert.Equal(500, UnityEngine.Camera.main.orthographicSize);
        Play.Run("scroll -1", "scroll -1", "scroll -1");
        Assert.Equal(540, UnityEngine.Camera.main.orthographicSize);

        // While the building info panel is open, neither drag nor scroll may move or zoom the
        // camera.
        Play.Run("click ResizeableCanvas/Slots/Slot0", "drag 960 540 0 540", "scroll 1");
        Assert.Equal(new Vector3(-690, 0, -10), Camera.position);
        Assert.Equal(540, UnityEngine.Camera.main.orthographicSize);

        Play.Run("click " + Play.Info + "Close");
        // BlockUI(true) is expected to keep blocking drags after the panel has closed.
        Camera.GetComponent<CameraDrag>().BlockUI(true);
        Play.Run("drag 960 540 0 540");
        Assert.Equal(new Vector3(-690, 0, -10), Camera.position);

        // With GameSetting active, a camera placed far outside is pulled back within one frame to
        // x 690 and y 270, and z stays at -10.
        Commands.Find("ResizeableCanvas/GameSetting").SetActive(true);
        Camera.position = new Vector3(5000, 5000, 0);
        Play.Run("frames 1");
        Assert.Equal(new Vector3(690, 270, -10), Camera.position);
    }

    [Fact]
    public void ActionLog_SavesAndClearsOnThe31stLine_AndSavesOnBothShiftKeys()
    {
        Play.Start();
        string folder = Path.Combine(Play.DataPath, "ActionLogs");
        // Pressing both Shift keys with an empty log writes no file.
        Play.Run("key LeftShift RightShift");
        Assert.Empty(Directory.GetFiles(folder));

        // Thirty lines do not trigger a save, and ending the turn adds the 31st entry, which saves
        // the log and clears it.
        for (int i = 0; i < 30; i++)
            ChatScript.current.SendSystemMessage("line " + i);
        Assert.Empty(Directory.GetFiles(folder));
        GameManager.current.EndTurnActionButtonClicked();
        string saved = Directory.GetFiles(folder).Single();
        Assert.Matches(@"[/\\]\d{8}_\d{6}_Evening$", saved);
        Assert.Equal(31, JObject.Parse(File.ReadAllText(saved))["logList"].Count());
        Assert.Empty(ActionTracker.Instance.mData.logList);

        // With one entry in the log, the Shift keys save an M_ file and the log keeps its entry.
        ChatScript.current.SendSystemMessage("one more");
        Play.Run("key LeftShift RightShift");
        Assert.Single(Directory.GetFiles(folder, "M_*_Evening"));
        Assert.Single(ActionTracker.Instance.mData.logList);
    }

    [Fact]
    public void AnExceptionFromAPower_SavesTheLog_AndIsThrownOn()
    {
        // With building 10's investors emptied, its power throws ArgumentOutOfRangeException when
        // UseBuildingPowerButtonClicked acts on m_historyForUndo. An E_ log holding the earlier
        // line is expected to exist as the exception propagates.
        Play.Start(changeGame: game => game["Buildings"][10]["BuildingInvestors"] = new JArray());
        ChatScript.current.SendSystemMessage("before the error");
        GameManager.current.m_historyForUndo = Play.Building(10).gameObject;

        Assert.Throws<ArgumentOutOfRangeException>(() => GameManager.current.UseBuildingPowerButtonClicked());
        string saved = Directory.GetFiles(Path.Combine(Play.DataPath, "ActionLogs"), "E_*_Evening").Single();
        Assert.Contains("before the error", File.ReadAllText(saved));
    }
}

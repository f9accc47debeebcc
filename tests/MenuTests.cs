/*
 * Checks the main menu: its default binds and labels, freeing the cursor, the play, exit and scene
 * buttons, and rebinding a key or mouse button that stays bound after a visit to the dice scene.
 * Each test loads the menu first. The buttons are read through two children: child 0 holds the
 * highlight image and child 1 holds the label text. The last test checks a KeyBind directly
 * against the stub input, stepping frames by hand.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    static string Label(string button)
    {
        return Find(button).transform.GetChild(1).GetComponent<Text>().text;
    }

    static Color Highlight(string button)
    {
        return Find(button).transform.GetChild(0).GetComponent<Image>().color;
    }

    [Fact]
    public void MainMenuFillsDefaultBindsFreesCursorAndPlays()
    {
        EngineLoop.Load("MenuScene");
        // The cursor is locked and hidden first, so a shown state of "None visible" proves the
        // menu freed it.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        string shown = Type("wait 0.05", "show");

        // The default binds, Alpha5 for knockback and Mouse2 for sprint, must be in both
        // KeyBind.Keys and the labels.
        Assert.Equal("Alpha5", KeyBind.Keys["KnockbackKey"].ToString());
        Assert.Equal("Mouse2", KeyBind.Keys["SprintKey"].ToString());
        Assert.Equal("Alpha5", Label("KnockbackKey"));
        Assert.Equal("Mouse2", Label("SprintKey"));
        Assert.Contains("cursor None visible", shown);

        Type("click PlayGame");
        Assert.Equal("DiceScene", EngineLoop.SceneName);
    }

    [Fact]
    public void ExitGameQuits()
    {
        EngineLoop.Load("MenuScene");
        Type("wait 0.05", "click ExitGame");
        Assert.True(EngineLoop.Quitting);
    }

    [Fact]
    public void SceneSelectLoadsDiceAndWormhole()
    {
        EngineLoop.Load("MenuScene");
        Type("wait 0.05", "click LoadDice");
        Assert.Equal("DiceScene", EngineLoop.SceneName);

        EngineLoop.Load("MenuScene");
        Type("wait 0.05", "click LoadWormhole");
        Assert.Equal("WormholeScene", EngineLoop.SceneName);
    }

    [Fact]
    public void RebindsKeyAndMouseAndKeepsThemAcrossScenes()
    {
        EngineLoop.Load("MenuScene");
        // The click's own release of the left button is not taken as the new bind.
        Type("wait 0.05", "click ChangeKey KnockbackKey");
        // The highlight shows the button waiting for a key.
        Color selected = new Color32(196, 171, 249, 255);
        Assert.Equal(selected, Highlight("KnockbackKey"));

        // A lone left modifier is ignored, so the button still waits for a key.
        Type("hold LeftShift", "wait 0.05");
        Assert.Equal("Alpha5", KeyBind.Keys["KnockbackKey"].ToString());
        Assert.Equal(selected, Highlight("KnockbackKey"));

        // Alpha6 pressed while shift is held is taken with the modifier, and the highlight goes
        // once the bind is set.
        Type("press Alpha6", "release LeftShift");
        Assert.Equal("Shift+Alpha6", KeyBind.Keys["KnockbackKey"].ToString());
        Assert.Equal("Shift+Alpha6", Label("KnockbackKey"));
        Assert.NotEqual(selected, Highlight("KnockbackKey"));

        // A mouse button can be bound too.
        Type("click ChangeKey SprintKey", "mouse 1");
        Assert.Equal("Mouse1", Label("SprintKey"));

        // Escape from the dice scene returns to the menu, which must still show both new binds.
        Type("click PlayGame", "wait 0.05", "press Escape", "wait 0.05");
        Assert.Equal("MenuScene", EngineLoop.SceneName);
        Assert.Equal("Shift+Alpha6", Label("KnockbackKey"));
        Assert.Equal("Mouse1", Label("SprintKey"));
    }

    [Fact]
    public void BindIsPressedOnlyWithExactlyItsModifiers()
    {
        EngineLoop.Load("MenuScene");
        KeyBind shiftSix = new KeyBind(KeyCode.Alpha6, false, false, true);
        KeyBind five = new KeyBind(KeyCode.Alpha5, false, false, false);

        // Alpha6 without shift does not match a bind that wants shift.
        Input.Press(KeyCode.Alpha6);
        Assert.False(shiftSix.IsPressed());
        EngineLoop.Frame();

        Input.Hold(KeyCode.LeftShift);
        // Five with shift held fails, because the bind wants no modifier. Shift plus Alpha6 then
        // matches.
        Input.Press(KeyCode.Alpha5);
        Assert.False(five.IsPressed());
        Input.Press(KeyCode.Alpha6);
        Assert.True(shiftSix.IsPressed());
        Input.Release(KeyCode.LeftShift);
        // After the frame ends, the press is over and the bind reads false.
        EngineLoop.Frame();
        Assert.False(shiftSix.IsPressed());
    }
}

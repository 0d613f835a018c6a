/*
 * Drives the level's dialogue with simulated key presses and waits, and checks the DialogueText
 * label, the game state and the main camera. Each test starts on the title scene, where Space
 * loads the level. In the level, E opens a touch point's line while the player stands in it, and
 * Return advances the dialogue once a line has finished typing. Timings assume a typing rate of
 * thirty characters a second, and ReadDialogue from the base class brings the game back to
 * Gameplay.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueTests : GameTest
{
    /// <summary>
    /// The 45 characters of this line need 1.5 s to type at thirty a second.
    /// </summary>
    const string Intro = "You made it to the docks. Use the arrow keys.";

    /// <summary>
    /// Read on every use, so each assertion sees the label as typed at that moment.
    /// </summary>
    static string Text => Find<TextMeshProUGUI>("DialogueText").text;

    [Fact]
    public void IntroTypesAtThirtyCharactersASecondAndChainsToTheEnd()
    {
        Host.Press(KeyCode.Space);
        // The dialogue opens 0.5 s after the level starts; 0.75 s of typing follow.
        Host.Wait(1.25f);
        Assert.Equal(GameState.Dialogue, Game.CurrentGameState);
        // After 0.75 s of typing about 22 characters are shown, and the range leaves room for
        // frame timing.
        Assert.InRange(Text.Length, 20, 25);
        // xUnit takes the expected start first, so this checks that the typed text is a prefix of
        // Intro.
        Assert.StartsWith(Text, Intro);

        Host.Wait(0.45f);
        // This press comes after 1.2 s of typing (36 of 45 characters), while the line is still
        // typing.
        Host.Press(KeyCode.Return);
        Assert.StartsWith(Text, Intro);
        // The mid-typing Return neither completes the line at once nor advances past it.
        Assert.NotEqual(Intro, Text);
        Host.Wait(0.5f);
        // By now 1.7 s of typing has passed, more than the 1.5 s the line needs.
        Assert.Equal(Intro, Text);
        // The field of view narrows to 40 during dialogue and is back at 60 once it closes.
        Assert.Equal(40, Camera.main.fieldOfView);
        // The continue indicator becomes fully opaque only when the line is complete.
        Assert.Equal(1, Find<Image>("ContinueIndicator").color.a);
        Assert.Contains("TextDialogue", Played());

        // The second press comes while the chained line types, and is ignored.
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.Return);
        Host.Wait(1);
        // This 20-character line needs about 0.67 s, so one second is enough to type it fully.
        Assert.Equal("Z punches, X shoots.", Text);
        Host.Press(KeyCode.Return);
        // More lines follow, so this Return keeps the game in Dialogue.
        Assert.Equal(GameState.Dialogue, Game.CurrentGameState);

        ReadDialogue();
        // The dialogue box object is removed when the dialogue ends.
        Assert.Null(Host.Find("DialogueBox"));
        Assert.Equal(60, Camera.main.fieldOfView);
    }

    [Fact]
    public void TouchPointsOpenTheirDialogueOnlyWhilePlayerIsInside()
    {
        Play();
        Transform player = Game.Player, indicator = Host.Find("SignIndicator").transform;
        float indicatorY = indicator.position.y;
        // At the spawn point the player is in no touch point, so E changes nothing.
        Host.Press(KeyCode.E);
        Assert.Equal(GameState.Gameplay, Game.CurrentGameState);

        player.position = new Vector3(-5, 1, 4);
        // One frame lets the trigger register the new position before E is read.
        Host.Frame();
        Host.Press(KeyCode.E);
        Host.Wait(1.5f);
        Assert.Equal("Harbor this way.", Text);
        // The sign's indicator has moved vertically by the time its line is shown.
        Assert.NotEqual(indicatorY, indicator.position.y);
        ReadDialogue();

        player.position = new Vector3(5, 1, 4);
        Host.Frame();
        Host.Press(KeyCode.E);
        // This position lies in another touch point, so E opens a dialogue there too.
        Assert.Equal(GameState.Dialogue, Game.CurrentGameState);
    }

    [Fact]
    public void TheCursorWrapsToTheFirstDialogue()
    {
        Play();
        // The cursor is a private field, so reflection reads it. After the intro it holds 3.
        FieldInfo cursor = typeof(DialogueDirector).GetField("dialogueIndex", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(3, cursor.GetValue(Game.DialogueDirector));
        var shown = new System.Collections.Generic.List<string>();
        // Five lines are activated one after another, and each is read to its end before the next.
        for (int line = 0; line < 5; line++)
        {
            Game.DialogueDirector.ActivateDialogue();
            Host.Wait(2);
            shown.Add(Text);
            ReadDialogue();
        }
        Assert.Equal(new[] { "A crate full of rope.", "Still rope.", "Rope again.", "Harbor this way.", "The pier is clear. Well done." }, shown);
        // After the closing line the cursor has wrapped back to 0.
        Assert.Equal(0, cursor.GetValue(Game.DialogueDirector));
    }

    [Fact]
    public void ASpecificDialogueBeforeTheIntroClosesOnContinue()
    {
        Host.Press(KeyCode.Space);
        // The player is moved right after the level loads, before the intro opens at 0.5 s.
        Game.Player.position = new Vector3(-5, 1, 4);
        Host.Frame();
        Host.Press(KeyCode.E);
        Host.Wait(1.5f);
        Assert.Equal("Harbor this way.", Text);
        Host.Press(KeyCode.Return);
        // A frame passes so that the closing takes effect before the state is checked.
        Host.Frame();
        Assert.Equal(GameState.Gameplay, Game.CurrentGameState);
    }
}

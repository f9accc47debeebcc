/*
 * Loads the inception scene and checks a round: the player takes the rolled slot 1 or 2 in place
 * of that slot's AI, the chaser, Justice and the fail text start hidden, and the state dump lists
 * a tether line from the player to AI3. Y rolls again until the slot changes, which must bring
 * back the old slot's AI and hide the new one.
 */
using UnityEngine;
using Xunit;

public class InceptionTests : SceneTest
{
    [Fact]
    public void RoundTakesTheRolledSlotKeepsTheTetherAndRestarts()
    {
        EngineLoop.Load("InceptionScene");
        Type("wait 0.05");
        InceptionController inception = Get<InceptionController>("InceptionController");
        int slot = inception.playerDice;
        Assert.InRange(slot, 1, 2);
        Assert.Same(Find("Player"), inception.chara[slot]);
        Assert.False(Find("AI" + slot).activeSelf);
        Assert.False(Find("Chaser").activeSelf);
        Assert.False(Find("Justice").activeSelf);
        Assert.False(Find("Text").activeSelf);

        Type("hold W", "wait 0.5", "release W");
        string shown = Type("show");
        Assert.Contains("Tether, (0.00, 0.00, 0.00), line " + Find("Player").transform.position + " to " + Find("AI3").transform.position, shown);

        // Ten tries bound the loop, since a new roll can give the same slot again.
        for (int roll = 0; roll < 10 && inception.playerDice == slot; roll++)
        {
            Type("press Y", "wait 0.05");
        }
        Assert.NotEqual(slot, inception.playerDice);
        Assert.True(Find("AI" + slot).activeSelf);
        Assert.Same(Find("AI" + slot), inception.chara[slot]);
        Assert.False(Find("AI" + inception.playerDice).activeSelf);

        SpaceAndEscape();
    }
}

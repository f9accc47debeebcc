/*
 * Drives the dice scene through the host's text commands and checks what the game does: walking
 * and sprinting, the rebound sprint key, knockback immunity, the two ways to fail, where the
 * fighters walk, the blaster timeline, the one-shot blaster hit and the chaser. Round restarts a
 * round with the player in slot 3 and caches the battle controller and the player. Most tests
 * begin with it, then pass time with "wait" or step frames by hand. Failing is read as the object
 * named Text being active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DiceTests : SceneTest
{
    BattleController battle;
    PlayerController player;

    // A DiceScene round restarted with the player in slot 3.
    void Round(params string[] options)
    {
        // The "wait 0.05" before the click is three frames of the fixed 1/60 s step.
        EngineLoop.Load("DiceScene");
        Type("wait 0.05", "click SetDice 3");
        Type(options);
        // Y restarts the round, so the slot and any extra options given above apply to the round
        // the test checks.
        Type("press Y");
        battle = Get<BattleController>("BattleController");
        player = Get<PlayerController>("Player");
    }

    bool Failed()
    {
        // The fail text is the only sign of failing that these tests read.
        return Find("Text").activeSelf;
    }

    [Fact]
    public void PlayerWalksSprintsOnItsBindAndRunsFromTheCamera()
    {
        Round();
        Vector3 start = player.transform.position;
        // One second of W is 60 frames and should move the player about 6 units along +Z with no
        // sideways drift.
        Type("hold W", "wait 1", "release W");
        Assert.InRange(player.transform.position.z - start.z, 6.0f, 6.5f);
        Assert.InRange(player.transform.position.x - start.x, -0.1f, 0.1f);

        start = player.transform.position;
        // Mouse 2 is the default sprint bind. A sprinting second must cover 9.0 to 9.6 units,
        // about 1.5 times the walk.
        Type("mouse 2", "hold W", "wait 1", "release W");
        Assert.InRange(player.transform.position.z - start.z, 9.0f, 9.6f);
    }

    [Fact]
    public void ReboundSprintKeyFromMenuMakesThePlayerSprint()
    {
        EngineLoop.Load("MenuScene");
        // Rebinds sprint to E in the menu and then plays, so the new bind must still hold once
        // Round reloads the dice scene.
        Type("wait 0.05", "click ChangeKey SprintKey", "press E", "click PlayGame");
        Round();
        // The old Mouse2 bind must no longer set sprint, and E must.
        Type("mouse 2");
        Assert.False(player.sprint);
        Type("press E");
        Assert.True(player.sprint);
    }

    [Fact]
    public void KnockbackKeyMakesThePlayerImmuneForAWhile()
    {
        Round();
        Vector3 start = player.transform.position;
        // A push of (10, 0, 0) for 0.5 s should move the player 10 × 0.5 = 5 units along X, within
        // 0.2.
        player.Knockback(new Vector3(10f, 0f, 0f), 0.5f);
        Type("wait 0.5");
        Assert.InRange(player.transform.position.x - start.x, 4.8f, 5.2f);

        start = player.transform.position;
        // Alpha5 is the default knockback key. After it the same push leaves the position exactly
        // unchanged.
        Type("press Alpha5");
        player.Knockback(new Vector3(10f, 0f, 0f), 0.5f);
        Type("wait 0.5");
        Assert.Equal(start, player.transform.position);

        // By 6.5 s after the key the immunity has ended, so the push moves the player 5 units
        // again.
        Type("wait 6");
        player.Knockback(new Vector3(10f, 0f, 0f), 0.5f);
        Type("wait 0.5");
        Assert.InRange(player.transform.position.x - start.x, 4.8f, 5.2f);
    }

    [Fact]
    public void PlayerFailsOnTwoStacksOrDamageUnderLoweredResistanceAndYResets()
    {
        Round();
        player.Stack();
        Assert.False(Failed());
        // The second stack fails the player.
        player.Stack();
        Assert.True(Failed());

        // Y clears both the failure and the stack count.
        Type("press Y");
        Assert.False(Failed());
        Assert.Equal(0, player.stack);
        // Each kind of damage alone does not fail the player while its resistance is normal.
        player.PhyDamage();
        player.MagicDamage();
        Assert.False(Failed());
        // Lowering magic resistance does not make physical damage fail. Only lowering physical
        // resistance does.
        player.MagicResisDown(1f);
        player.PhyDamage();
        Assert.False(Failed());
        player.PhyResisDown(1f);
        player.PhyDamage();
        Assert.True(Failed());

        Type("press Y");
        // The wait of 1.1 s runs past the 1 passed to ResisDown, so magic damage no longer fails.
        player.ResisDown(1f);
        Type("wait 1.1");
        player.MagicDamage();
        Assert.False(Failed());
    }

    [Fact]
    public void AIsWalkToTheirNodesStopAndFaceOutwardAtOddAndEven()
    {
        Round();
        // After 6.6 s every fighter but slot 3, the player's, must stand within 0.75 of the WayTo
        // node picked by blasterCase and have no target.
        Type("wait 6.6");
        GameObject wayTo = Find("WayTo" + battle.blasterCase);
        for (int i = 1; i < 9; i++)
        {
            if (i != 3)
            {
                Assert.InRange(Flat(Find("AI" + i).transform.position, wayTo.transform.position), 0f, 0.75f);
                Assert.Null(Get<AIController>("AI" + i).target);
            }
        }

        // 0.7 s later the odd fighter AI1 sprints while the even fighter AI4 does not.
        Type("wait 0.7");
        Assert.True(Get<AIController>("AI1").sprint);
        Assert.False(Get<AIController>("AI4").sprint);

        Type("wait 3");
        Transform odd = Find("AI1").transform;
        // AI1 ends at the Odd node one past blasterCase, wrapping at 8: a blasterCase of 7 gives
        // Odd0.
        Assert.InRange(Flat(odd.position, Find("Odd" + (1 + battle.blasterCase) % 8).transform.position), 0f, 0.75f);
        // Atan2(x, z) is the yaw that faces away from the origin, since yaw 0 faces +Z.
        float outward = Mathf.Atan2(odd.position.x, odd.position.z) * Mathf.Rad2Deg;
        // Folds the yaw difference into [-180, 180) so that 359 against -1 counts as 0: (360 % 360
        // + 540) % 360 - 180 = 0.
        Assert.InRange(((odd.eulerAngles.y - outward) % 360f + 540f) % 360f - 180f, -1f, 1f);
    }

    [Fact]
    public void FighterHitTwiceShowsItsMark()
    {
        Round();
        AIController ai = Get<AIController>("AI4");
        // Child 1 of a fighter is its mark, hidden until the second stack.
        Assert.False(ai.transform.GetChild(1).gameObject.activeSelf);
        ai.Stack();
        ai.Stack();
        Assert.True(ai.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void OptionsHighlightAndRestartWithThem()
    {
        Round("click SetVisibility 2");
        // The highlight colour of a chosen option button.
        Color selected = new Color32(196, 171, 249, 255);
        Assert.Equal(selected, Get<Image>("DiceButton3").color);
        Assert.Equal(selected, Get<Image>("VisibilityButton2").color);
        Assert.NotEqual(selected, Get<Image>("DiceButton9").color);

        // Once the restarted round runs, slot 3's AI is inactive and the player object fills
        // chara[3].
        Type("wait 0.05");
        Assert.False(Find("AI3").activeSelf);
        Assert.Same(player.gameObject, battle.chara[3]);
        // With visibility option 2, AI1's mesh and child 2 are hidden, and so is the first dice
        // sprite at the start.
        Assert.False(Find("AI1").transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().enabled);
        Assert.False(Find("AI1").transform.GetChild(2).gameObject.activeSelf);
        Assert.False(Get<SpriteRenderer>("Dice0").enabled);

        // Two seconds on the dice show, and Dice0 shows the sprite named 3, the slot set with
        // SetDice 3.
        Type("wait 2");
        Assert.True(Get<SpriteRenderer>("Dice0").enabled);
        Assert.Equal("3", Get<SpriteRenderer>("Dice0").sprite.name);
        Assert.True(Get<SpriteRenderer>("Dice5").enabled);
    }

    [Fact]
    public void BlastersFireOnTheTimelineAndFailAPlayerStandingInOne()
    {
        Round();
        int c = battle.blasterCase;
        List<string> fired = new List<string>();
        float[] alpha = new float[9];
        // Steps 25 s frame by frame, 1500 frames, so that each blaster's fade can be read after
        // every frame.
        for (int frame = 1; frame <= 25 * 60; frame++)
        {
            if (frame == 4 * 60)
            {
                // At 4 s the player is put on the blaster of the first firing, which comes at 4.5
                // s.
                player.transform.position = Find("Blaster" + c % 4).transform.position;
            }
            EngineLoop.Frame();
            for (int i = 0; i < 9; i++)
            {
                // A rise in the alpha of a blaster's first child is logged as a firing, with
                // battle.timer rounded to 0.1 s.
                float a = Find("Blaster" + i).transform.GetChild(0).GetComponent<MeshRenderer>().material.color.a;
                if (a > alpha[i])
                {
                    fired.Add(System.Math.Round(battle.timer, 1) + ":" + i);
                }
                alpha[i] = a;
            }
            if (frame == 5 * 60)
            {
                // By 5 s the 4.5 s blast must have failed the player.
                Assert.True(Failed());
            }
        }
        // Firings come every 2.2 s from 4.5 s, in two cycles of four pairs followed by blaster 8
        // alone, marked -1.
        string[] expected = { "4.5", "6.7", "8.9", "11.1", "13.3", "15.5", "17.7", "19.9", "22.1", "24.3" };
        int[] blaster = { c, c + 1, c + 2, c + 3, -1, c, c + 1, c + 2, c + 3, -1 };
        List<string> want = new List<string>();
        for (int k = 0; k < expected.Length; k++)
        {
            if (blaster[k] == -1)
            {
                want.Add(expected[k] + ":8");
                continue;
            }
            // Each firing lights blaster n % 4 and the one four above it. With c = 2, the third
            // firing is 4 % 4 = 0, so blasters 0 and 4 at 8.9.
            int first = blaster[k] % 4;
            want.Add(expected[k] + ":" + first);
            want.Add(expected[k] + ":" + (first + 4));
        }
        // Sorting both lists makes the comparison ignore the order of firings within a frame.
        fired.Sort(System.StringComparer.Ordinal);
        want.Sort(System.StringComparer.Ordinal);
        Assert.Equal(want, fired);
    }

    [Fact]
    public void BlasterHitsOnlyInItsFirstTenthOfASecond()
    {
        Round();
        DamageZoneController zone = battle.bdz[0];
        zone.OnEffect();
        Type("wait 0.2");
        // The player steps into a zone that fired 0.2 s earlier and must not fail.
        player.transform.position = zone.transform.position;
        Type("wait 0.2");
        Assert.False(Failed());

        // A fresh firing with the player inside fails within 0.05 s.
        zone.OnEffect();
        Type("wait 0.05");
        Assert.True(Failed());
    }

    [Fact]
    public void ChaserTeleportsBehindFighterOneThenHitsWithOddAndEvenAttacks()
    {
        Round();
        // At 10.9 s the chaser must be active and 2 units behind the fighter in chara[1], along
        // that fighter's forward.
        Type("wait 10.9");
        Transform first = battle.chara[1].transform;
        Transform chaser = Find("Chaser").transform;
        Assert.True(chaser.gameObject.activeSelf);
        Assert.InRange(Flat(chaser.position, first.position - first.forward * 2f), 0f, 0.01f);

        // The odd attack is up by 12.0 s. The even attack is up by 13.4 s, when the chaser is
        // hidden again.
        Type("wait 1.1");
        Assert.True(Find("OddAttack").activeSelf);
        Type("wait 1.4");
        Assert.True(Find("EvenAttack").activeSelf);
        Assert.False(chaser.gameObject.activeSelf);
    }

    [Fact]
    public void EscapeReturnsToMenuAndSpaceFreesTheCursor()
    {
        Round();
        Type("wait 0.05");
        SpaceAndEscape();
    }
}

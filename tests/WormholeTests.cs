/*
 * Drives a scripted round of the wormhole scene and checks its timeline, mechanics and controls.
 * Round loads the scene, clicks one choice for each option, presses Y to start and keeps the
 * WormholeController that all tests read. Until steps frames until that controller's timer reaches
 * a given time, so checkpoints are round-time instants. Cast reads a cast bar's label, and Near
 * compares positions on the horizontal plane only. Several tests call controller methods directly
 * to exercise one mechanic on its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WormholeTests : SceneTest
{
    /// <summary>
    /// Set only by Round, so each test calls Round before touching it.
    /// </summary>
    WormholeController wormhole;

    void Round()
    {
        EngineLoop.Load("WormholeScene");
        // The first short wait lets the scene start before the buttons are clicked, and Y comes
        // last, after all four options are set.
        Type("wait 0.05", "click SetDice 2", "click SetBoss 1", "click SetVoid 2", "click SetVisibility 1", "press Y");
        wormhole = Get<WormholeController>("WormholeController");
    }

    // Waits until the round's timer passes the given time.
    void Until(float time)
    {
        // Steps whole frames, so the timer ends at or just past the target, and the loop only ends
        // once the timer reaches it.
        while (wormhole.timer < time)
        {
            EngineLoop.Frame();
        }
    }

    string Cast(int bar)
    {
        // The label is the bar's first child; null for an inactive label lets tests tell a hidden
        // bar from one showing text.
        Text name = Find("Cast" + bar).transform.GetChild(0).GetComponent<Text>();
        return name.gameObject.activeInHierarchy ? name.text : null;
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        // Flat ignores y, so a height difference never fails this check.
        Assert.InRange(Flat(expected, actual), 0f, tolerance);
    }

    [Fact]
    public void RoundRunsItsTimelineWithTheChosenOptions()
    {
        Round();
        // Each chosen button should show this color; the loop checks the four buttons matching the
        // clicked options.
        Color selected = new Color32(196, 171, 249, 255);
        foreach (string button in new[] { "DiceButton2", "BossButton1", "VoidButton2", "VisibilityButton1" })
        {
            Assert.Equal(selected, Get<Image>(button).color);
        }
        Type("wait 0.05");
        // The player takes slot 2 of chara, and the AI object for that slot stays inactive.
        Assert.Same(Find("Player"), wormhole.chara[2]);
        Assert.False(Find("AI2").activeSelf);

        Until(2.8f);
        Near(new Vector3(18f, 0f, 18f), Find("Chaser").transform.position);
        Assert.False(Find("Justice").activeSelf);
        Until(3.8f);
        Near(new Vector3(-18f, 0f, 18f), Find("Justice").transform.position);
        Assert.Equal("리미트 해제", Cast(1));
        Until(5.8f);
        Assert.Equal("시스템 연결", Cast(2));
        Until(8.9f);
        Assert.Equal("참회의 방", Cast(0));
        Assert.False(Find("Chakram0").activeSelf);
        Until(9.5f);
        Assert.True(Get<SpriteRenderer>("Dice0").enabled);
        Assert.Equal("2", Get<SpriteRenderer>("Dice0").sprite.name);
        Assert.True(Find("Chakram0").activeSelf && Find("Chakram1").activeSelf);
        Until(11.6f);
        Assert.Equal("광선 차크람", Cast(3));
        Until(14.1f);
        Near(new Vector3(-12.45f, 0f, 5.21f), Find("Void0").transform.position);
        Near(new Vector3(12.45f, 0f, -5.21f), Find("Void1").transform.position);
        Until(14.8f);
        Assert.Equal("슈퍼점프", Cast(2));
        Until(17.3f);
        Assert.True(Find("ChakramAttack0").activeSelf && Find("ChakramAttack1").activeSelf);
        Assert.False(Find("Chakram0").activeSelf);

        Until(18.4f);
        // Sampled before the landing, so the later check uses the target held at that moment.
        Vector3 landing = Get<JusticeController>("Justice").jumpTarget;
        Until(19.7f);
        Near(landing, Find("Justice").transform.position);
        Assert.True(Find("JumpAttack").activeSelf);
        Until(20f);
        Assert.Equal("십자 성례", Cast(0));
        Until(21.1f);
        Assert.True(Find("RayAttack").activeSelf);
        Until(23.5f);
        // Exact equality, compared again later with 0.08 as the void shrinks.
        Assert.Equal(0.17f, Find("Void0").transform.localScale.x);
        Until(25.7f);
        Assert.True(Find("HolyCross0").activeSelf && Find("HolyCross1").activeSelf);
        Until(27.6f);
        Assert.Equal(0.08f, Find("Void0").transform.localScale.x);
        Until(31.9f);
        Assert.False(Find("Void0").activeSelf);
        Assert.False(Find("Text2").activeSelf);
        Until(35.1f);
        Assert.False(Find("Justice").activeSelf);
        Assert.True(Find("Text2").activeSelf);
    }

    [Fact]
    public void ChaserAttacksFightersOneToEight()
    {
        Round();
        // Round times when the chaser should sit behind fighters 1, 3, 5 and 7, the indices 2k+1
        // for k from 0 to 3.
        float[] teleports = { 17.52f, 21.82f, 26.12f, 30.22f };
        for (int k = 0; k < 4; k++)
        {
            Until(teleports[k]);
            Transform fighter = wormhole.chara[2 * k + 1].transform;
            // Expected spot is 2 units behind the fighter along its facing, with a wider tolerance
            // than the default 0.01.
            Near(fighter.position - fighter.forward * 2f, Find("Chaser").transform.position, 0.4f);
        }
        Until(32.9f);
        Assert.True(Find("EvenAttack").activeSelf);
        Assert.False(Find("Chaser").activeSelf);
    }

    [Fact]
    public void VoidExplodesOnlyWhenNobodyStandsInIt()
    {
        Round();
        VoidController empty = Find("Void0").GetComponent<VoidController>();
        VoidController occupied = Find("Void1").GetComponent<VoidController>();
        // Init runs before moving the voids and before OnEffect, for both voids.
        empty.Init();
        occupied.Init();
        empty.transform.position = new Vector3(30f, 0f, 30f);
        occupied.transform.position = Find("Player").transform.position;
        empty.OnEffect();
        occupied.OnEffect();
        // After a quarter second only the void with nobody in it should show its explosion.
        Type("wait 0.25");
        Assert.True(Find("Explosion0").activeInHierarchy);
        Assert.False(Find("Explosion1").activeInHierarchy);
    }

    [Fact]
    public void SuperJumpLandsOnTheFarthestFighterAndSparesIt()
    {
        Round();
        Type("wait 0.05");
        JusticeController justice = Find("Justice").GetComponent<JusticeController>();
        Find("Justice").SetActive(true);
        justice.transform.position = new Vector3(-18f, 0f, 18f);
        Vector3 cameraAt = justice.cameraT.position;
        // Stacks fighters 1 to 8 at the origin, about 25.5 from Justice; far then sits about 39.6
        // away (dx 28, dz 28) and beside about 38.9, so far is the farthest.
        for (int i = 1; i < 9; i++)
        {
            wormhole.chara[i].transform.position = new Vector3(0f, 0f, 0f);
        }
        GameObject far = wormhole.chara[6];
        GameObject beside = wormhole.chara[7];
        far.transform.position = new Vector3(10f, 0f, -10f);
        beside.transform.position = new Vector3(9f, 0f, -10f);

        justice.SuperJump(wormhole.chara);
        Assert.Same(far, justice.targetChara);
        Type("wait 1.3");
        Assert.False(Find("JumpAttack").activeSelf);
        Type("wait 0.1");
        Near(far.transform.position, justice.transform.position);
        // The target is left with stack 0, while its neighbour one unit away gets 2 and shows its
        // second child.
        Assert.Equal(0, far.GetComponent<AIController>().stack);
        Assert.Equal(2, beside.GetComponent<AIController>().stack);
        Assert.True(beside.transform.GetChild(1).gameObject.activeSelf);

        // The camera moves during the landing and is back at its start 0.6 s later.
        Assert.NotEqual(cameraAt, justice.cameraT.position);
        Type("wait 0.6");
        Assert.Equal(cameraAt, justice.cameraT.position);
    }

    [Fact]
    public void RayTurnsToTheFarthestFighterAndFlashesFiveTimes()
    {
        Round();
        Type("wait 4");
        JusticeController justice = Find("Justice").GetComponent<JusticeController>();
        // With Justice at (-18,0,18) as in the timeline, the offset to this fighter is (36,-36),
        // giving the expected yaw of 135 degrees.
        wormhole.chara[4].transform.position = new Vector3(18f, 0f, -18f);
        justice.ApocalypticRay(wormhole.chara);
        Assert.Same(wormhole.chara[4], justice.targetChara);
        Assert.Equal(135f, justice.transform.eulerAngles.y, 1);

        int flashes = 0;
        float last = 0f;
        // Six seconds at 60 frames; a flash is any rise of alpha by more than 0.5 between frames.
        for (int frame = 0; frame < 6 * 60; frame++)
        {
            EngineLoop.Frame();
            float alpha = Find("RayAttack").transform.GetChild(0).GetComponent<MeshRenderer>().material.color.a;
            if (alpha > last + 0.5f)
            {
                flashes++;
            }
            last = alpha;
        }
        Assert.Equal(5, flashes);
        Assert.False(Find("RayAttack").activeSelf);
    }

    [Fact]
    public void CastBarGrowsAndEndsAfterItsDuration()
    {
        Round();
        CastingController bar = Get<CastingController>("Cast3");
        // A one-second cast: the gauge grows between 0.3 and 0.8 s, and by 1.1 s the label is
        // hidden and on is false.
        bar.StartCasting("test", 1f);
        Type("wait 0.3");
        float early = bar.gauge.transform.localScale.x;
        Type("wait 0.5");
        Assert.True(bar.gauge.transform.localScale.x > early);
        Assert.Equal("test", Cast(3));
        Type("wait 0.3");
        Assert.Null(Cast(3));
        Assert.False(bar.on);
    }

    [Fact]
    public void YEscapeAndSpaceWork()
    {
        Round();
        Until(10f);
        // Y mid-round restarts it, putting the timer back near zero and hiding the chakram.
        Type("press Y", "wait 0.05");
        Assert.InRange(wormhole.timer, 0f, 0.1f);
        Assert.False(Find("Chakram0").activeSelf);
        SpaceAndEscape();
    }
}

/*
 * Runs a scripted, time-driven encounter: a timer counts seconds since the last reset, and each
 * frame Update fires every timed event whose threshold has passed. Each event fires once because a
 * flag is set when it runs. Those events move the bosses, start cast bars, place and detonate
 * hazards, and retarget the eight AI characters toward named waypoints. Init rolls the random
 * layout cases from the chosen options and resets every actor and the timer, so pressing Y replays
 * the whole sequence. The Set methods are UI handlers that store an option and highlight its
 * button; their values only take effect at the next Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WormholeController : MonoBehaviour
{
    /// <summary>
    /// The character slot (1 to 8) the player takes over for this run; Init either rolls it or
    /// copies it from optionDice.
    /// </summary>
    public int playerDice;
    /// <summary>
    /// bossCase, voidCase and chakramCase are each 1 or 2, and each picks one of two mirrored
    /// layouts for the bosses, voids and chakrams.
    /// </summary>
    int bossCase;
    int voidCase;
    int chakramCase;
    /// <summary>
    /// 1 shows the AI characters' models and their third child object; any other value hides them.
    /// It is read only in Init.
    /// </summary>
    int visibility;
    
    /// <summary>
    /// For each option the highest value means random: 9 for dice, 3 for boss and void. Init
    /// resolves it into the matching case field.
    /// </summary>
    public int optionDice;
    public int optionBoss;
    public int optionVoid;
    
    /// <summary>
    /// Seconds since the last Init. Every timed event in Update compares against it, so zeroing it
    /// restarts the timeline.
    /// </summary>
    public float timer;
    public int step;

    GameObject player;
    /// <summary>
    /// chara[0] is the player and chara[1..8] are the AI characters. During a run, the slot at
    /// playerDice is replaced by the player.
    /// </summary>
    public GameObject[] chara;
    /// <summary>
    /// Index 0 is left null; only ac[1..8] are filled, one for each AI character in chara.
    /// </summary>
    AIController[] ac;
    /// <summary>
    /// Nine sprite markers that are shown together and hidden together. Only d[0]'s sprite changes,
    /// to show the player's number.
    /// </summary>
    public GameObject[] d;
    public Sprite[] sp;

    public GameObject alexander;
    public GameObject justice;
    public GameObject chaser;
    public GameObject[] chakrams;
    public GameObject[] voids;

    /// <summary>
    /// Expected layout of AINodes' children: child 0 holds 8 start points; children 1, 2, 3 and 5
    /// hold 4 nodes each; children 4, 6 and 7 hold 2 each.
    /// </summary>
    public GameObject AINodes;
    GameObject[] initPosition;
    GameObject[] voidTarget1;
    GameObject[] voidTarget2;
    GameObject[] voidTarget3;
    GameObject[] voidWait;
    GameObject[] wayTo;
    GameObject[] afterJump;
    GameObject[] afterAll;
    public GameObject center;
    public GameObject[] casting;

    /// <summary>
    /// One-shot guards for the timeline, indexed by event. The index numbers only identify events
    /// and do not set their order.
    /// </summary>
    bool[] flags;
    Color32 normal = new Color32(255, 255, 255, 255);
    Color32 selected = new Color32(196, 171, 249, 255);
    /// <summary>
    /// Buttons 0 to 8 are the dice choices, 9 to 11 the boss choices, 12 to 14 the void choices,
    /// and 15 to 16 the visibility choices.
    /// </summary>
    public GameObject[] buttons;
    public GameObject text;
    public GameObject text2;

    private void Start()
    {
        // The defaults select random dice, boss and void options and visible characters. They must
        // be set before Init, which reads them.
        SetDice(9);
        SetBoss(3);
        SetVoid(3);
        SetVisibility(1);

        // Default bindings are only created when no table exists yet, so bindings made earlier are
        // kept.
        if (KeyBind.Keys == null)
        {
            KeyBind.Keys = new Dictionary<string, KeyBind>();
            KeyBind.Keys.Add("KnockbackKey", new KeyBind(KeyCode.Alpha5, false, false, false));
            KeyBind.Keys.Add("SprintKey", new KeyBind(2, false, false, false));
        }
        
        flags = new bool[1000];

        initPosition = new GameObject[8];
        voidTarget1 = new GameObject[4];
        voidTarget2 = new GameObject[4];
        voidTarget3 = new GameObject[4];
        voidWait = new GameObject[2];
        wayTo = new GameObject[4];
        afterJump = new GameObject[2];
        afterAll = new GameObject[2];

        // Children are found by index, so reordering AINodes' hierarchy would silently retarget
        // every movement below.
        for (int i = 0; i < 8; i++)
        {
            initPosition[i] = AINodes.transform.GetChild(0).transform.GetChild(i).gameObject;
        }

        for (int i = 0; i < 4; i++)
        {
            voidTarget1[i] = AINodes.transform.GetChild(1).transform.GetChild(i).gameObject;
            voidTarget2[i] = AINodes.transform.GetChild(2).transform.GetChild(i).gameObject;
            voidTarget3[i] = AINodes.transform.GetChild(3).transform.GetChild(i).gameObject;
            wayTo[i] = AINodes.transform.GetChild(5).transform.GetChild(i).gameObject;
        }

        for (int i = 0; i < 2; i++)
        {
            voidWait[i] = AINodes.transform.GetChild(4).transform.GetChild(i).gameObject;
            afterJump[i] = AINodes.transform.GetChild(6).transform.GetChild(i).gameObject;
            afterAll[i] = AINodes.transform.GetChild(7).transform.GetChild(i).gameObject;
        }

        ac = new AIController[9];

        // Starts at 1 because chara[0] is the player and has no AIController.
        for(int i = 1; i < 9; i++)
        {
            ac[i] = chara[i].GetComponent<AIController>();
        }

        player = chara[0];

        // Must run last: Init uses ac, chara and player, which are filled above.
        Init();
    }

    void Update()
    {
        timer += Time.deltaTime;

        // Restarts the encounter and applies any option changed since the last run.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            Init();
        }

        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("MenuScene");
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        // The cursor stays free while Space or Escape is held; otherwise it is locked and hidden
        // every frame.
        if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Escape))
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        else
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        // Fires on the first frame after Init, once deltaTime makes the timer positive. The AI
        // character in the player's slot is hidden and the slot now points at the player, so later
        // attacks aimed at that number hit the player.
        if (timer > 0 && !flags[1])
        {
            flags[1] = true;
            chaser.SetActive(false);
            justice.SetActive(false);
            chara[playerDice].SetActive(false);
            chara[playerDice] = player;
        }

        // Case 1 puts the chaser in the +x/+z corner facing inward, and case 2 mirrors it to -x.
        // Justice appears a second later in the opposite corner.
        if (timer > 2.7 && !flags[10])
        {
            flags[10] = true;
            chaser.SetActive(true);

            if (bossCase == 1)
            {
                chaser.transform.position = new Vector3(18f, 0.05f, 18f);
                chaser.transform.eulerAngles = new Vector3(0, -135, 0);
            }

            else if (bossCase == 2)
            {
                chaser.transform.position = new Vector3(-18f, 0.05f, 18f);
                chaser.transform.eulerAngles = new Vector3(0, 135, 0);
            }
        }

        if (timer > 3.7 && !flags[20])
        {
            flags[20] = true;
            justice.SetActive(true);

            if (bossCase == 1)
            {
                justice.transform.position = new Vector3(-18f, 0.05f, 18f);
                justice.transform.eulerAngles = new Vector3(0, 135, 0);
            }

            else if (bossCase == 2)
            {
                justice.transform.position = new Vector3(18f, 0.05f, 18f);
                justice.transform.eulerAngles = new Vector3(0, -135, 0);
            }
        }

        // Cast bars are labelled and timed only by these strings and durations; the actual effects
        // are triggered by separate events further down.
        if (timer > 3.7 && !flags[30])
        {
            flags[30] = true;
            casting[1].GetComponent<CastingController>().StartCasting("리미트 해제", 1.7f);
        }

        if (timer > 5.7 && !flags[40])
        {
            flags[40] = true;
            casting[2].GetComponent<CastingController>().StartCasting("시스템 연결", 2.7f);
        }

        if (timer > 8.8 && !flags[45])
        {
            flags[45] = true;
            casting[0].GetComponent<CastingController>().StartCasting("참회의 방", 2.6f);
            chaser.SetActive(false);
        }

        // sp is indexed from zero while dice run 1 to 8. For example, playerDice 3 shows sp[2].
        if (timer > 9.4 && !flags[50])
        {
            flags[50] = true;
            d[0].GetComponent<SpriteRenderer>().sprite = sp[playerDice - 1];
            
            for(int i = 0; i < 9; i++)
            {
                d[i].GetComponent<SpriteRenderer>().enabled = true;
            }

            // Both chakrams start at the player's current position. Case 1 gives them +z and +x
            // vectors of length 25, and case 2 the negated pair.
            if (chakramCase == 1)
            {
                chakrams[0].GetComponent<ChakramController>().SetChakram(player.transform.position, new Vector3(0, 0, 25));
                chakrams[1].GetComponent<ChakramController>().SetChakram(player.transform.position, new Vector3(25, 0, 0));
            }
            else if (chakramCase == 2)
            {
                chakrams[0].GetComponent<ChakramController>().SetChakram(player.transform.position, new Vector3(0, 0, -25));
                chakrams[1].GetComponent<ChakramController>().SetChakram(player.transform.position, new Vector3(-25, 0, 0));
            }
        }

        // Each AI character i walks to start point i-1, so ac[1] goes to initPosition[0] and so on
        // through ac[8].
        if (timer > 10.7 && !flags[51])
        {
            flags[51] = true;
            ac[1].target = initPosition[0];
            ac[2].target = initPosition[1];
            ac[3].target = initPosition[2];
            ac[4].target = initPosition[3];
            ac[5].target = initPosition[4];
            ac[6].target = initPosition[5];
            ac[7].target = initPosition[6]; 
            ac[8].target = initPosition[7];
        }

        if (timer > 11.5 && !flags[59])
        {
            flags[59] = true;
            casting[3].GetComponent<CastingController>().StartCasting("광선 차크람", 5.7f);
        }

        // The two voids are placed at points mirrored through the origin. Case 2 flips the sign of
        // each x, which swaps the sides they sit on.
        if (timer > 14f && !flags[60])
        {
            flags[60] = true;
            voids[0].GetComponent<VoidController>().Init();
            voids[1].GetComponent<VoidController>().Init();

            if (voidCase == 1)
            {
                voids[0].transform.position = new Vector3(12.45f, 0f, 5.21f);
                voids[1].transform.position = new Vector3(-12.45f, 0, -5.21f);
            }

            else if (voidCase == 2)
            {
                voids[0].transform.position = new Vector3(-12.45f, 0f, 5.21f);
                voids[1].transform.position = new Vector3(12.45f, 0, -5.21f);
            }
        }

        if (timer > 14.7 && !flags[65])
        {
            flags[65] = true;
            casting[2].GetComponent<CastingController>().StartCasting("슈퍼점프", 3.6f);
        }

        if (timer > 17.2 && !flags[70])
        {
            flags[70] = true;
            chakrams[0].GetComponent<ChakramController>().ChakramAttack();
            chakrams[1].GetComponent<ChakramController>().ChakramAttack();
            
            for (int i = 0; i < 9; i++)
            {
                d[i].GetComponent<SpriteRenderer>().enabled = false;
            }
        }

        // From here on, the chaser alternates between characters 1 to 8 in order: odd numbers get
        // Teleport and then OddAttack, even numbers get EvenAttack.
        if (timer > 17.5 && !flags[72])
        {
            flags[72] = true;
            chaser.GetComponent<ChaserController>().Teleport(chara[1]);

            // Only one of characters 5 and 6 is sent to a void, chosen by voidCase, while
            // characters 7 and 8 wait at the two wait nodes.
            if (voidCase == 1)
            {
                ac[5].target = voidTarget1[0];
                ac[7].target = voidWait[0];
                ac[8].target = voidWait[1];
            }

            else if (voidCase == 2)
            {
                ac[6].target = voidTarget1[3];
                ac[7].target = voidWait[0];
                ac[8].target = voidWait[1];
            }
        }

        if (timer > 18.3 && !flags[80])
        {
            flags[80] = true;
            // Justice receives the whole chara array, which at this point includes the player in
            // its slot.
            justice.GetComponent<JusticeController>().SuperJump(chara);
            ac[3].target = afterJump[0];
            ac[4].target = afterJump[1];
        }

        if (timer > 18.6 && !flags[82])
        {
            flags[82] = true;
            chaser.GetComponent<ChaserController>().OddAttack(chara[1]);
        }

        // Index 88 is checked before index 84; this is harmless because each event depends only on
        // its own timer threshold.
        if (timer > 19.9 && !flags[88])
        {
            flags[88] = true;
            casting[0].GetComponent<CastingController>().StartCasting("십자 성례", 5.7f);
        }

        if (timer > 20.1 && !flags[84])
        {
            flags[84] = true;
            chaser.GetComponent<ChaserController>().EvenAttack(chara[2]);
        }

        if (timer > 21f && !flags[90])
        {
            flags[90] = true;
            justice.GetComponent<JusticeController>().ApocalypticRay(chara);
        }

        if (timer > 21.8 && !flags[100])
        {
            flags[100] = true;
            chaser.GetComponent<ChaserController>().Teleport(chara[3]);
        }

        if (timer > 22.9 && !flags[110])
        {
            flags[110] = true;
            chaser.GetComponent<ChaserController>().OddAttack(chara[3]);
        }

        // The first void detonation. level2 follows 0.2 s later, and the two sprinters are routed
        // back to their start points in the steps after.
        if (timer > 23.2 && !flags[115])
        {
            flags[115] = true;
            voids[0].GetComponent<VoidController>().OnEffect();
            voids[1].GetComponent<VoidController>().OnEffect();
            ac[1].target = wayTo[0];
            ac[2].target = wayTo[1];
            ac[5].Sprint();
            ac[6].Sprint();
        }

        if (timer > 23.4 && !flags[117])
        {
            flags[117] = true;
            voids[0].GetComponent<VoidController>().level2();
            voids[1].GetComponent<VoidController>().level2();

            // The void-side sprinter heads home directly. The other one first passes wayTo and is
            // redirected to its start point at 23.8.
            if (voidCase == 1)
            {
                ac[5].target = initPosition[0];
                ac[6].target = wayTo[1];
            }

            else if (voidCase == 2)
            {
                ac[5].target = wayTo[0];
                ac[6].target = initPosition[1];
            }
        }

        if (timer > 23.8 && !flags[118])
        {
            flags[118] = true;

            if (voidCase == 1)
            {
                ac[6].target = initPosition[1];
            }
            else if (voidCase == 2)
            {
                ac[5].target = initPosition[0];
            }
            
            // Characters 7 and 8 take the second set of void nodes: nodes 0 and 1 in case 1, nodes
            // 2 and 3 in case 2.
            if (voidCase == 1)
            {
                ac[7].target = voidTarget2[0];
                ac[8].target = voidTarget2[1];
            }

            else if (voidCase == 2)
            {
                ac[7].target = voidTarget2[2];
                ac[8].target = voidTarget2[3];
            }
        }

        if (timer > 24.4 && !flags[120])
        {
            flags[120] = true;
            ac[1].target = voidWait[0];
            ac[2].target = voidWait[1];
            ac[3].target = wayTo[2];
            ac[4].target = wayTo[3];
            chaser.GetComponent<ChaserController>().EvenAttack(chara[4]);
        }

        if (timer > 25.6 && !flags[125])
        {
            flags[125] = true;
            ac[3].target = voidWait[0];
            ac[4].target = voidWait[1];
            alexander.GetComponent<AlexanderController>().HolyCross();
        }

        if (timer > 26.1 && !flags[130])
        {
            flags[130] = true;
            chaser.GetComponent<ChaserController>().Teleport(chara[5]);
        }

        if (timer > 27.2 && !flags[140])
        {
            flags[140] = true;
            chaser.GetComponent<ChaserController>().OddAttack(chara[5]);
        }

        // The second detonation, raised to level3 0.2 s later. The third detonation at 31.6 is
        // followed by both voids being deactivated at 31.8.
        if (timer > 27.3 && !flags[145])
        {
            flags[145] = true;
            voids[0].GetComponent<VoidController>().OnEffect();
            voids[1].GetComponent<VoidController>().OnEffect();
            ac[7].Sprint();
            ac[8].Sprint();
        }

        if (timer > 27.5 && !flags[147])
        {
            flags[147] = true;
            voids[0].GetComponent<VoidController>().level3();
            voids[1].GetComponent<VoidController>().level3();
        }

        if (timer > 27.9 && !flags[148])
        {
            flags[148] = true;
            ac[7].target = wayTo[2];
            ac[8].target = wayTo[3];

            // Characters 1 and 2 take the third set of void nodes, split by voidCase in the same
            // way as the second set.
            if (voidCase == 1)
            {
                ac[1].target = voidTarget3[0];
                ac[2].target = voidTarget3[1];
            }

            else if (voidCase == 2)
            {
                ac[1].target = voidTarget3[2];
                ac[2].target = voidTarget3[3];
            }
        }

        if (timer > 28.7 && !flags[150])
        {
            flags[150] = true;
            chaser.GetComponent<ChaserController>().EvenAttack(chara[6]);
            ac[7].target = initPosition[2];
            ac[8].target = initPosition[3];
        }

        if (timer > 28.9 && !flags[151])
        {
            flags[151] = true;
            ac[5].target = voidWait[0];
            ac[6].target = voidWait[1];
        }

        if (timer > 30.2 && !flags[160])
        {
            flags[160] = true;
            chaser.GetComponent<ChaserController>().Teleport(chara[7]);
        }

        if (timer > 31.3 && !flags[170])
        {
            flags[170] = true;
            chaser.GetComponent<ChaserController>().OddAttack(chara[7]);
        }

        if (timer > 31.5 && !flags[171])
        {
            flags[171] = true;
            ac[7].target = afterAll[0];
            ac[8].target = afterAll[1];
        }

        if (timer > 31.6 && !flags[175])
        {
            flags[175] = true;
            voids[0].GetComponent<VoidController>().OnEffect();
            voids[1].GetComponent<VoidController>().OnEffect();
        }

        if (timer > 31.8 && !flags[177])
        {
            flags[177] = true;
            voids[0].SetActive(false);
            voids[1].SetActive(false);
        }

        // All AI characters converge on the center, with 7 and 8 arriving later after their final
        // waypoints.
        if (timer > 32f && !flags[178])
        {
            flags[178] = true;
            ac[1].target = center;
            ac[2].target = center;
            ac[3].target = center;
            ac[4].target = center;
            ac[5].target = center;
            ac[6].target = center;
        }

        if (timer > 32.4 && !flags[179])
        {
            flags[179] = true;
            ac[7].target = center;
        }

        if (timer > 32.8 && !flags[180])
        {
            flags[180] = true;
            chaser.GetComponent<ChaserController>().EvenAttack(chara[8]);
            ac[8].target = center;
        }

        // Ends the sequence by hiding Justice and showing the closing text; Init hides that text
        // again.
        if (timer > 35f && !flags[190])
        {
            flags[190] = true;
            justice.SetActive(false);
            text2.SetActive(true);
        }

        if (timer > 1000f && !flags[999]) {
            flags[999] = true;
        }
    }

    /// <summary>
    /// a must be 1 to 9; any other value throws on buttons[a - 1]. All nine dice buttons are reset
    /// before the chosen one is highlighted, so only one stays marked.
    /// </summary>
    public void SetDice(int a)
    {
        optionDice = a;

        for (int i = 0; i < 9; i++)
        {
            buttons[i].GetComponent<Image>().color = normal;
        }

        buttons[a - 1].GetComponent<Image>().color = selected;
    }

    /// <summary>
    /// a must be 1 to 3, which maps to buttons 9 to 11; for example, 3 (random) highlights
    /// buttons[11].
    /// </summary>
    public void SetBoss(int a)
    {
        optionBoss = a;

        for (int i = 9; i < 12; i++)
        {
            buttons[i].GetComponent<Image>().color = normal;
        }

        buttons[9 + a - 1].GetComponent<Image>().color = selected;
    }

    /// <summary>
    /// a must be 1 to 3, which maps to buttons 12 to 14.
    /// </summary>
    public void SetVoid(int a)
    {
        optionVoid = a;

        for (int i = 12; i < 15; i++)
        {
            buttons[i].GetComponent<Image>().color = normal;
        }

        buttons[12 + a - 1].GetComponent<Image>().color = selected;
    }

    /// <summary>
    /// a must be 1 or 2, which maps to buttons 15 to 16.
    /// </summary>
    public void SetVisibility(int a)
    {
        visibility = a;

        for (int i = 15; i < 17; i++)
        {
            buttons[i].GetComponent<Image>().color = normal;
        }

        buttons[15 + a - 1].GetComponent<Image>().color = selected;
    }

    /// <summary>
    /// Resolves the options into cases and returns every actor, hazard, marker and cast bar to its
    /// starting state. It zeroes the timer last, so the timeline replays from the next frame.
    /// </summary>
    void Init()
    {
        if (optionDice == 9)
        {
            // The integer Random.Range excludes its upper bound, so this yields 1 to 8, matching
            // the AI character slots.
            playerDice = Random.Range(1, 9);
        }

        else
        {
            playerDice = optionDice;
        }

        if (optionBoss == 3)
        {
            // Yields 1 or 2, the same range as an explicit boss choice.
            bossCase = Random.Range(1, 3);
        }

        else
        {
            bossCase = optionBoss;
        }

        if (optionVoid == 3)
        {
            voidCase = Random.Range(1, 3);
        }

        else
        {
            voidCase = optionVoid;
        }

        // Unlike the other cases, the chakram layout has no option and is always rolled.
        chakramCase = Random.Range(1, 3);

        // A fresh array clears every one-shot guard, so all timed events can fire again, including
        // the player swap.
        flags = new bool[1000];
        player.GetComponent<PlayerController>().Init();

        for (int i = 1; i < 9; i++)
        {
            // Restores each slot from its AIController, undoing the previous run's replacement of
            // one slot by the player.
            chara[i] = ac[i].gameObject;
            ac[i].Init();
        }

        for (int i = 0; i < 9; i++)
        {
            d[i].GetComponent<SpriteRenderer>().enabled = false;
        }

        chaser.SetActive(false);
        justice.GetComponent<JusticeController>().Reset();
        text.SetActive(false);

        voids[0].GetComponent<VoidController>().Reset();
        voids[1].GetComponent<VoidController>().Reset();

        chakrams[0].SetActive(false);
        chakrams[1].SetActive(false);

        // Visibility toggles each AI character's first-child mesh renderer and third-child object
        // together.
        if (visibility == 1)
        {
            for (int i = 1; i < 9; i++)
            {
                chara[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().enabled = true;
                chara[i].transform.GetChild(2).gameObject.SetActive(true);
            }
        }

        else
        {
            for (int i = 1; i < 9; i++)
            {
                chara[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().enabled = false;
                chara[i].transform.GetChild(2).gameObject.SetActive(false);
            }
        }

        casting[0].GetComponent<CastingController>().Reset();
        casting[1].GetComponent<CastingController>().Reset();
        casting[2].GetComponent<CastingController>().Reset();
        casting[3].GetComponent<CastingController>().Reset();

        text2.SetActive(false);

        // Zeroing the timer after everything else keeps any event from firing against half-reset
        // actors.
        timer = 0f;
        step = 0;
    }
}

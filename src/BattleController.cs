/*
 * Plays a scripted, timed boss mechanic with the player and eight AI party members. Init picks the
 * player's number and a blaster rotation (blasterCase), then resets the characters, the dice, the
 * chaser and the timer. Update adds frame time to timer and advances step each time a threshold
 * passes. Each step fires blaster zones through HawkBlaster, sends AI members to node objects, or
 * has ChaserController teleport behind a numbered member and attack. The pairs 1-2, 3-4, 5-6 and
 * 7-8 take turns sprinting to a center node, splitting to odd and even nodes, and being hit.
 * Pressing Y restarts the timeline and Escape returns to the menu scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BattleController : MonoBehaviour
{
    /// <summary>
    /// Colors for the option buttons: white for normal, and the second for the currently chosen
    /// option.
    /// </summary>
    Color32 normal = new Color32(255, 255, 255, 255);
    Color32 selected = new Color32(196, 171, 249, 255);

    /// <summary>
    /// A value of 9 means Init picks the player's number at random. Values 1 to 8 fix that number.
    /// </summary>
    public int optionDice;

    /// <summary>
    /// When this is 1, Init shows every AI member's mesh and its third child object. Any other
    /// value hides them.
    /// </summary>
    int visibility;

    public int playerDice;
    /// <summary>
    /// Rotation offset from 0 to 3. It shifts every node index and every blaster pair chosen during
    /// the run.
    /// </summary>
    public int blasterCase;

    public float timer;
    public int step;

    GameObject player;
    /// <summary>
    /// Index 0 holds the player. Indices 1 to 8 hold the AI members, except that step 0 puts the
    /// player into the slot of playerDice, so the chaser can target the player by number.
    /// </summary>
    public GameObject[] chara;
    /// <summary>
    /// Index 0 stays null. Only members 1 to 8 have an AIController.
    /// </summary>
    AIController[] ac;

    /// <summary>
    /// Dice sprites, one per character. Entry 0 shows the player's own number.
    /// </summary>
    public GameObject[] d;

    public Sprite[] sp;

    public DamageZoneController[] bdz;

    public GameObject blasters;
    public GameObject chaser;

    /// <summary>
    /// The children of this object form fixed groups: child 0 holds the four WayTo nodes, and
    /// children 1 to 4 hold eight Wait, OnCenter, OnOdd and OnEven nodes each.
    /// </summary>
    public GameObject AINodes;
    GameObject[] WayTo;
    GameObject[] Wait;
    GameObject[] OnCenter;
    GameObject[] OnOdd;
    GameObject[] OnEven;

    public GameObject[] buttons;

    public GameObject text;


    // Start is called before the first frame update
    void Start()
    {
        // Choosing 9 here makes the first Init pick a random number. Both calls also set the
        // button colors.
        SetDice(9);
        SetVisibility(1);

        // A default key map is created only when no other code has filled KeyBind.Keys yet.
        if (KeyBind.Keys == null)
        {
            KeyBind.Keys = new Dictionary<string, KeyBind>
            {
                { "KnockbackKey", new KeyBind(KeyCode.Alpha5, false, false, false) },
                { "SprintKey", new KeyBind(2, false, false, false) }
            };
        }

        WayTo = new GameObject[4];
        Wait = new GameObject[8];
        OnCenter = new GameObject[8];
        OnOdd = new GameObject[8];
        OnEven = new GameObject[8];

        bdz = new DamageZoneController[9];

        // ac and player must be assigned before Init, because Init resets both.
        ac = new AIController[9];
        for (int i = 1; i < 9; i++) {
            ac[i] = chara[i].GetComponent<AIController>();
        }
        player = chara[0];

        Init();

        for (int i = 0; i < 4; i++)
        {
            WayTo[i] = AINodes.transform.GetChild(0).transform.GetChild(i).gameObject;
        }
        for (int i = 0; i < 8; i++)
        {
            Wait[i] = AINodes.transform.GetChild(1).transform.GetChild(i).gameObject;

            OnCenter[i] = AINodes.transform.GetChild(2).transform.GetChild(i).gameObject;
            OnOdd[i] = AINodes.transform.GetChild(3).transform.GetChild(i).gameObject;
            OnEven[i] = AINodes.transform.GetChild(4).transform.GetChild(i).gameObject;
        }

        // The blasters object must have nine children. HawkBlaster uses indices 0 to 8.
        for (int i = 0; i < 9; i ++) {
            bdz[i] = blasters.transform.GetChild(i).gameObject.GetComponent<DamageZoneController>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Holding Space frees and shows the cursor. Otherwise it stays locked and hidden.
        if (Input.GetKey(KeyCode.Space))
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        timer += Time.deltaTime;

        // Each case fires once, when timer passes its threshold, then moves step on, so at most
        // one step runs per frame. Step 29 has no case, so the timeline stops there until Init
        // runs again.
        switch (step)
        {
            case 0:
                if (timer > 0f)
                {
                    // Hides the AI member that holds the player's number and puts the player in
                    // its slot. Init later restores the slot from ac.
                    chara[playerDice].SetActive(false);
                    chara[playerDice] = player;

                    step = 1;
                }
                break;
            case 1:
                if (timer > 2f)
                {
                    // sp is zero-based, so die 1 uses sp[0].
                    d[0].GetComponent<SpriteRenderer>().sprite = sp[playerDice - 1];
                    for (int i = 0; i < 9; i++)
                    {
                        d[i].GetComponent<SpriteRenderer>().enabled = true;
                    }
                    step = 2;
                }
                break;
            case 2:
                if (timer > 4.5)
                {
                    HawkBlaster(blasterCase);
                    step = 3;
                }
                break;
            case 3:
                if (timer > 5f)
                {
                    // All eight AI members first gather at the WayTo node for this rotation.
                    ac[1].target = WayTo[blasterCase];
                    ac[2].target = WayTo[blasterCase];
                    ac[3].target = WayTo[blasterCase];
                    ac[4].target = WayTo[blasterCase];
                    ac[5].target = WayTo[blasterCase];
                    ac[6].target = WayTo[blasterCase];
                    ac[7].target = WayTo[blasterCase];
                    ac[8].target = WayTo[blasterCase];
                    step = 4;
                }
                break;
            case 4:
                if (timer > 6.7)
                {
                    HawkBlaster(blasterCase + 1);

                    step = 5;
                }
                break;
            case 5:
                if (timer > 7.2)
                {
                    ac[1].Sprint();
                    ac[2].Sprint();
                    // The pair 1-2 sprints to the center node while everyone else waits one node
                    // further round. With blasterCase 3, both use index (1 + 3) % 8 = 4.
                    ac[1].target = OnCenter[(1 + blasterCase) % 8];
                    ac[2].target = OnCenter[(1 + blasterCase) % 8];
                    ac[3].target = Wait[(1 + blasterCase) % 8];
                    ac[4].target = Wait[(1 + blasterCase) % 8];
                    ac[5].target = Wait[(1 + blasterCase) % 8];
                    ac[6].target = Wait[(1 + blasterCase) % 8];
                    ac[7].target = Wait[(1 + blasterCase) % 8];
                    ac[8].target = Wait[(1 + blasterCase) % 8];

                    step = 6;
                }
                break;
            case 6:
                if (timer > 8.9)
                {
                    HawkBlaster(blasterCase + 2);

                    step = 7;
                }
                break;
            case 7:
                if (timer > 9.4)
                {
                    // The pair splits: member 1 goes to the odd node and member 2 to the even node
                    // at the same index.
                    ac[1].target = OnOdd[(1 + blasterCase) % 8];
                    ac[2].target = OnEven[(1 + blasterCase) % 8];
                    ac[3].target = Wait[(2 + blasterCase) % 8];
                    ac[4].target = Wait[(2 + blasterCase) % 8];
                    ac[5].target = Wait[(2 + blasterCase) % 8];
                    ac[6].target = Wait[(2 + blasterCase) % 8];
                    ac[7].target = Wait[(2 + blasterCase) % 8];
                    ac[8].target = Wait[(2 + blasterCase) % 8];

                    step = 8;
                }
                break;
            case 8:
                if(timer > 10.8)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        d[i].GetComponent<SpriteRenderer>().enabled = false;
                    }

                    chaser.SetActive(true);
                    // The chaser appears 2 units behind member 1, or behind the player if the
                    // player holds number 1.
                    chaser.GetComponent<ChaserController>().Teleport(chara[1]);

                    step = 9;
                }
                break;
            case 9:
                if (timer > 11.1)
                {
                    ac[3].Sprint();
                    ac[4].Sprint();
                    HawkBlaster(blasterCase + 3);
                    step = 10;
                }
                break;
            case 10:
                if (timer > 11.9)
                {
                    ac[3].target = OnCenter[(3 + blasterCase) % 8];
                    ac[4].target = OnCenter[(3 + blasterCase) % 8];
                    ac[5].target = Wait[(3 + blasterCase) % 8];
                    ac[6].target = Wait[(3 + blasterCase) % 8];
                    ac[7].target = Wait[(3 + blasterCase) % 8];
                    ac[8].target = Wait[(3 + blasterCase) % 8];

                    // The odd attack goes to the odd member of the pair, and the even attack
                    // follows on a later step.
                    chaser.GetComponent<ChaserController>().OddAttack(chara[1]);

                    step = 11;
                }
                break;
            case 11:
                if (timer > 13.3)
                {
                    chaser.GetComponent<ChaserController>().EvenAttack(chara[2]);
                    ac[1].target = Wait[(2 + blasterCase) % 8];
                    ac[2].target = Wait[(2 + blasterCase) % 8];
                    step = 12;
                }
                break;
            case 12:
                if (timer > 13.3)
                {
                    // -1 fires only the ninth zone, bdz[8].
                    HawkBlaster(-1);

                    step = 13;
                }
                break;
            case 13:
                if (timer > 14f)
                {
                    ac[1].target = Wait[(3 + blasterCase) % 8];
                    ac[2].target = Wait[(3 + blasterCase) % 8];
                    ac[3].target = OnOdd[(3 + blasterCase) % 8];
                    ac[4].target = OnEven[(3 + blasterCase) % 8];

                    step = 14;
                }
                break;
            case 14:
                if(timer > 15.4)
                {
                    // EvenAttack hides the chaser, so each new round activates and teleports it
                    // again.
                    chaser.SetActive(true);
                    chaser.GetComponent<ChaserController>().Teleport(chara[3]);

                    step = 15;
                }
                break;
            case 15:
                if (timer > 15.5)
                {
                    ac[5].Sprint();
                    ac[6].Sprint();
                    ac[7].Sprint();
                    ac[8].Sprint();
                    HawkBlaster(blasterCase);
                    step = 16;
                }
                break;
            case 16:
                if (timer > 15.9)
                {
                    ac[1].target = Wait[(4 + blasterCase) % 8];
                    ac[2].target = Wait[(4 + blasterCase) % 8];
                    ac[5].target = OnCenter[(4 + blasterCase) % 8];
                    ac[6].target = OnCenter[(4 + blasterCase) % 8];
                    ac[7].target = Wait[(4 + blasterCase) % 8];
                    ac[8].target = Wait[(4 + blasterCase) % 8];

                    step = 17;
                }
                break;
            case 17:
                if (timer > 16.6)
                {
                    chaser.GetComponent<ChaserController>().OddAttack(chara[3]);

                    step = 18;
                }
                break;
            case 18:
                if (timer > 17.7)
                {
                    HawkBlaster(blasterCase + 1);

                    step = 19;
                }
                break;
            case 19:
                if (timer > 17.9)
                {
                    chaser.GetComponent<ChaserController>().EvenAttack(chara[4]);
                    ac[1].target = Wait[(5 + blasterCase) % 8];
                    ac[2].target = Wait[(5 + blasterCase) % 8];
                    ac[3].target = Wait[(4 + blasterCase) % 8];
                    ac[4].target = Wait[(4 + blasterCase) % 8];
                    ac[5].target = OnOdd[(4 + blasterCase) % 8];
                    ac[6].target = OnEven[(4 + blasterCase) % 8];
                    ac[7].target = Wait[(5 + blasterCase) % 8];
                    ac[8].target = Wait[(5 + blasterCase) % 8];

                    step = 20;
                }
                break;
            case 20:
                if (timer > 19.7)
                {
                    ac[3].target = Wait[(5 + blasterCase) % 8];
                    ac[4].target = Wait[(5 + blasterCase) % 8];


                    step = 21;
                }
                break;
            case 21:
                if (timer > 19.9)
                {
                    HawkBlaster(blasterCase + 2);

                    chaser.SetActive(true);
                    chaser.GetComponent<ChaserController>().Teleport(chara[5]);
                    step = 22;
                }
                break;
            case 22:
                if (timer > 20.4)
                {
                    // NormalizedPosition gives the same index as the inline (n + blasterCase) % 8
                    // used above. With blasterCase 3, NormalizedPosition(6) is 9 % 8 = 1.
                    ac[1].target = Wait[NormalizedPosition(6)];
                    ac[2].target = Wait[NormalizedPosition(6)];
                    ac[3].target = Wait[NormalizedPosition(6)];
                    ac[4].target = Wait[NormalizedPosition(6)];
                    ac[7].target = OnCenter[NormalizedPosition(5)];
                    ac[8].target = OnCenter[NormalizedPosition(5)];

                    step = 23;
                }
                break;
            case 23:
                if (timer > 21.1)
                {
                    chaser.GetComponent<ChaserController>().OddAttack(chara[5]);

                    step = 24;
                }
                break;
            case 24:
                if (timer > 22.1)
                {
                    ac[7].target = OnOdd[NormalizedPosition(5)];
                    ac[8].target = OnEven[NormalizedPosition(5)];
                    HawkBlaster(blasterCase + 3);

                    step = 25;
                }
                break;
            case 25:
                if (timer > 22.6)
                {
                    chaser.GetComponent<ChaserController>().EvenAttack(chara[6]);
                    ac[5].target = Wait[NormalizedPosition(5)];
                    ac[6].target = Wait[NormalizedPosition(5)];

                    step = 26;
                }
                break;
            case 26:
                if (timer > 24.3)
                {
                    HawkBlaster(-1);
                    chaser.SetActive(true);
                    chaser.GetComponent<ChaserController>().Teleport(chara[7]);
                    ac[5].target = Wait[NormalizedPosition(6)];
                    ac[6].target = Wait[NormalizedPosition(6)];

                    step = 27;
                }
                break;
            case 27:
                if (timer > 25.7)
                {
                    chaser.GetComponent<ChaserController>().OddAttack(chara[7]);

                    step = 28;
                }
                break;
            case 28:
                if (timer > 27.2)
                {
                    chaser.GetComponent<ChaserController>().EvenAttack(chara[8]);
                    ac[7].target = Wait[NormalizedPosition(6)];
                    ac[8].target = Wait[NormalizedPosition(6)];

                    step = 29;
                }
                break;
        }

        // Y restarts the whole timeline. Init rerolls the numbers and resets every character.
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
    }

    /// <summary>
    /// a ranges from 1 to 9 and maps to buttons 0 to 8. Every button is reset to normal before the
    /// chosen one is highlighted.
    /// </summary>
    public void SetDice(int a)
    {
        optionDice = a;
        for (int i = 0; i < 9; i++) {
            buttons[i].GetComponent<Image>().color = normal;
        }
        buttons[a - 1].GetComponent<Image>().color = selected;
        Debug.Log("d");
    }
    public void SetVisibility(int a)
    {
        visibility = a;
        // Buttons 9 and 10 are the two visibility options, so a is 1 or 2.
        for (int i = 9; i < 11; i++)
        {
            buttons[i].GetComponent<Image>().color = normal;
        }
        buttons[9 + a - 1].GetComponent<Image>().color = selected;
    }

    int NormalizedPosition(int origin) {
        return (origin + blasterCase) % 8;
    }

    /// <summary>
    /// The parameter hides the field of the same name. Each call fires the zone at n % 4 and its
    /// partner four places later. For example, blasterCase 2 plus 3 gives 5 % 4 = 1, which fires
    /// bdz[1] and bdz[5].
    /// </summary>
    void HawkBlaster(int blasterCase)
    {
        if(blasterCase == -1)
        {
            bdz[8].OnEffect();
            return;
        }
        bdz[blasterCase%4].OnEffect();
        bdz[blasterCase % 4 + 4].OnEffect();
    }

    private void Init()
    {
        if(optionDice==9) {
            // The integer Random.Range excludes the upper bound, so this gives 1 to 8 and the next
            // call gives 0 to 3.
            playerDice = Random.Range(1, 9);
        } else {
            playerDice = optionDice;
        }
        blasterCase = Random.Range(0, 4);

        player.GetComponent<PlayerController>().Init();
        for (int i = 1; i < 9; i++)
        {
            // Puts back the AI object that step 0 replaced with the player. ac[i].Init then
            // activates it again.
            chara[i] = ac[i].gameObject;
            ac[i].Init();
        }
        if(visibility == 1) {
            for(int i = 1; i < 9 ; i++) {
                chara[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().enabled = true;
                chara[i].transform.GetChild(2).gameObject.SetActive(true);
            }
        } else {
            for(int i = 1; i < 9 ; i++) {
                chara[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().enabled = false;
                chara[i].transform.GetChild(2).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < 9; i++)
        {
            d[i].GetComponent<SpriteRenderer>().enabled = false;
        }

        chaser.SetActive(false);
        text.SetActive(false);

        // Resetting timer and step restarts the switch in Update from step 0.
        timer = 0f;
        step = 0;
    }
}

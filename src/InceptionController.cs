/*
 * Runs a round in this scene and restarts it on demand. Start creates default key bindings if
 * KeyBind.Keys was never filled, caches the AIController of chara[1] to chara[8], takes chara[0]
 * as the player and calls Init. Init rolls playerDice and bossCase, clears the event flags and
 * resets the player, every AI, the nine d sprites, the chaser and the Justice boss. It then zeroes
 * timer and step. Update advances the timer, restarts on Y, leaves for the menu on Escape, manages
 * the cursor lock and fires timed events once each through flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InceptionController : MonoBehaviour
{
    public int playerDice;
    int bossCase;
    int playerRole;
    

    public float timer;
    public int step;

    GameObject player;
    public GameObject[] chara;
    AIController[] ac;
    public GameObject[] d;
    public Sprite[] sp;
    public GameObject alexander;
    public GameObject justice;
    public GameObject chaser;
    public GameObject[] balls;
    public GameObject[] crystals;
    public GameObject heart;
    public GameObject shanoa;
    public GameObject line;
    public GameObject AINodes;
    private Color32 normal = new Color32(255, 255, 255, 255);
    private Color32 selected = new Color32(196, 171, 249, 255);
    public GameObject center;
    /// <summary>
    /// One-shot markers indexed by event number; Init replaces the array, so every event can fire
    /// again after a restart.
    /// </summary>
    bool[] flags;

    public GameObject[] buttons;
    public GameObject text;

    // Start is called before the first frame update
    void Start()
    {
        if (KeyBind.Keys == null)
        {
            KeyBind.Keys = new Dictionary<string, KeyBind>();
            KeyBind.Keys.Add("KnockbackKey", new KeyBind(KeyCode.Alpha5, false, false, false));
            KeyBind.Keys.Add("SprintKey", new KeyBind(2, false, false, false));
        }
        
        flags=new bool[1000];
        // The array has size 9 so its indexes line up with chara, and slot 0 stays empty because
        // chara[0] is the player.
        ac = new AIController[9];
        for (int i = 1; i < 9; i++)
		{
            ac[i] = chara[i].GetComponent<AIController>();

        }
        player = chara[0];
        Init();
    }

    void Update()
    {
        timer = timer + Time.deltaTime;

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

        // Holding Space, or Escape on its way to the menu, frees the cursor; otherwise it is locked
        // again every frame.
        if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Escape))
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }else
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        // The & is non-short-circuit, but both sides are cheap. This block runs on the first frame
        // after Init, because Init sets the timer to 0 and Update adds deltaTime before the test.
        if (timer > 0 & flags[1] == false)
        {
            flags[1] = true;
            chaser.SetActive(false);
            justice.SetActive(false);
            // The character rolled by playerDice is hidden and its slot is handed to the player.
            // For example, with playerDice 3 the AI at chara[3] is hidden and chara[3] becomes the
            // player.
            chara[playerDice].SetActive(false);
            chara[playerDice] = player;
        }


        if (timer > 1000 & flags[999] == false)
        {
            flags[999] = true;

        }
    }

    void Init()
    {
        if (playerRole == 2)
        {
            // The integer Random.Range excludes its upper bound, so this gives 1 to 4 here and 1
            // or 2 in the other branch.
            playerDice = Random.Range(1, 5);
        }
        else
        {
            playerDice = Random.Range(1, 3);
        }
        // bossCase is either 1 or 2.
        bossCase = Random.Range(1, 3);
        
        
        flags = new bool[1000];
        player.GetComponent<PlayerController>().Init();

        for (int i = 1; i < 9; i++)
        {
            // Puts each cached AI back in its slot, undoing the player swap made in Update during
            // the previous round.
            chara[i] = ac[i].gameObject;
            ac[i].Init();
        }
        for (int i = 0; i < 9; i++)
        {
            // d must hold at least nine entries; all of their sprites are hidden until something
            // shows them.
            d[i].GetComponent<SpriteRenderer>().enabled = false;
        }
        chaser.SetActive(false);
        justice.GetComponent<JusticeController>().Reset();
        text.SetActive(false);
        // Zeroing the timer together with the fresh flags array makes the swap in Update run again
        // on the next frame.
        timer = 0;
        step = 0;
    }

}

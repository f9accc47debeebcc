/*
 * Runs a timed beam that pulses five times. OnStart resets its clocks, then Update fires OnEffect
 * just after 0.5, 1.5, 2.5, 3.5 and 4.5 seconds of elapsed time. Each pulse shows the child mesh
 * in red, fading from opaque to clear over one second, and keeps the collider live for only the
 * first 0.1 second. Player or AI1–AI8 entering the trigger gets Stack called twice. After 5.5
 * seconds the object deactivates itself; Reset also deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RayAttack : MonoBehaviour
{
    public GameObject player;
    private float transparency;
    /// <summary>
    /// Seconds since the last pulse; drives the fade and the collider window.
    /// </summary>
    public float timer;
    /// <summary>
    /// Seconds since OnStart; decides when each of the five pulses fires.
    /// </summary>
    public float elapsed;

    /// <summary>
    /// One latch per pulse so each fires only once; allocated in OnStart, so OnStart must run
    /// before Update reads it.
    /// </summary>
    bool[] flags;

    // Use this for initialization
    private void Start()
    {
        transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(1, 0, 0, 0);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
            // Player hits go through the assigned player field rather than the colliding object.
            player.GetComponent<PlayerController>().Stack();
            player.GetComponent<PlayerController>().Stack();
        }

        if (other.name == "AI1" | other.name == "AI2" | other.name == "AI3" | other.name == "AI4" | other.name == "AI5" | other.name == "AI6" | other.name == "AI7" | other.name == "AI8")
        {
            other.gameObject.GetComponent<AIController>().Stack();
            other.gameObject.GetComponent<AIController>().Stack();
          
        }
    }


    public void Reset()
    {
        
        // Both clocks at 6 lie past every pulse time and the 5.5 cutoff.
        elapsed = 6f;

        timer = 6f;

        gameObject.SetActive(false);
        
    }

    public void OnStart()
    {
        elapsed = 0;
        // Starting at 1 keeps the beam clear and its collider off until the first pulse resets the
        // timer.
        timer = 1f;
        flags = new bool[5];
    }

    public void OnEffect()
    {
        // Restarting at 0 begins a new one-second fade from alpha 1 with the collider live.
        timer = 0f;
        gameObject.SetActive(true);
        transparency = 1f;
        GetComponent<MeshCollider>().enabled = true;
    }

    void Update()
    {

       
        timer += Time.deltaTime;
        elapsed += Time.deltaTime;

        if (elapsed > 0.5f & flags[0] == false)
        {
            flags[0] = true;
            OnEffect();
        }
        if (elapsed > 1.5f & flags[1] == false)
        {
            flags[1] = true;
            OnEffect();
        }
        if (elapsed > 2.5f & flags[2] == false)
        {
            flags[2] = true;
            OnEffect();
        }
        if (elapsed > 3.5f & flags[3] == false)
        {
            flags[3] = true;
            OnEffect();
        }
        if (elapsed > 4.5f & flags[4] == false)
        {
            flags[4] = true;
            OnEffect();
        }
      


        // Example: at timer 0.25 the alpha is 0.75; the colour only changes while timer is under
        // 1.
        transparency = (1 - timer);
        if (timer < 1f)
        {
            transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(1, 0, 0, transparency);
        }
        if (timer > 0.1)
        {
            GetComponent<MeshCollider>().enabled = false;
        }

        if (timer > 1f)
        {
            transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(1, 0, 0, 0);
        }
        // 5.5 leaves the last pulse, fired at 4.5, one full second to fade.
        if (elapsed > 5.5)
        {
            gameObject.SetActive(false);
        }

    }
}

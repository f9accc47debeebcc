/*
 * A short-lived red hit zone that marks any character touching it during a brief window. OnEffect
 * resets the timer and turns the box collider on. Each frame then fades the material's alpha from
 * 1 toward 0 over one second and turns the collider off once the timer passes 0.1. After one
 * second the object deactivates itself. A character that enters while the collider is live gets
 * Stack called on it twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class HolyCrossController : MonoBehaviour
{
    public GameObject player;
	private float transparency;
	private float timer;

	// Start is called before the first frame update
	void Start()
    {
        // Start runs a single fade step using the first frame's deltaTime; unlike Update, it never
        // deactivates the object.
        timer = timer + Time.deltaTime;
        transparency = 1f - timer;
        if (timer < 1f)
        {
            transform.GetComponent<MeshRenderer>().material.color = new Color(1f, 0f, 0f, transparency);
        }
		
		if (timer > 0.1)
        {
            GetComponent<BoxCollider>().enabled = false;
        }

        if (timer > 1f)
		{
            transform.GetComponent<MeshRenderer>().material.color = new Color(1f, 0f, 0f, 0f);

        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The player is matched by object name, but Stack is called through the player field
        // rather than on other.
        if(other.name == "Player")
        {
            player.GetComponent<PlayerController>().Stack();
            player.GetComponent<PlayerController>().Stack();

        }

        // The single | evaluates all eight comparisons, and any name from AI1 to AI8 matches.
        if (other.name == "AI1" | other.name == "AI2" | other.name == "AI3" | other.name == "AI4" | other.name == "AI5" | other.name == "AI6" | other.name == "AI7" | other.name == "AI8")
        {
            other.gameObject.GetComponent<AIController>().Stack();
            other.gameObject.GetComponent<AIController>().Stack();
        }
    }

    public void OnEffect()
    {
        timer = 0f;
        transparency = 1;
        GetComponent<BoxCollider>().enabled = true;

    }

    // Update is called once per frame
    void Update()
    {
        timer = timer + Time.deltaTime;
        transparency = 1f - timer;
        // Example: at timer 0.4 the alpha is 0.6, so the zone fades linearly and is fully clear at
        // one second.
        if (timer < 1f)
        {
            transform.GetComponent<MeshRenderer>().material.color = new Color(1f, 0f, 0f, transparency);
        }
        
        // The collider is live only for about the first 0.1 seconds after OnEffect, which is the
        // hit window.
        if (timer > 0.1)
        {
            GetComponent<BoxCollider>().enabled = false;
        }

        if (timer > 1f)
        {
            transform.GetComponent<MeshRenderer>().material.color = new Color(1f, 0f, 0f, 0f);
            // If the object is reactivated without OnEffect, the timer is already past 1 and the
            // object deactivates again on its next Update.
            gameObject.SetActive(false);
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the explosion that VoidController starts. OnEffect restarts the timer, sets full opacity
/// and enables the collider. Update fades the child mesh's red alpha from 1 to 0 over one second
/// and turns the collider off after 0.1 second. Once a second has passed, it deactivates the
/// object. Player or AI1–AI8 touching it gets Stack called twice. Start runs the same fade step
/// once.
/// </summary>
public class VoidExplosionAttack : MonoBehaviour
{
    public GameObject player;
    private float transparency;
    /// <summary>
    /// Seconds since OnEffect; private, so only OnEffect resets it.
    /// </summary>
    private float timer;

	// Use this for initialization
	void Start () {

        timer += Time.deltaTime;
        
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
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
            // Player hits go through the assigned player field.
            player.GetComponent<PlayerController>().Stack();
            player.GetComponent<PlayerController>().Stack();
        }

        if (other.name == "AI1" | other.name == "AI2" | other.name == "AI3" | other.name == "AI4" | other.name == "AI5" | other.name == "AI6" | other.name == "AI7" | other.name == "AI8")
        {
            other.gameObject.GetComponent<AIController>().Stack();
            other.gameObject.GetComponent<AIController>().Stack();

        }
    }

    public void OnEffect()
    {
        timer = 0f;
        transparency = 1f;
        GetComponent<MeshCollider>().enabled = true;
    }

    void Update () {
        timer += Time.deltaTime;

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
            // Deactivating stops Update, so timer holds until the next OnEffect resets it.
            gameObject.SetActive(false);
        }

    }
}

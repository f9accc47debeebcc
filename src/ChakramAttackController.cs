/*
 * Runs one short chakram strike: OnEffect restarts a one-second red fade, the box collider hits
 * only during the first 0.1 seconds, and the object then deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChakramAttackController : MonoBehaviour
{
    public GameObject player;

    float transparency;
    float timer;

    // Start is called before the first frame update
    void Start()
    {
        // Start runs the same fade logic once, before the first frame.
        timer += Time.deltaTime;
        transparency = 1f-timer;
        if(timer<1f) {
            transform.GetComponent<MeshRenderer>().material.color = new Color(1.0f, 0, 0, transparency);
        }
        if(timer > 0.1) {
            GetComponent<BoxCollider>().enabled = false;
        }
        if(timer > 1f) {
            transform.GetComponent<MeshRenderer>().material.color = new Color(1.0f, 0, 0, 0);
        }
    }

    void OnTriggerEnter(Collider other) {
        if(other.name == "Player") {
            // The player takes two stacks and is pushed at speed 40 directly away from this object
            // for 0.6.
            player.GetComponent<PlayerController>().Stack();
            player.GetComponent<PlayerController>().Stack();
            Vector3 knockbackVelocity = (player.transform.position - transform.position).normalized * 40f;
            player.GetComponent<PlayerController>().Knockback(knockbackVelocity, 0.6f);
        }

        // Only objects named AI1 to AI8 count, and each takes two stacks. Through
        // AIController.Stack, the second stack shows its marker.
        if(other.name == "AI1" || other.name == "AI2" || other.name == "AI3"
           || other.name == "AI4" || other.name == "AI5" || other.name == "AI6"
           || other.name == "AI7" || other.name == "AI8") {
            other.gameObject.GetComponent<AIController>().Stack();
            other.gameObject.GetComponent<AIController>().Stack();
        }
    }

    public void OnEffect()
    {
        timer = 0f;
        transparency = 1f;
        // Until Update passes 0.1 seconds, the collider stays enabled again.
        GetComponent<BoxCollider>().enabled = true;
    }
    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        transparency = 1f-timer;
        if(timer<1f) {
            transform.GetComponent<MeshRenderer>().material.color = new Color(1.0f, 0, 0, transparency);
        }
        if(timer > 0.1) {
            GetComponent<BoxCollider>().enabled = false;
        }
        if(timer > 1f) {
            transform.GetComponent<MeshRenderer>().material.color = new Color(1.0f, 0, 0, 0);
            // The object deactivates itself after the fade, so it must be activated again before
            // the next OnEffect.
            gameObject.SetActive(false);
        }
    }
}

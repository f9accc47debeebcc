/*
 * The landing zone of the Justice boss's jump. OnEffect stores the character the jump aimed at,
 * restarts the timer and enables the mesh collider. Each frame then fades child 0's material alpha
 * from 1 to 0 over one second and disables the collider after 0.1 seconds. After one second the
 * object deactivates itself. Every character it touches except the stored target gets Stack twice,
 * and the player is also knocked back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class JumpAttackController : MonoBehaviour
{
    public GameObject player;
	private float transparency;
	private float timer;
    public GameObject target;

	// Start is called before the first frame update
	void Start()
    {
        // Start runs one fade step from the first frame's deltaTime and does not deactivate the
        // object.
        timer = timer + Time.deltaTime;
        transparency = 1f - timer;
        if (timer < 1f)
        {
            transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(1f, 0f, 0f, transparency);
        }
		
		if (timer > 0.1)
        {
            GetComponent<MeshCollider>().enabled = false;
        }

        if (timer > 1f)
		{
            transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(1f, 0f, 0f, 0f);

        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The character the jump was aimed at is left out of this hit.
        if(other.gameObject != target)
        {
            if (other.name == "Player")
            {
                player.GetComponent<PlayerController>().Stack();
                player.GetComponent<PlayerController>().Stack();

                // normalized(player minus zone) times -40 gives a vector of length 40 pointing
                // from the player toward the zone's position.
                Vector3 v = (player.transform.position - transform.position).normalized * -40;
                player.GetComponent<PlayerController>().Knockback(v, 0.6f);
            }

            if (other.name == "AI1" | other.name == "AI2" | other.name == "AI3" | other.name == "AI4" | other.name == "AI5" | other.name == "AI6" | other.name == "AI7" | other.name == "AI8")
            {
                other.gameObject.GetComponent<AIController>().Stack();
                other.gameObject.GetComponent<AIController>().Stack();
            }
        }
    }
    /// <summary>
    /// JusticeController activates and positions the zone before calling this, so the collider
    /// turns on at the landing spot.
    /// </summary>
    public void OnEffect(GameObject t)
    {
        target = t;
        timer = 0f;
        transparency = 1;
        GetComponent<MeshCollider>().enabled = true;

    }

    // Update is called once per frame
    void Update()
    {
        timer = timer + Time.deltaTime;
        transparency = 1f - timer;
        if (timer < 1f)
        {
            transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(1f, 0f, 0f, transparency);
        }
        
        // This leaves a hit window of roughly 0.1 seconds after OnEffect.
        if (timer > 0.1)
        {
            GetComponent<MeshCollider>().enabled = false;
        }

        if (timer > 1f)
        {
            transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(1f, 0f, 0f, 0f);
            // Deactivation ends the effect until the next OnEffect.
            gameObject.SetActive(false);
        }
    }
}

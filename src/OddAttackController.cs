/*
 * A one-second hit zone built on the same pattern as the other attack effects. OnEffect restarts
 * the timer and enables the mesh collider. Each frame then fades child 0's red material, disables
 * the collider once the timer passes 0.1 and deactivates the object after one second. Any
 * character entering during that window takes physical damage, loses 10 magic resistance and loses
 * 17 physical resistance; the player is also knocked back.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class OddAttackController : MonoBehaviour
{
    public GameObject player;
	private float transparency;
	private float timer;

	// Start is called before the first frame update
	void Start()
    {
        // Start runs one fade step from the first frame's deltaTime but leaves the object active.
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
        if(other.name == "Player")
        {
            // The vector points from the zone to the player with length 7, so the player is pushed
            // away from the zone, unlike the pull of length 40 in JumpAttackController.
            Vector3 v = (player.transform.position - transform.position).normalized * 7;
            player.GetComponent<PlayerController>().Knockback(v, 0.9f);

            // The damage call is made before the two resistance cuts.
            other.gameObject.GetComponent<PlayerController>().PhyDamage();
            other.gameObject.GetComponent<PlayerController>().MagicResisDown(10);
            other.gameObject.GetComponent<PlayerController>().PhyResisDown(17);
        }

        // The single | evaluates all eight name comparisons; any of AI1 to AI8 is hit.
        if (other.name == "AI1" | other.name == "AI2" | other.name == "AI3" | other.name == "AI4" | other.name == "AI5" | other.name == "AI6" | other.name == "AI7" | other.name == "AI8")
        {
            other.gameObject.GetComponent<AIController>().PhyDamage();
            other.gameObject.GetComponent<AIController>().MagicResisDown(10);
            other.gameObject.GetComponent<AIController>().PhyResisDown(17);
        }
    }

    public void OnEffect()
    {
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
        
        // The zone can hit only during about the first 0.1 seconds after OnEffect.
        if (timer > 0.1)
        {
            GetComponent<MeshCollider>().enabled = false;
        }

        if (timer > 1f)
        {
            transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(1f, 0f, 0f, 0f);
            // After deactivation, OnEffect must reset the timer again; otherwise the object
            // switches itself off on its next Update.
            gameObject.SetActive(false);
        }
    }
}

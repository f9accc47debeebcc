/*
 * Arms a short check on a zone and triggers a linked explosion if nobody occupies it. OnEffect
 * starts a 0.18 second countdown and enables the collider. Meanwhile OnTriggerStay marks the zone
 * sacrificed while Player or any AI1–AI8 stays inside. When the countdown ends unsacrificed, the
 * explosion is activated and started. Any Player or AI entering takes magic damage and loses 10
 * magic resistance and 3 resistance. Init, level2 and level3 clear the mark, disable the collider
 * and shrink X and Z scale from 0.22 to 0.17 to 0.08.
 */
using UnityEngine;

public class VoidController : MonoBehaviour
{
    /// <summary>
    /// Set by OnTriggerStay; cleared by OnEffect, Init, level2, level3 and Reset.
    /// </summary>
    public bool sacrificed;
    public float timer;
    public GameObject explosion;
    /// <summary>
    /// True only while the countdown after OnEffect runs.
    /// </summary>
    public bool flag;

	// Use this for initialization
	void Start () {
		
	}

    private void Update()
    {
        if (flag)
        {
            timer += Time.deltaTime;
            // Any occupant reported by OnTriggerStay within these 0.18 seconds cancels the
            // explosion.
            if (timer > 0.18)
            {
                if (!sacrificed)
                {
                    explosion.SetActive(true);
                    explosion.GetComponent<VoidExplosionAttack>().OnEffect();
                }
                // Cleared either way, so each OnEffect yields at most one check.
                flag = false;
            }

        }
    }

    private void OnTriggerStay(Collider other)
    {
       
        if (other.name == "Player")
        {
            sacrificed = true;
        }

        if (other.name == "AI1" | other.name == "AI2" | other.name == "AI3" | other.name == "AI4" | other.name == "AI5" | other.name == "AI6" | other.name == "AI7" | other.name == "AI8")
        {
            sacrificed = true;
           
        }

    }

    private void OnTriggerEnter(Collider other)
    {

        
        if (other.name == "Player")
        {
            other.gameObject.GetComponent<PlayerController>().MagicDamage();
            other.gameObject.GetComponent<PlayerController>().MagicResisDown(10f);
            other.gameObject.GetComponent<PlayerController>().ResisDown(3f);
        }

        if (other.name == "AI1" | other.name == "AI2" | other.name == "AI3" | other.name == "AI4" | other.name == "AI5" | other.name == "AI6" | other.name == "AI7" | other.name == "AI8")
        {
            other.gameObject.GetComponent<AIController>().MagicDamage();
            other.gameObject.GetComponent<AIController>().MagicResisDown(10f);
            other.gameObject.GetComponent<AIController>().ResisDown(3f);
        }

    }

    public void OnEffect()
    {      
        timer = 0f;
        flag = true;
        // Cleared before the collider turns on, so only occupants during this window count.
        sacrificed = false;   
        GetComponent<MeshCollider>().enabled = true;     
    }

    public void Reset()
    {
        flag = false;
        sacrificed = false;
        gameObject.SetActive(false);
        // Y stays 0.2 at every level; only X and Z change.
        transform.localScale = new Vector3(0.22f, 0.2f, 0.22f);
    }
    public void Init()
    {
        gameObject.SetActive(true);
        sacrificed = false;
        transform.localScale = new Vector3(0.22f, 0.2f, 0.22f);
        GetComponent<MeshCollider>().enabled = false;
    }

    public void level2()
    {  
        sacrificed = false;
        transform.localScale = new Vector3(0.17f, 0.2f, 0.17f);
        GetComponent<MeshCollider>().enabled = false;
    }

    public void level3()
    {    
        sacrificed = false;
        transform.localScale = new Vector3(0.08f, 0.2f, 0.08f);
        GetComponent<MeshCollider>().enabled = false;

    }
}

/*
 * Runs a blaster zone. Start sets timer to 1, so the zone starts invisible and harmless. OnEffect
 * restarts the red fade on child 0 and enables the capsule collider for the first 0.1 seconds. A
 * player who touches the zone in that window shows the text object.
 */
using UnityEngine;

public class DamageZoneController : MonoBehaviour
{
    public GameObject player;

    float transparency;
    float timer;
    public GameObject text;

    // Start is called before the first frame update
    void Start()
    {
        // A timer already past 1 makes the first Update skip the fade.
        timer = 1f;

        

        GetComponent<CapsuleCollider>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        transparency = 1f-timer;
        if(timer<1f) {
            transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(1.0f, 0, 0, transparency);
        }
        if(timer > 0.1) {
            GetComponent<CapsuleCollider>().enabled = false;
        }
        if(timer > 1f) {
            transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(1.0f, 0, 0, 0);
        }
    }

    /// <summary>
    /// Only an object named exactly Player triggers the text.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if(other.name == "Player") {
            text.SetActive(true);
        }
    }

    public void OnEffect()
    {
        timer = 0f;
        transparency = 1f;
        GetComponent<CapsuleCollider>().enabled = true;
    }
}

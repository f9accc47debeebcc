/*
 * SetChakram shows a chakram at a position and stores its target point. ChakramAttack then places
 * the strike 20 units from the chakram toward that target, turns the strike along the line, starts
 * its effect and hides the chakram.
 */
using UnityEngine;

public class ChakramController : MonoBehaviour
{
    public Vector3 target;
    public GameObject chakramAttack;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetChakram(Vector3 target, Vector3 pos) {
        gameObject.SetActive(true);
        transform.position = pos;
        this.target = target;
    }

    public void ChakramAttack() {
        chakramAttack.SetActive(true);
        Vector3 way = (transform.position - target).normalized;
        chakramAttack.transform.position = transform.position - way * 20f;
        // way points from the target back to the chakram, and the strike's yaw is taken from it.
        chakramAttack.transform.eulerAngles = Vector3.up * (Mathf.Atan2(way.x, way.z) * Mathf.Rad2Deg);
        chakramAttack.GetComponent<ChakramAttackController>().OnEffect();

        gameObject.SetActive(false);
    }
}

/*
 * Teleport shows the chaser 2 units behind a character, facing the same way. OddAttack and
 * EvenAttack turn the chaser toward a character and start the matching strike. EvenAttack also
 * hides the chaser, so Teleport must come before the next OddAttack.
 */
using UnityEngine;

public class ChaserController : MonoBehaviour
{
    public GameObject oddAttack;
    public GameObject evenAttack;
    public void Teleport(GameObject target) {
        gameObject.SetActive(true);
        this.transform.position = target.transform.position - target.transform.forward*2f;
        this.transform.eulerAngles = target.transform.eulerAngles;
    }
    public void OddAttack(GameObject target) {
        Vector3 way = (target.transform.position - transform.position).normalized;
        this.transform.eulerAngles = Vector3.up * (Mathf.Atan2(way.x, way.z) * Mathf.Rad2Deg);

        oddAttack.SetActive(true);
        oddAttack.GetComponent<OddAttackController>().OnEffect();
        oddAttack.transform.position = transform.position;
        // The odd strike starts at the chaser and is turned 180 degrees, away from the target.
        oddAttack.transform.eulerAngles = transform.eulerAngles+new Vector3(0, 180, 0);
    }
    public void EvenAttack(GameObject target) {
        Vector3 way = (target.transform.position - transform.position).normalized;
        this.transform.eulerAngles = Vector3.up * (Mathf.Atan2(way.x, way.z) * Mathf.Rad2Deg);

        evenAttack.SetActive(true);
        evenAttack.GetComponent<EvenAttackController>().OnEffect();
        // The even strike is placed 25 units ahead along the chaser's new facing.
        evenAttack.transform.position = transform.position+transform.forward*25f;
        evenAttack.transform.eulerAngles = transform.eulerAngles;

        gameObject.SetActive(false);
    }
}

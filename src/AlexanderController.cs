using UnityEngine;

public class AlexanderController : MonoBehaviour
{
    public GameObject[] holyCross;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void HolyCross()
    {
        holyCross[0].SetActive(true);
        holyCross[1].SetActive(true);

        holyCross[0].GetComponent<HolyCrossController>().OnEffect();
        holyCross[1].GetComponent<HolyCrossController>().OnEffect();
    }
}

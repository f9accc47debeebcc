using UnityEngine;

public class LineScript : MonoBehaviour
{
    public GameObject target1;
    public GameObject target2;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Both ends are refreshed every frame so the line follows moving objects. This needs a
        // LineRenderer with at least two positions.
        GetComponent<LineRenderer>().SetPosition(0, target1.transform.position);
        GetComponent<LineRenderer>().SetPosition(1, target2.transform.position);
    }
}

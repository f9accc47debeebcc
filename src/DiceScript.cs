using UnityEngine;

public class DiceScript : MonoBehaviour
{
    public Transform cam;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(cam);
    }

    public void SetVisible(bool b)
    {
        GetComponent<SpriteRenderer>().enabled = b;
    }
}

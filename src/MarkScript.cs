using UnityEngine;

public class MarkScript : MonoBehaviour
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
        // Only yaw is kept, so the marker turns toward the camera without tilting.
        transform.eulerAngles = transform.eulerAngles.y * Vector3.up;
    }
}

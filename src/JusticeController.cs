/*
 * Boss behaviour with two attacks, each aimed at the farthest of charas[1] to charas[8]. SuperJump
 * records the start and end points and sets jumpOn. Update then turns the boss toward the target
 * on the ground plane and moves it forward, covering the whole distance in about 1.35 seconds.
 * After that it snaps onto the target, shakes the camera and fires the jump attack zone there.
 * ApocalypticRay faces the boss toward the target and starts the ray attack aligned with it. Reset
 * cancels a pending jump and resets the ray.
 */
using UnityEngine;
using UnityEngine.AI;


public class JusticeController : MonoBehaviour
{
    public Vector3 jumpTarget;
    public Vector3 startPos;
    public float timer;
    public bool jumpOn;
    public Transform cameraT;
	public float shakeMagnitude;
	public float shakeTime;
	public Vector3 cameraInitPosition;
	public GameObject jumpAttack;

    public GameObject targetChara;

    public GameObject rayAttack;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer = timer + Time.deltaTime;
        if (jumpOn)
        {
            // Once 1.35 seconds have passed, the boss snaps onto the exact target, which removes
            // any drift left by the per-frame steps.
            if (timer > 1.35f)
            {
                transform.position = jumpTarget;
                ShakeIt();
                jumpAttack.SetActive(true);
                jumpAttack.transform.position = jumpTarget;
                jumpAttack.GetComponent<JumpAttackController>().OnEffect(targetChara);
                jumpOn = false;
            }
            else
            {
                Vector3 distance = jumpTarget - transform.position;
                Vector2 vec = new Vector2(distance.x, distance.z);
                Vector2 dir = vec.normalized;
                if (dir != Vector2.zero)
                {
                    // Atan2(x, z) gives the yaw measured from +Z toward +X, which matches Unity's
                    // forward axis. For example, a direction of (1, 0) gives 90 degrees.
                    float angle = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;
                    transform.eulerAngles = Vector3.up * angle;
                }
                // The speed is the start-to-target distance divided by 1.35 per second; for
                // example, 27 units gives 20 units per second. jumpTarget is fixed when the jump
                // starts, so the boss does not follow a moving target.
                transform.Translate(transform.forward * (jumpTarget - startPos).magnitude * Time.deltaTime / 1.35f, Space.World);
            }
        }
    }

    public void SuperJump(GameObject[] charas)
    {
        float distMax = 0;
        GameObject target = null;

        // The loop starts at 1, so charas[0] is never picked. With the strict >, a tie keeps the
        // lower index.
        for (int i = 1; i < 9; i++)
		{
            float d = (charas[i].transform.position - transform.position).magnitude;
            if (d > distMax)
            {
                distMax = d;
                target = charas[i];
            }
        }
        startPos = transform.position;
        targetChara = target;
        jumpTarget = target.transform.position;
        timer = 0;
        jumpOn = true;

    }

    public void ApocalypticRay(GameObject[] charas)
    {
        float distMax = 0;
        GameObject target = null;

        for (int i = 1; i < 9; i++)
        {
            float d = (charas[i].transform.position - transform.position).magnitude;
            if (d > distMax)
            {
                distMax = d;
                target = charas[i];
            }
        }
        targetChara = target;
        // posvector points from the target to the boss, so its yaw plus 180 degrees turns the boss
        // to face the target.
        Vector3 posvector = (transform.position - target.transform.position).normalized;
        transform.eulerAngles = Vector3.up * Mathf.Atan2(posvector.x, posvector.z) * Mathf.Rad2Deg + new Vector3(0, 180, 0);
        rayAttack.SetActive(true);
        rayAttack.transform.position = transform.position;
        // The ray takes the boss's yaw turned a further 180 degrees.
        rayAttack.transform.eulerAngles = transform.eulerAngles + new Vector3(0,180,0);
        rayAttack.GetComponent<RayAttack>().OnStart();
        
    }

    public void Reset()
    {
        jumpOn = false;
        rayAttack.GetComponent<RayAttack>().Reset();
	}


	public void ShakeIt()
	{
		// Stores the camera position so that StopCameraShaking can put the camera back there.
		cameraInitPosition = cameraT.position;
		// StartCameraShaking repeats every 0.005 seconds until StopCameraShaking cancels it after
		// shakeTime seconds.
		InvokeRepeating("StartCameraShaking", 0f, 0.005f);
		Invoke("StopCameraShaking", shakeTime);
	}
	void StartCameraShaking()
	{
		// Random.value in [0, 1] maps to [-shakeMagnitude, shakeMagnitude]; for example, with
		// magnitude 0.2 a value of 0.75 gives 0.1. The offsets add onto the current position, so
		// they build up until the stop restores the saved one.
		float cameraShakingOffsetX = Random.value * shakeMagnitude * 2 - shakeMagnitude;
		float cameraShakingOffsetY = Random.value * shakeMagnitude * 2 - shakeMagnitude;
		Vector3 cameraIntermediatePosition = cameraT.position;
		cameraIntermediatePosition.x += cameraShakingOffsetX;
		cameraIntermediatePosition.y += cameraShakingOffsetY;
		cameraT.position = cameraIntermediatePosition;
	}

	void StopCameraShaking()
	{
		CancelInvoke("StartCameraShaking");
		cameraT.position = cameraInitPosition;
	}
}

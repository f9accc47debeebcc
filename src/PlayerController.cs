/*
 * Moves the player each frame from W, A, S and D relative to the camera's yaw unless a knockback
 * is under way, and keeps the countdown timers for sprinting, knockback immunity and the three
 * resistance downs. Start caches the Animator and Camera.main, and Update needs KeyBind.Keys to
 * hold SprintKey and KnockbackKey. The damage and stack calls show selfText when a matching
 * resistance down is still running or the second stack lands, and Init resets every timer and
 * hides it again.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float walkSpeed = 6.3f;
    public float runSpeed = 9.45f;
    public float turnSmoothTime;

    float turnSmoothVelocity;
    Animator animator;
    Transform cameraT;

    public bool sprint;
    public float sp_timer;

    // Knockback immunity lasts this long after the KnockbackKey bind is pressed.
    public float immuneTime = 6f;
    public float immune_timer;
    public Vector3 knockbackVelocity;
    public float knockback_timer;

    public int stack;

    public GameObject selfText;

    public float magicResis_timer;
    public float phyResis_timer;
    public float resis_timer;


    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        cameraT = Camera.main.transform;

        stack = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The dictionary is indexed directly, so Update throws KeyNotFoundException until both
        // binds are registered.
        if (KeyBind.Keys["SprintKey"].IsPressed())
        {
            Sprint();
        }
        if (KeyBind.Keys["KnockbackKey"].IsPressed())
        {
            immune_timer = immuneTime;
        }

        if (knockback_timer > 0f)
        {
            // Pushed along the knockback velocity; the player's own input is ignored meanwhile.
            transform.Translate(knockbackVelocity * Time.deltaTime, Space.World);
            animator.SetFloat("Blend", 0f);
        }
        else
        {
            // Opposite keys cancel, D minus A and W minus S; normalizing keeps diagonals at unit
            // length, so (1, 1) becomes about (0.71, 0.71).
            Vector2 input = new Vector2(Axis(KeyCode.D, KeyCode.A), Axis(KeyCode.W, KeyCode.S));
            Vector2 inputDir = input.normalized;

            if (inputDir != Vector2.zero)
            {
                // W walks away from the camera, so the direction is turned by the camera's yaw.
                float targetRotation = Mathf.Atan2(inputDir.x, inputDir.y) * Mathf.Rad2Deg + cameraT.eulerAngles.y;
                transform.eulerAngles = Vector3.up * Mathf.SmoothDampAngle(transform.eulerAngles.y, targetRotation, ref turnSmoothVelocity, turnSmoothTime);
            }

            // Magnitude is 0 with no input and 1 otherwise, so the speed is 9.45 sprinting, 6.3
            // walking or 0; the step follows the current forward, which lags the input while the
            // turn smooths.
            var speed = ((sprint == true) ? runSpeed : walkSpeed) * inputDir.magnitude;
            transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);

            // Blend is 1 running, 0.5 walking and 0 standing.
            var blend = ((sprint == true) ? 1f : 0.5f) * inputDir.magnitude;
            animator.SetFloat("Blend", blend);
        }

        // Timers keep falling below zero and every check tests them against zero, so a knockback
        // of 0.5 seconds moves the player on each frame until 0.5 seconds have passed.
        sp_timer -= Time.deltaTime;
        immune_timer -= Time.deltaTime;
        knockback_timer -= Time.deltaTime;
        magicResis_timer -= Time.deltaTime;
        phyResis_timer -= Time.deltaTime;
        resis_timer -= Time.deltaTime;

        if (sp_timer < 0f)
        {
            sprint = false;
        }
    }

    float Axis(KeyCode positive, KeyCode negative)
    {
        return (Input.GetKey(positive) ? 1f : 0f) - (Input.GetKey(negative) ? 1f : 0f);
    }

    public void Knockback(Vector3 velocity, float seconds)
    {
        // During immunity the knockback is dropped, not shortened.
        if (immune_timer > 0f)
        {
            return;
        }
        knockbackVelocity = velocity;
        knockback_timer = seconds;
    }

    public void PhyDamage()
    {
        // Damage shows the fail text only while a matching resistance down is running; otherwise
        // the call has no effect.
        if (phyResis_timer > 0f || resis_timer > 0f)
        {
            SelfText(true);
        }
    }
    public void MagicDamage()
    {
        if (magicResis_timer > 0f || resis_timer > 0f)
        {
            SelfText(true);
        }
    }
    public void PhyResisDown(float sec)
    {
        phyResis_timer = sec;
    }
    public void MagicResisDown(float sec)
    {
        magicResis_timer = sec;
    }
    public void ResisDown(float sec)
    {
        resis_timer = sec;
    }

    public void Init()
    {
        // Random.value lies in [0, 1], so the player starts within 1.5 units of the origin on x
        // and z.
        transform.position = new Vector3(Random.value * 3f - 1.5f, 0f, Random.value * 3f - 1.5f);
        transform.eulerAngles = new Vector3(0f, 0f, 0f);
        stack = 0;

        SelfText(false);
        sp_timer = 0f;
        sprint = false;
        immune_timer = 0f;
        knockback_timer = 0f;
        magicResis_timer = 0f;
        phyResis_timer = 0f;
        resis_timer = 0f;
        gameObject.SetActive(true);
    }

    public void Stack()
    {
        stack++;
        // The first stack is harmless; the second and every later one show the fail text.
        if (stack >= 2)
        {
            SelfText(true);
        }
    }

    public void SelfText(bool b)
    {
        selfText.SetActive(b);
    }

    public void Sprint()
    {
        sp_timer = 10f;
        sprint = true;
    }
}

/*
 * Steers one computer-controlled party member toward its target on the ground plane, turning it
 * smoothly and moving it along its facing at walk or run speed while setting the animator's Blend
 * value. Countdowns that run every frame end a sprint and time the physical, magic and general
 * resistance-down effects. While one of those effects is active, a matching PhyDamage or
 * MagicDamage call shows the selfText marker, and so does a second Stack call. Reaching the target
 * clears it, and Init resets the member for a new attempt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIController : MonoBehaviour
{
    public GameObject target;

    public float walkSpeed = 6.3f;
    public float runSpeed = 9.45f;
    public float turnSmoothTime;

    /// <summary>
    /// SmoothDampAngle keeps its velocity here between frames, so the field must stay alive across
    /// Update calls for the turn to ease in and out.
    /// </summary>
    float turnSmoothVelocity;
    Animator animator;
    Transform cameraT;

    public bool sprint;
    public float sp_timer;

    public int stack;

    public GameObject selfText;

    public Transform center;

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
        if (target != null)
        {
            Vector3 distance = target.transform.position - this.transform.position;
            Vector2 vec = new Vector2(distance.x, distance.z);
            Vector2 inputDir = vec.normalized;

            if (inputDir != Vector2.zero)
            {
                // Atan2(x, z) gives the yaw measured from +Z toward +X, so a direction of (1, 0)
                // gives 90 degrees.
                float targetRotation = Mathf.Atan2(inputDir.x, inputDir.y) * Mathf.Rad2Deg;
                transform.eulerAngles = Vector3.up * Mathf.SmoothDampAngle(transform.eulerAngles.y, targetRotation, ref turnSmoothVelocity, turnSmoothTime);
            }

            var speed = ((sprint == true) ? runSpeed : walkSpeed) * inputDir.magnitude;
            // Movement follows the current facing, not the straight line to the target, so the
            // path curves while the turn settles. Because inputDir is unit length, the speed is
            // exactly runSpeed or walkSpeed.
            transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);

            var blend = 0.5f * inputDir.magnitude;
            animator.SetFloat("Blend", blend);
        }
        else
        {
            animator.SetFloat("Blend", 0f);
        }

        // The timers keep falling below zero. The checks in this class only ask whether a timer is
        // above or below zero.
        sp_timer -= Time.deltaTime;
        magicResis_timer -= Time.deltaTime;
        phyResis_timer -= Time.deltaTime;
        resis_timer -= Time.deltaTime;

        if (sp_timer < 0f)
        {
            sprint = false;
        }
    }


    public void PhyDamage()
    {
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
        // Random spawn position between -1.5 and 1.5 on both x and z.
        transform.position = new Vector3(Random.value*3f-1.5f, 0f, Random.value * 3f - 1.5f);
        transform.eulerAngles = new Vector3(0f, 0f, 0f);
        target = null;
        stack = 0;

        SelfText(false);
        sp_timer = 0f;
        magicResis_timer = 0f;
        phyResis_timer = 0f;
        resis_timer = 0f;
        gameObject.SetActive(true);
    }

    public void Stack()
    {
        stack++;
        if(stack >= 2)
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
    void OnTriggerStay(Collider other) {
        // Arrival is matched by object name, not by reference. For the listed node kinds, the
        // member faces straight away from center before the target is cleared.
        if (target != null && other.name == target.name)
        {
            if (target.name.Contains("Even") || target.name.Contains("Odd") || target.name.Contains("Init") || target.name.Contains("AfterJump"))
            {
                transform.LookAt(center);
                transform.eulerAngles = Vector3.up * (transform.eulerAngles.y + 180f);
            }
            target = null;
        }
    }
}

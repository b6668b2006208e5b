/*
 * Each physics step, turns a pair of WheelColliders into visuals and body forces. Start records
 * the anti-roll strength, the wheel meshes' starting heights and the steer object's starting
 * rotation. FixedUpdate spins the meshes from the colliders' rpm, applies steering to either the
 * wheels or steerObject, and lowers each mesh by its suspension extension. It then pushes the two
 * sides of the rigidbody apart in proportion to how differently the wheels are extended.
 */
using UnityEngine;

public class AxeStableBar : MonoBehaviour {
	
	public WheelCollider wheelLeft;
    public WheelCollider wheelRight;
    public GameObject steerObject;
    public bool reverseWheelRotation;
    /// <summary>
    /// Anti-roll strength is the sum of both wheels' spring stiffness, set once in Start.
    /// </summary>
    float antiRoll;

    public GameObject wheelLeftObject;
    float wheelLeftInitY;

    public GameObject wheelRightObject;
    float wheelRightInitY;

    float wheelInitSteerAngle;
	Vector3 rotationVector = new Vector3(1, 0, 0);

    Quaternion wheelInitQuatLeft, wheelInitQuatRight;
    float rotationLeft, rotationRight;
    Quaternion initSteerQuat;
    public bool log;
   
    void Start()
    {
        antiRoll = wheelLeft.suspensionSpring.spring + wheelRight.suspensionSpring.spring;

        if (wheelLeftObject != null)
        {
            wheelInitSteerAngle = wheelLeft.steerAngle;
            wheelInitQuatLeft = wheelLeftObject.transform.localRotation;
            wheelLeftInitY = wheelLeftObject.transform.localPosition.y;
        }

        if (wheelRightObject != null)
        {
            wheelInitQuatRight = wheelRightObject.transform.localRotation;
            wheelRightInitY = wheelRightObject.transform.localPosition.y;
        }

        if (steerObject != null)
        { 
            initSteerQuat = steerObject.transform.localRotation;
        }
    }

    void FixedUpdate()
    {
        WheelHit hit;
        // Extension ratios from 0 (fully compressed) to 1 (fully extended); an airborne wheel
        // keeps 1.
        float left = 1;
        float right = 1;

        // rpm / 60 * 360 gives degrees per second, scaled by the step time: at 60 rpm and 0.02 s
        // the mesh turns 7.2 degrees. Repeat keeps the angle in 0..360.
        rotationLeft = Mathf.Repeat(rotationLeft - wheelLeft.rpm / 60 * 360 * Time.deltaTime * (reverseWheelRotation ? -1 : 1), 360);
        rotationRight = Mathf.Repeat(rotationRight - wheelRight.rpm / 60 * 360 * Time.deltaTime * (reverseWheelRotation ? -1 : 1), 360);
        // With no steerObject, each wheel mesh yaws by its own steer angle; otherwise the meshes
        // only spin and steerObject rolls about Z by the left wheel's steer angle, relative to its
        // starting rotation.
        if (steerObject == null)
        {
            if (wheelLeftObject != null)
            {
                wheelLeftObject.transform.localRotation = Quaternion.Euler(rotationLeft, wheelLeft.steerAngle, 0);
            }
            if (wheelRightObject != null)
            {
                wheelRightObject.transform.localRotation = Quaternion.Euler(rotationRight, wheelRight.steerAngle, 0);
            }
        }
        else
        {
            if (wheelLeftObject != null)
            {
                wheelLeftObject.transform.localRotation = Quaternion.Euler(rotationLeft, 0, 0);
            }
            if (wheelRightObject != null)
            {
                wheelRightObject.transform.localRotation = Quaternion.Euler(rotationRight, 0, 0);
            }
            steerObject.transform.localRotation = initSteerQuat * Quaternion.Euler(0, 0, wheelLeft.steerAngle);
        }

        float dist = wheelLeft.suspensionDistance;
        bool lgrounded = wheelLeft.GetGroundHit(out hit);
        if (lgrounded)
        {
            // Negated local y of the contact point minus the radius is the suspension extension: a
            // hit at local y -0.7 with radius 0.4 gives 0.3, so with a suspension distance of 0.5
            // the ratio is 0.6.
            dist = -wheelLeft.transform.InverseTransformPoint(hit.point).y - wheelLeft.radius;
            left = dist / wheelLeft.suspensionDistance;
        }

        if (wheelLeftObject != null)
        {
            // The mesh sits dist below its starting height, so an airborne wheel hangs at the full
            // suspension distance.
            wheelLeftObject.transform.localPosition = new Vector3(wheelLeftObject.transform.localPosition.x,
                                                   wheelLeftInitY - dist, wheelLeftObject.transform.localPosition.z);
        }

        dist = wheelRight.suspensionDistance;
        bool rgrounded = wheelRight.GetGroundHit(out hit);
        if (rgrounded)
        {
            dist = -wheelRight.transform.InverseTransformPoint(hit.point).y - wheelRight.radius;
            right = dist / wheelRight.suspensionDistance;
        }

        if (wheelRightObject != null)
        {
            wheelRightObject.transform.localPosition = new Vector3(wheelRightObject.transform.localPosition.x,
                                                  wheelRightInitY - dist, wheelRightObject.transform.localPosition.z);
        }
        
        // With left 0.6, right 1 and anti-roll 100 the value is -40. The left side is pushed up by
        // 40 and the right side down, and each force is applied only where that wheel touches
        // ground.
        float antiRollValue = (left - right) * antiRoll;
        if (lgrounded)
        {
            rigidbody.AddForceAtPosition(wheelLeft.transform.up * -antiRollValue, wheelLeft.transform.position);
        }

        if (rgrounded)
        {
            rigidbody.AddForceAtPosition(wheelRight.transform.up * antiRollValue, wheelRight.transform.position);
        }
    }
}

/*
 * Drives a character's Animator between idle, fire and fly states, tracking the current state in
 * animState so that a repeated request for the same state does not re-fire its trigger, and
 * optionally snapping the local rotation to a preset angle for each state.
 */
using UnityEngine;

public class CharacterOption : MonoBehaviour
{
    public float firePosY = 0.95f;
    public float ballYforceMin;
    public float ballYforceMax = 1;

    public Vector3 cameraPosition = new Vector3(0, 1, -0.75f);
    public Vector3 cameraRotation = new Vector3(270, 0, 0);

    
    public CharacterAnimState animState;

    public bool usingIdleAnim;
    public bool usingFireAnim;
    public bool usingFlyAnim;

    public Animator animator;

    public bool angleChangeOnFire;
    public Vector3 fireEularAngle;

    public Vector3 flyEularAngle;

    /// <summary>
    /// At start the idle trigger fires only when idle animation is enabled, and the fire angle is
    /// applied first if angle changes are on.
    /// </summary>
    void Start()
    {
        if (usingIdleAnim)
        {
            if (angleChangeOnFire)
            {
                transform.localEulerAngles = fireEularAngle;
            }

            animator.SetTrigger("idle");
            animState = CharacterAnimState.idle;
        }
    }

    /// <summary>
    /// Guarded by animState, so calling this while already idle does nothing; note that the idle
    /// pose also uses fireEularAngle.
    /// </summary>
    public void PlayIdleAnim()
    {
        if (usingIdleAnim && animState!=CharacterAnimState.idle)
        {
            if (angleChangeOnFire)
            {
                transform.localEulerAngles = fireEularAngle;
            }

            animator.SetTrigger("idle");
            animState = CharacterAnimState.idle;
        }
    }

    public void PlayFireAnim()
    {
        if (usingFireAnim && animState!=CharacterAnimState.fire)
        {
            if (angleChangeOnFire)
            {
                transform.localEulerAngles = fireEularAngle;
            }

            animator.SetTrigger("fire");
            animState = CharacterAnimState.fire;
        }
    }

    /// <summary>
    /// When the fly animation is off or already playing, the fly angle is still applied, and a
    /// character left in the fire state is dropped back to idle so it does not stay frozen in its
    /// firing pose.
    /// </summary>
    public void PlayFlyAnim()
    {
        Debug.Log("flyyyy");
        if (usingFlyAnim && animState!=CharacterAnimState.fly)
        {
            Debug.Log("flyyyy geçer");
            if (angleChangeOnFire)
            {
                transform.localEulerAngles = flyEularAngle;
            }

            animator.SetTrigger("fly");
            animState = CharacterAnimState.fly;
        }
        else
        {
            if (angleChangeOnFire)
            {
                transform.localEulerAngles = flyEularAngle;
            }

            if (animState == CharacterAnimState.fire)
            {
                PlayIdleAnim();
            }
        }
    }

}

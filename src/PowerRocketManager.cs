/*
 * Charge meter for a power shot. Each frame while the player can shoot and the level runs without
 * fanning, perfectTimer grows with time spent shooting and falls at a third of that rate
 * otherwise; the circle's fill shows the result. Reaching 1.7 s turns on perfect mode, which
 * freezes the meter until shootRocketClicked or reset clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerRocketManager : MonoBehaviour
{
    public Transform powerContainer;
    public Image powerCircle;
    public Animation powerBtnAnim;
    public static PowerRocketManager instance;
    public bool isShooting;

    private float perfectTimer;
    public bool isInPerfecMode;

    private const float PERFECT_TIME = 1.7f;
    

    private void Awake()
    {
        instance = this;
        isInPerfecMode = false;
    }

    public void shootRocketClicked()
    {
        if (isInPerfecMode)
        {
            isShooting = false;
            isInPerfecMode = false;
            perfectTimer = 0;
            powerCircle.fillAmount = 0;
            powerBtnAnim.Stop();
        }
    }

    public void reset()
    {
        isShooting = false;
        isInPerfecMode = false;
        perfectTimer = 0;
        powerCircle.fillAmount = 0;
        powerBtnAnim.Stop();
    }

    public void ShootStarted()
    {
        isShooting = true;
    }

    public void ShootFinished()
    {
        isShooting = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Player.instance.canShoot && !isInPerfecMode && GameManager.instance.inGame && !GameManager.instance.isInnerCircleFanning)
        {
            if (isShooting)
            {
                perfectTimer += Time.deltaTime;
            }
            else
            {
                // The meter drains at 0.33 per second, so a full meter left idle would empty in
                // about 1.7 / 0.33 ≈ 5.2 s.
                perfectTimer -= .33f * Time.deltaTime;
            }
            // Clamping at 0 keeps idle time from building a debt below empty.
            perfectTimer = Mathf.Max(perfectTimer, 0);
            powerCircle.fillAmount = perfectTimer / PERFECT_TIME;

            if (perfectTimer >= PERFECT_TIME)
            {
                isInPerfecMode = true;
                powerBtnAnim.Play();
            }
        }

        
    }
}

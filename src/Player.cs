/*
 * Drives the shooter. While the mouse is held low on screen, Update fires pooled balls no faster
 * than a fixed interval; in perfect mode, a press inside the power button fires a fanned burst of
 * golden balls instead. ShootStarted and ShootFinished feed PowerRocketManager's meter, whose
 * perfect mode feeds back here. moveForward and moveVeryForward switch Update into travel, which
 * advances the player each frame until both target y and z are reached. The player then either
 * resumes at the next stage or returns to base and shows level completed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Player : MonoBehaviour
{
    public GameObject ballPrefab;
    [HideInInspector]
    public float TIME_INTERVAL_BETWEEN_TWO_BALLS = 0.075f;
    /// <summary>
    /// Counts seconds from -0.2. With _lastShootTime at 0, the first shot needs _time above 0.075,
    /// about 0.275 s after Start.
    /// </summary>
    private float _time;
    private float _lastShootTime;
    [HideInInspector]
    public bool canShoot;

    public Transform cameraContainer;
    public static Player instance;
    private float playerLastZ; //Kamera icin bunu tutuyoruz
    private bool isMovingOverCyclinder;
    private float yMovingSpeed = 5;
    private float zMovingSpeed = 10;
    /// <summary>
    /// Lets the fire animation and recoil loop start only once per press. It is set back to true on
    /// release, in resetData and in both move methods.
    /// </summary>
    private bool isFirstTimeShoot = true;

    private float zTargetPosition, yTargetPosition;

    private bool showLevelCompleted;


    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        _time = -.2f;
        _lastShootTime = 0f;
        canShoot = true;
        playerLastZ = transform.position.z;


        characterChanged(SettingsManager.instance.charSelectionIndex);
    }

    public void resetData()
    {
        playIdleAnim();
        isFirstTimeShoot = true;
    }
    

    public void doShootingAnimation()
    {
        // Steps back 0.09 along z over 0.1 s, then heads back to playerLastZ over 0.05 s. From the
        // same callback it starts the next cycle while shooting continues, the level is running,
        // the player is not travelling and the colour panel is hidden.
        transform.DOMoveZ(playerLastZ - 0.09f,0.1f).OnComplete(()=> 
        {
            transform.DOMoveZ(playerLastZ,0.05f);

            if (PowerRocketManager.instance.isShooting && GameManager.instance.inGame && !isMovingOverCyclinder && !ColorManager.instance.colorPanel.gameObject.activeInHierarchy)
            {
                doShootingAnimation();
            }
        });   
    }

    public void playIdleAnim()
    {
        // Only the first active child gets the call; when none is active, nothing plays. The fire
        // and fly methods below work the same way.
        foreach (Transform character in transform)
        {
            if (character.gameObject.activeInHierarchy)
            {
                character.GetComponent<CharacterOption>().PlayIdleAnim();
                break;
            }
        }
    }

    public void playFireAnim()
    {
        foreach (Transform character in transform)
        {
            if (character.gameObject.activeInHierarchy)
            {
                character.GetComponent<CharacterOption>().PlayFireAnim();
                break;
            }
        }
    }

    public void playFlyAnim()
    {
        foreach (Transform character in transform)
        {
            if (character.gameObject.activeInHierarchy)
            {
                character.GetComponent<CharacterOption>().PlayFlyAnim();
                break;
            }
        }
    }

    public void setPositionToBase()
    {
        transform.position = new Vector3(0, 1.012f, -7.5f);
        playerLastZ = transform.position.z;
        followCamera();
    }

    // Update is called once per frame
    void Update()
    {
        _time += Time.deltaTime;

        if (isMovingOverCyclinder)
        {            
            // Travel is a plain per-frame step, so it can pass a target by up to one frame's
            // movement.
            transform.position += new Vector3(0,Time.deltaTime * yMovingSpeed,Time.deltaTime*zMovingSpeed);
            if (!showLevelCompleted)
            {
                followCamera();                
            }
            // Both axes must reach their targets. For moveVeryForward, y needs 2.2 / 2 = 1.1 s
            // while z needs 5 / 6.5 ≈ 0.77 s, so z keeps going to about +7.15 before arrival. For
            // moveForward the y speed is 0, so the y test already passes.
            if (transform.position.y >= yTargetPosition)
            {
                if (transform.position.z >= zTargetPosition)
                {
                    isMovingOverCyclinder = false;
                    canShoot = true;
                    if (showLevelCompleted)
                    {
                        setPositionToBase();
                        followCamera();
                        GameManager.instance.showLevelCompleted();
                    }
                    else
                    {
                        playIdleAnim();
                        GameManager.instance.doFanning();
                        playerLastZ = transform.position.z;
                    }

                }
            }
        }
        else
        {
            // Nothing below runs, release handling included, while canShoot is false, the level
            // isn't running, the inner circle is fanning or the colour panel is open.
            if (!canShoot || !GameManager.instance.inGame || GameManager.instance.isInnerCircleFanning || ColorManager.instance.colorPanel.gameObject.activeInHierarchy)
            {
                return;
            }
                
            if (Input.GetMouseButton(0))
            {
                Vector2 inputPosition = Input.mousePosition;
                // Presses in the top fifth of the screen are ignored; at a height of 1920 px, only
                // y below 1536 fires.
                if (inputPosition.y < Screen.height* 0.8f )
                {
                    if(_time - _lastShootTime > TIME_INTERVAL_BETWEEN_TWO_BALLS)
                    {
                        if (PowerRocketManager.instance.isInPerfecMode)
                        {                            
                            // The mouse point is converted into the power container's local space
                            // and tested against its rect. A perfect-mode press outside that rect
                            // falls through to a normal shot.
                            RectTransform r = PowerRocketManager.instance.powerContainer.GetComponent<RectTransform>();

                            Vector3 localMousePosition = r.InverseTransformPoint(Input.mousePosition);
                            if (r.rect.Contains(localMousePosition))
                            {
                                PowerRocketManager.instance.shootRocketClicked();
                                _lastShootTime = _time + TIME_INTERVAL_BETWEEN_TWO_BALLS;
                                int yonKatsayisi = -1;                                
                                // yonKatsayisi is 1 when the inner circle's isCw is true and -1
                                // otherwise, and it sets the sideways sign of the burst.
                                if (GameManager.instance.getCurrentBlockController().innerCircle.isCw)
                                {
                                    yonKatsayisi = 1;
                                }
                                for (int i = 0; i < GameManager.instance.getNumberOfPerfectBall(); i++)
                                {
                                    Ball ball = BallPool.instance.getABall();
                                    ball.setGolden(GameManager.instance.getBallMaterial());
                                    ball.gameObject.transform.position = new Vector3(0, 0.95f, transform.position.z + 0.25f);
                                    ball.transform.localScale = new Vector3(.1f, .1f, .1f);                                    
                                    // Velocity is set directly. Ball i flies at x = yonKatsayisi *
                                    // 0.4 * i, y = -0.1 * i, z = 15, so ball 0 goes straight and
                                    // ball 2 goes at x ±0.8, y -0.2.
                                    ball.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(yonKatsayisi * i * 0.4f, -i * 0.1f, 15);
                                    ball.setBallSkin(SettingsManager.instance.bulletSelectionIndex);
                                    ball.gameObject.SetActive(true);
                                }
                                return;
                            }
                        }

                        _lastShootTime = _time;
                        Ball b = BallPool.instance.getABall();
                        b.gameObject.transform.position = new Vector3(0, 0.95f, transform.position.z + 0.25f);                        
                        b.setBallSkin(SettingsManager.instance.bulletSelectionIndex);
                        b.transform.localScale = new Vector3(.1f, .1f, .1f);
                        b.gameObject.SetActive(true);
                        // A normal shot is an impulse of 15 along z plus a random 0 to 1 upward.
                        b.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0, Random.Range(0,1f), 15), ForceMode.Impulse);

                        PowerRocketManager.instance.ShootStarted();
                        if (isFirstTimeShoot)
                        {
                            isFirstTimeShoot = false;
                            playFireAnim();
                            doShootingAnimation();
                        }
                        return;
                    }                                   
                }
                    
            }
            // This is reached on the release frame because GetMouseButton is then false. It clears
            // the shooting flag so the meter drains, and the next press restarts the fire
            // animation.
            if (Input.GetMouseButtonUp(0))
            {
                PowerRocketManager.instance.ShootFinished();
                playIdleAnim();
                isFirstTimeShoot = true;
            }
                
            
        }
        
    }

    public void characterChanged(int charIndex)
    {
        // Shows only the child at charIndex. An index outside the children hides them all, after
        // which the animation methods do nothing.
        for (int ii = 0; ii < transform.childCount; ii++)
        {
            transform.GetChild(ii).gameObject.SetActive(false);
            if (ii == charIndex)
            {
                transform.GetChild(ii).gameObject.SetActive(true);
                transform.GetChild(ii).GetComponent<CharacterOption>().PlayIdleAnim();
            }
        }
    }

    

    public void moveForward()
    {
        // Setting canShoot to false also pauses PowerRocketManager's meter until arrival sets it
        // back.
        canShoot = false;
        isFirstTimeShoot = true;
        BallPool.instance.deActiveAllBalls();
        playFlyAnim();        

        // Killing the tweens on this transform stops the recoil loop before travel starts.
        DOTween.Kill(transform);
        yTargetPosition = transform.position.y;
        zTargetPosition = transform.position.z + GameManager.instance.spaceBetweenStages;
        yMovingSpeed = 0;
        zMovingSpeed = 10;
        showLevelCompleted = false;
        isMovingOverCyclinder = true;
    }

    public void moveVeryForward()
    {
        canShoot = false;
        isFirstTimeShoot = true;
        BallPool.instance.deActiveAllBalls();
        playFlyAnim();


        DOTween.Kill(transform);
        zTargetPosition = transform.position.z + 5;
        yTargetPosition = transform.position.y + 2.2f;
        yMovingSpeed = 2;
        zMovingSpeed = 6.5f;
        showLevelCompleted = true;
        isMovingOverCyclinder = true;
    }

    private void followCamera()
    {
        // Only z follows the player, offset by cameraPlayerZDistance; x and y stay put.
        cameraContainer.position = new Vector3(cameraContainer.position.x, cameraContainer.position.y, transform.position.z + SettingsManager.instance.cameraPlayerZDistance);
    }

}

/*
 * Drives one ring of blocks: it turns the ring each frame, runs the stage's reveal animation and
 * removes blocks as balls hit them. Ball calls aPartIsDestroyed, which hides a block, steps the
 * ring's angle or leaves it, shows a debris piece through activateInvisibleBrokenParts, and
 * reports the score to GameManager. When remainingLife reaches zero it also reports the finished
 * stage. BlockController sets stageInfo, direction and rotation mode before startFanning, whose
 * reveal reads stageInfo's closed indexes. Rotation speed is either the constant speed or
 * speedValue, which a looping DOTween sequence rewrites over time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Blocks : MonoBehaviour
{
    Transform _transform;
    public bool canRotate = false;

    /// <summary>
    /// Signed degrees per second after StartRotation: positive when isCw, negative otherwise.
    /// </summary>
    public float speed;
    MovementType movementType;
    public float toTurnDegree = 0f;
    public Transform brokentParts;
    float tweenValue;
    /// <summary>
    /// Speed written by the DOTween sequence for the four slow-down movement types. Update uses it
    /// instead of speed for those types.
    /// </summary>
    float speedValue;
    StageInfo stageInfo;
    Sequence mySequence;
    /// <summary>
    /// Pause after each opened block during the reveal. For example, 30 open blocks take about 30 ×
    /// 0.0347 ≈ 1.04 s.
    /// </summary>
    float FANNING_ONE_PART_COMPLETE_SECONDS = 0.034722224f;
    [HideInInspector]
    public int remainingLife = 0;
    [HideInInspector]
    public bool isCw = false;

    void Awake()
    {
        _transform = GetComponent<Transform>();
    }

    public void setStageInfo(StageInfo stageInfo)
    {
        this.stageInfo = stageInfo;
    }

    void Update()
    {
        if (canRotate)
        {
            // Movement types other than the four slow-down ones and ALWAYS_CONST leave the ring
            // still, even while canRotate is set.
            if (movementType == MovementType.SLOW_DOWN_RETURN_BACK_AT_180 ||
                movementType == MovementType.SLOW_DOWN_RETURN_BACK_AT_360 ||
                movementType == MovementType.SLOW_DOWN_CONTINUE_ROTATE_AT_180 ||
                movementType == MovementType.SLOW_DOWN_CONTINUE_ROTATE_AT_360)
            {
                _transform.Rotate(Vector3.back, speedValue * Time.deltaTime);
            }
            else if (movementType == MovementType.ALWAYS_CONST)
            {
                _transform.Rotate(Vector3.back, speed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// The sign of the speed argument is dropped and replaced by isCw, so setCw must be called
    /// before this.
    /// </summary>
    public void StartRotation(float speed, MovementType movementType, float toTurnDegree = 0)
    {
        _transform = GetComponent<Transform>();

        this.movementType = movementType;
        this.toTurnDegree = toTurnDegree;

        speed = Mathf.Abs(speed) * (isCw ? 1 : -1);
        this.speed = speed;
        canRotate = true;
        _transform.gameObject.SetActive(true);

        if (movementType == MovementType.SLOW_DOWN_RETURN_BACK_AT_180)
        {
            mySequence = DOTween.Sequence();
            // The ring runs at speed for a quarter turn minus 0.4 s, brakes to zero in 0.8 s,
            // speeds up backwards for 0.8 s, then holds -speed. Yoyo then plays the legs in
            // reverse, forever. With speed 90, a full turn takes 4 s and each constant leg 0.6 s,
            // so the ring goes 54 + 36 = 90 degrees to one side of toTurnDegree and back, then to
            // the other side and back.
            float fullCompleteTime = 360 / Mathf.Abs(speed);
            _transform.localEulerAngles = new Vector3(0, 0, toTurnDegree);
            mySequence.Append(DOTween.To(x => speedValue = x, speed, speed, (fullCompleteTime / 4) - 0.4f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, speed, 0f, 0.8f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, 0f, -speed, 0.8f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, -speed, -speed, (fullCompleteTime / 4) - 0.4f).SetEase(Ease.Linear))
                        .SetLoops(-1, LoopType.Yoyo);
        }
        if (movementType == MovementType.SLOW_DOWN_RETURN_BACK_AT_360)
        {
            mySequence = DOTween.Sequence();
            // Same pattern with half-turn legs, starting half a turn from toTurnDegree. With speed
            // 90, each constant leg is 1.6 s, so the ring swings 144 + 36 = 180 degrees before
            // coming back.
            float fullCompleteTime = 360 / Mathf.Abs(speed);
            _transform.localEulerAngles = new Vector3(0, 0, toTurnDegree + 180f);
            mySequence.Append(DOTween.To(x => speedValue = x, speed, speed, (fullCompleteTime / 2) - 0.4f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, speed, 0f, 0.8f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, 0f, -speed, 0.8f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, -speed, -speed, (fullCompleteTime / 2) - 0.4f).SetEase(Ease.Linear))
                        .SetLoops(-1, LoopType.Yoyo);
        }
        else if (movementType == MovementType.SLOW_DOWN_CONTINUE_ROTATE_AT_180)
        {
            mySequence = DOTween.Sequence();
            // Brakes to zero over 1.2 s and speeds up again in the same direction, so the ring
            // pauses briefly but never reverses. Yoyo replays the same speed curve backwards.
            float fullCompleteTime = 360 / Mathf.Abs(speed);
            _transform.localEulerAngles = new Vector3(0, 0, toTurnDegree);
            mySequence.Append(DOTween.To(x => speedValue = x, speed, speed, (fullCompleteTime / 4) - 0.6f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, speed, 0f, 1.2f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, 0f, speed, 1.2f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, speed, speed, (fullCompleteTime / 4) - 0.6f).SetEase(Ease.Linear))
                        .SetLoops(-1, LoopType.Yoyo);
        }
        else if (movementType == MovementType.SLOW_DOWN_CONTINUE_ROTATE_AT_360)
        {
            mySequence = DOTween.Sequence();
            // Continue-rotate variant with half-turn legs, starting half a turn from toTurnDegree.
            float fullCompleteTime = 360 / Mathf.Abs(speed);
            _transform.localEulerAngles = new Vector3(0, 0, toTurnDegree + 180f);
            mySequence.Append(DOTween.To(x => speedValue = x, speed, speed, (fullCompleteTime / 2) - 0.6f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, speed, 0f, 1.2f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, 0f, speed, 1.2f).SetEase(Ease.Linear))
                        .Append(DOTween.To(x => speedValue = x, speed, speed, (fullCompleteTime / 2) - 0.6f).SetEase(Ease.Linear))
                        .SetLoops(-1, LoopType.Yoyo);
        }
    }

    /// <summary>
    /// Only clears canRotate. The stored speed and any running sequence are left as they are, so
    /// continueRotation resumes with them.
    /// </summary>
    public void StopRotation()
    {
        _transform = GetComponent<Transform>();
        canRotate = false;
    }

    public void continueRotation()
    {
        _transform = GetComponent<Transform>();
        canRotate = true;
        _transform.gameObject.SetActive(true);
    }

    public void setCw(bool state)
    {
        isCw = state;
    }

    /// <summary>
    /// Returns the first shown block, in child order, whose world z angle lies between 265 and 285.
    /// Otherwise it returns null and the ball passes through.
    /// </summary>
    public GameObject checkIfBallHitARotatingInnerBlock()
    {
        foreach (Transform block in _transform)
        {
            if (block.name != "brokenParts" && block.gameObject.activeInHierarchy)
            {
                // 270 bottom edge of cylinder
                if ((block.eulerAngles.z >= 265f && block.eulerAngles.z <= 285f) || (block.eulerAngles.z >= -75f && block.eulerAngles.z <= -95f))
                {
                    return block.gameObject;
                }
            }
        }

        return null;
    }

    public void aPartIsDestroyed(Ball b, float yPos, GameObject innerRotatingCircleHitGameObject = null)
    {
        // The score is counted before the hit is resolved.
        GameManager.instance.incrementScore(this, b, yPos);
        if (GameManager.instance.isInnerCircleShouldRotate)
        {
            // In rotating mode the ring keeps turning and no angle step is made. A null hit object
            // leaves the block count unchanged.
            if (innerRotatingCircleHitGameObject != null)
            {
                innerRotatingCircleHitGameObject.SetActive(false);
                remainingLife--;
                activateInvisibleBrokenParts(innerRotatingCircleHitGameObject.GetComponent<MeshRenderer>().material, innerRotatingCircleHitGameObject.transform.GetSiblingIndex());
            }
        }
        else if (isCw)
        {
            // Clockwise: the first hit (36 left) hides child 0, and later hits hide child
            // remainingLife; for example, 35 left hides child 35. The ring then turns over one
            // ball interval to 270 + (37 - remainingLife) × 10, which is 280 degrees on the first
            // hit and 290 on the second, stepping 10 degrees per block.
            if (remainingLife == 36)
            {
                _transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                _transform.GetChild(remainingLife).gameObject.SetActive(false);
            }

            _transform.DORotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 270 + ((37 - remainingLife) * 10)), Player.instance.TIME_INTERVAL_BETWEEN_TWO_BALLS);
            remainingLife--;
            activateInvisibleBrokenParts();
        }
        else
        {
            // Counter-clockwise hides children 0, 1, 2 and so on in turn (36 left hides child 36 -
            // 36 = 0) and steps the other way: 260 degrees on the first hit, 250 on the second.
            _transform.GetChild(36 - remainingLife).gameObject.SetActive(false);
            _transform.DORotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 270 - ((37 - remainingLife) * 10)), Player.instance.TIME_INTERVAL_BETWEEN_TWO_BALLS);
            remainingLife--;
            activateInvisibleBrokenParts();
        }

        // Only an exact zero ends the stage.
        if (remainingLife == 0)
        {
            GameManager.instance.stageCompleted();
        }
    }

    #region Fanning

    public void startFanning()
    {
        // Stopping by name first means a second call restarts the reveal instead of running two at
        // once.
        StopCoroutine("startFanningThread");
        StartCoroutine("startFanningThread");
    }

    IEnumerator startFanningThread()
    {
        // Every block is hidden first, and the brokenParts child is left as it is.
        foreach (Transform child in _transform)
        {
            if (!child.name.Equals("brokenParts"))
            {
                child.gameObject.SetActive(false);
            }
        }

        // Random.Range with ints excludes 2, so the reveal runs forward or backward with equal
        // chance.
        int revealDirection = UnityEngine.Random.Range(0, 2);
        if (revealDirection == 0)
        {
            for (int i = 0; i < 36; i++)
            {
                bool isInnerCircleActive = !stageInfo.innerCircle_blockToBeClosedIndexes.Contains(i);
                _transform.GetChild(i).gameObject.SetActive(!stageInfo.innerCircle_blockToBeClosedIndexes.Contains(i));
                // Closed indexes are skipped without waiting, so the reveal time depends only on
                // the number of open blocks.
                if (isInnerCircleActive)
                {
                    yield return new WaitForSeconds(FANNING_ONE_PART_COMPLETE_SECONDS);
                }
                // The last index clears the fanning flag and, in rotating mode, starts the turn
                // that arrangeBlocks set up but left stopped.
                if (i == 35)
                {
                    GameManager.instance.isInnerCircleFanning = false;
                    if (GameManager.instance.isInnerCircleShouldRotate)
                    {
                        continueRotation();
                    }
                }
            }
        }
        else
        {
            for (int i = 35; i >= 0; i--)
            {
                bool isInnerCircleActive = !stageInfo.innerCircle_blockToBeClosedIndexes.Contains(i);
                _transform.GetChild(i).gameObject.SetActive(!stageInfo.innerCircle_blockToBeClosedIndexes.Contains(i));
                if (isInnerCircleActive)
                {
                    yield return new WaitForSeconds(FANNING_ONE_PART_COMPLETE_SECONDS);
                }
                if (i == 0)
                {
                    GameManager.instance.isInnerCircleFanning = false;
                    if (GameManager.instance.isInnerCircleShouldRotate)
                    {
                        continueRotation();
                    }
                }
            }
        }
    }

    #endregion

    void activateInvisibleBrokenParts(Material materialToBeUsed = null, int indexToHide = -1)
    {
        // Picks one of debris pieces 0 to 7 at random, so each debris group needs at least eight
        // children.
        int randomOneBrokenPartIndex = UnityEngine.Random.Range(0, 8);

        if (!isCw)
        {
            // Counter-clockwise with no index: the group is 35 - remainingLife. Because callers
            // decrement first, the first hit (35 left) picks group 0, matching hidden child 0. A
            // passed index 0 maps to group 35; other indexes are used as given.
            if (indexToHide == -1)
            {
                indexToHide = 35 - remainingLife;
            }
            else if (indexToHide == 0)
            {
                indexToHide = 35 - indexToHide;
            }
            else
            {
                Debug.Log("here");
            }
            // All pieces of the group are hidden so that only the one picked below shows.
            foreach (Transform part in brokentParts.GetChild(indexToHide))
            {
                part.gameObject.SetActive(false);
            }
            if (brokentParts.GetChild(indexToHide).transform.GetChild(randomOneBrokenPartIndex).childCount > 0)
            {
                // Without a given material, the piece is colored by the parity of remainingLife:
                // even takes the second inner material, odd the first.
                if (materialToBeUsed == null)
                {
                    brokentParts.GetChild(indexToHide).transform.GetChild(randomOneBrokenPartIndex).GetChild(0).GetComponent<MeshRenderer>().material =
                        (remainingLife % 2 == 0) ? ColorManager.instance.getIc2Material() : ColorManager.instance.getIcMaterial();
                }
                else
                {
                    brokentParts.GetChild(indexToHide).transform.GetChild(randomOneBrokenPartIndex).GetChild(0).GetComponent<MeshRenderer>().material = materialToBeUsed;
                }
            }
            brokentParts.GetChild(indexToHide).transform.GetChild(randomOneBrokenPartIndex).gameObject.SetActive(true);
            brokentParts.GetChild(indexToHide).gameObject.SetActive(true);
        }
        else
        {
            // Clockwise with no index: the group is remainingLife, which is 35 after the first
            // hit. A passed index 0 maps to 35 and other indexes move down one; for example, a hit
            // on child 5 uses group 4.
            if (indexToHide == -1)
            {
                indexToHide = remainingLife;
            }
            else if (indexToHide == 0)
            {
                indexToHide = 35 - indexToHide;
            }
            else
            {
                Debug.Log("here");
                indexToHide--;
            }
            // The debris container is turned to 5 degrees on the clockwise path only.
            brokentParts.transform.localEulerAngles = new Vector3(0, 0, 5);
            foreach (Transform part in brokentParts.GetChild(indexToHide))
            {
                part.gameObject.SetActive(false);
            }
            if (brokentParts.GetChild(indexToHide).transform.GetChild(randomOneBrokenPartIndex).childCount > 0)
            {
                if (materialToBeUsed == null)
                {
                    brokentParts.GetChild(indexToHide).transform.GetChild(randomOneBrokenPartIndex).GetChild(0).GetComponent<MeshRenderer>().material =
                        (remainingLife % 2 == 0) ? ColorManager.instance.getIc2Material() : ColorManager.instance.getIcMaterial();
                }
                else
                {
                    brokentParts.GetChild(indexToHide).transform.GetChild(randomOneBrokenPartIndex).GetChild(0).GetComponent<MeshRenderer>().material = materialToBeUsed;
                }
            }
            brokentParts.GetChild(indexToHide).transform.GetChild(randomOneBrokenPartIndex).gameObject.SetActive(true);
            brokentParts.GetChild(indexToHide).gameObject.SetActive(true);
        }
    }
}

/*
 * Sets up and recolors one stage's pair of rings: an inner circle of breakable blocks, an outer
 * circle of guard blocks, and the ring mesh halka. setInfo must run first to store the level and
 * the 1-based station. startFanningInnerCircle then lays out the stage through arrangeBlocks,
 * shows both circles and lets the inner Blocks reveal its parts. Colors come from ColorManager,
 * with two inner materials alternating by child index, and refreshMaterials reapplies them without
 * changing which blocks are shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlockController : MonoBehaviour
{
    public GameObject halka;
    public Blocks innerCircle;
    public Blocks outerCircle;
    float innerSpeed;
    float outerSpeed;
    bool dondur;

    LevelInfo currentLevelInfo;
    int currentStation;

    /// <summary>
    /// Stops the inner circle so that nothing turns between stages until startFanningInnerCircle
    /// and the reveal restart it.
    /// </summary>
    public void setInfo(LevelInfo currentLevelInfo, int currentStation)
    {
        this.currentLevelInfo = currentLevelInfo;
        this.currentStation = currentStation;
        halka.GetComponent<MeshRenderer>().material = ColorManager.instance.getDisMaterial();
        innerCircle.StopRotation();
    }

    void arrangeBlocks()
    {
        // currentStation is 1-based, so station 1 uses stages[0].
        StageInfo stageInfo = currentLevelInfo.stages[currentStation - 1];
        float toTurnDegree = 0f;
        float calculatedAverageDegree = 0f;
        int preAverageCount = 0;
        // remainingLife is rebuilt from the blocks shown below, so each stage starts counting from
        // zero.
        innerCircle.remainingLife = 0;
        innerCircle.setStageInfo(stageInfo);
        outerCircle.setStageInfo(stageInfo);
        for (int i = 0; i < innerCircle.transform.childCount; i++)
        {
            bool isActive = !stageInfo.innerCircle_blockToBeClosedIndexes.Contains(i);
            innerCircle.transform.GetChild(i).gameObject.SetActive(isActive);
            // The brokenParts child holds the debris groups. It and every group stay enabled while
            // each single piece is hidden, ready for activateInvisibleBrokenParts.
            if (!innerCircle.transform.GetChild(i).gameObject.name.Equals("brokenParts"))
            {
                if (isActive)
                {
                    innerCircle.remainingLife++;
                }

                // Even indexes get the first inner material and odd ones the second, so
                // neighbouring blocks alternate.
                if (i % 2 == 0)
                {
                    innerCircle.transform.GetChild(i).GetComponent<MeshRenderer>().material = ColorManager.instance.getIcMaterial();
                }
                else
                {
                    innerCircle.transform.GetChild(i).GetComponent<MeshRenderer>().material = ColorManager.instance.getIc2Material();
                }
            }
            else
            {
                innerCircle.transform.GetChild(i).gameObject.SetActive(true);
                foreach (Transform blockLevel in innerCircle.transform.GetChild(i))
                {
                    blockLevel.gameObject.SetActive(true);
                    foreach (Transform block in blockLevel)
                    {
                        block.gameObject.SetActive(false);
                    }
                }
            }
        }

        for (int i = 0; i < outerCircle.transform.childCount; i++)
        {
            outerCircle.transform.GetChild(i).gameObject.SetActive(false);
            if (stageInfo.outerCircle_blockToBeOpenedIndexes.Contains(i))
            {
                outerCircle.transform.GetChild(i).GetComponent<MeshRenderer>().material = ColorManager.instance.getDisMaterial();
                outerCircle.transform.GetChild(i).gameObject.SetActive(true);
                // Every opened guard adds 15, so the average passed to the outer circle as its
                // start angle is 15 degrees whenever any guard is open (for example, 3 guards give
                // 45 / 3). When no guard is open it is toTurnDegree, which is 0.
                calculatedAverageDegree += 15f;
                preAverageCount += 1;
            }
        }

        innerCircle.transform.localEulerAngles = new Vector3(0, 0, 180);

        halka.GetComponent<MeshRenderer>().material = ColorManager.instance.getDisMaterial();

        // The inner direction alternates by station: even stations turn clockwise and odd ones do
        // not. The outer direction follows the sign of outerCircleSpeed.
        innerCircle.setCw(currentStation % 2 == 0);
        outerCircle.setCw(stageInfo.outerCircleSpeed > 0f);

        if (GameManager.instance.isInnerCircleShouldRotate)
        {
            innerCircle.setCw(!outerCircle.isCw);
            // Speed is 85% of ten degrees per ball interval; with an interval of 0.2 s that is
            // 42.5 degrees per second. StartRotation stores speed and direction, and the
            // StopRotation right after it keeps the circle still until startFanningThread calls
            // continueRotation at the end of the reveal.
            innerCircle.StartRotation((10f / Player.instance.TIME_INTERVAL_BETWEEN_TWO_BALLS) * 0.85f, stageInfo.innerCircleMovementType);
            innerCircle.StopRotation();

        }
        else
        {
            innerCircle.StopRotation();
        }
        
        // A zero outer speed falls back to the stage's inner speed.
        outerCircle.StartRotation(stageInfo.outerCircleSpeed != 0 ? stageInfo.outerCircleSpeed : stageInfo.innerCircleSpeed,
                                    stageInfo.outerCircleMovementType,
                                    preAverageCount == 0 ? toTurnDegree : calculatedAverageDegree / preAverageCount);

    }

    public void startFanningInnerCircle()
    {
        GameManager.instance.isInnerCircleFanning = true;
        arrangeBlocks();
        innerCircle.gameObject.SetActive(true);
        outerCircle.gameObject.SetActive(true);
        innerCircle.startFanning();
    }

    /// <summary>
    /// Picks an inner material from the direction and from the parity of the child count of
    /// GameManager's current controller's inner circle. Counter-clockwise gives the first material
    /// unless the count is even; clockwise gives the second unless the count is odd.
    /// </summary>
    public Material getCurrentMaterial()
    {
        Material newMat = ColorManager.instance.getIcMaterial();
        if (!innerCircle.isCw)
        {
            if (GameManager.instance.getCurrentBlockController().innerCircle.transform.childCount % 2 == 0)
            {
                newMat = ColorManager.instance.getIc2Material();
            }
        }
        else
        {
            newMat = ColorManager.instance.getIc2Material();
            if (GameManager.instance.getCurrentBlockController().innerCircle.transform.childCount % 2 == 1)
            {
                newMat = ColorManager.instance.getIcMaterial();
            }
        }
        return newMat;
    }

    /// <summary>
    /// Applies the same parity scheme as arrangeBlocks but leaves every block's active state as it
    /// is.
    /// </summary>
    public void refreshMaterials()
    {
        for (int i = 0; i < innerCircle.transform.childCount; i++)
        {
            if (!innerCircle.transform.GetChild(i).gameObject.name.Equals("brokenParts"))
            {
                if (i % 2 == 0)
                {
                    innerCircle.transform.GetChild(i).GetComponent<MeshRenderer>().material = ColorManager.instance.getIcMaterial();
                }
                else
                {
                    innerCircle.transform.GetChild(i).GetComponent<MeshRenderer>().material = ColorManager.instance.getIc2Material();
                }
            }
        }
        for (int i = 0; i < outerCircle.transform.childCount; i++)
        {
            outerCircle.transform.GetChild(i).GetComponent<MeshRenderer>().material = ColorManager.instance.getDisMaterial();
        }
        halka.GetComponent<MeshRenderer>().material = ColorManager.instance.getDisMaterial();
    }
}

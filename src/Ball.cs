/*
 * A pooled projectile that lives for three seconds and reacts only to the first trigger it enters
 * during play. Hitting an inner-circle part ("icSilindir", or a block at the bottom angle when the
 * inner circle rotates) makes the owning Blocks remove a part, and the ball goes back to BallPool.
 * Hitting an outer guard ("disSilindir") ends the game unless the ball is golden. BallPool clears
 * isMarked and isGolden when it recycles the ball.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    [HideInInspector]
    public bool isMarked = false;

    [HideInInspector]
    public bool isGolden = false;

    Material toBeUsedMaterial;
    /// <summary>
    /// Counts down only while the object is active. setBallSkin resets it to 3 seconds each time a
    /// ball is reused.
    /// </summary>
    float lifeTimer = 3f;

    /// <summary>
    /// Shows only the child whose index equals skinIndex and leaves the child named "Trail"
    /// untouched, so skinIndex counts the Trail child among the indexes.
    /// </summary>
    public void setBallSkin(int skinIndex)
    {
        lifeTimer = 3f;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name != "Trail")
            {
                transform.GetChild(i).gameObject.SetActive(i == skinIndex);
            }
        }
    }

    private void Update()
    {
        lifeTimer -= Time.deltaTime;
        if (lifeTimer <= 0f)
        {
            BallPool.instance.aBallDestroyed(this);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (!GameManager.instance.inGame || isMarked)
            return;

        // Marking before any other work makes later contacts in the same flight return early, so
        // one ball scores or ends the game at most once.
        isMarked = true;
        // The collider's parent's first child is taken as the circle's Blocks. For guard hits,
        // this is replaced below by going one level higher.
        Blocks parentBlock = col.GetComponent<Transform>().parent.GetChild(0).GetComponent<Blocks>();
        if (col.tag == "disSilindir")
        {
            Blocks guardBlock = col.GetComponent<Transform>().parent.GetComponent<Blocks>();
            parentBlock = guardBlock.transform.parent.GetChild(0).GetComponent<Blocks>();
            if (isGolden)
            {
                Debug.Log("isGolden is hit");
                if (toBeUsedMaterial != null)
                {
                    GetComponent<MeshRenderer>().material = toBeUsedMaterial;
                }
                parentBlock.aPartIsDestroyed(this, transform.position.y);
                BallPool.instance.aBallDestroyed(this);
                return;
            }
            else
            {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                // Random.Range with ints excludes the maximum, so the sideways impulse is -2, -1,
                // 0 or 1 while the ball is pushed back 5 units along -z.
                GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-2, 2), 0, -5), ForceMode.Impulse);
                GameManager.instance.gameOver(guardBlock, this);
                return;
            }
        }
        // In rotating mode the tag is not checked. Only a block found at the bottom angle counts;
        // otherwise the ball flies on and stays marked.
        if (GameManager.instance.isInnerCircleShouldRotate)
        {
            GameObject innerCircleHitGameObject = parentBlock.checkIfBallHitARotatingInnerBlock();
            if (innerCircleHitGameObject != null)
            {
                Debug.Log("innerCircleHitGameObject : "  + innerCircleHitGameObject.name);
                parentBlock.aPartIsDestroyed(this, transform.position.y, innerCircleHitGameObject);
                BallPool.instance.aBallDestroyed(this);
            }
        }
        else if (col.tag == "icSilindir")
        {
            if (toBeUsedMaterial != null)
            {
                GetComponent<MeshRenderer>().material = toBeUsedMaterial;
            }
            parentBlock.aPartIsDestroyed(this, transform.position.y);
            BallPool.instance.aBallDestroyed(this);
        }
    }

    public void setGolden(Material toBeUsedMaterial)
    {
        isGolden = true;
        this.toBeUsedMaterial = toBeUsedMaterial;
    }
}

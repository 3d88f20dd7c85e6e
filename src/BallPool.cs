/*
 * Keeps a starter set of ten Ball objects and moves them between an inactive and an active list
 * instead of creating and destroying them. getABall hands out a ball that is still disabled, so
 * the caller must position and enable it. aBallDestroyed and deActiveAllBalls stop each ball, hide
 * it and reset its flags before it is reused.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallPool : MonoBehaviour
{
    public GameObject ballPrefab;
    public List<Ball> inactiveBallList;
    public List<Ball> activeBallList;
    public static BallPool instance;
    /// <summary>
    /// This is only the starting size. getABall creates more balls when the inactive list is empty,
    /// so the pool can grow past ten.
    /// </summary>
    int MAX_NUMBER_OF_BALL = 10;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        inactiveBallList = new List<Ball>();
        activeBallList = new List<Ball>();
        for (int i = 0; i < MAX_NUMBER_OF_BALL; i++)
        {
            // Spawned far off-screen and disabled, so the balls neither show nor collide until
            // they are handed out.
            GameObject go = Instantiate(ballPrefab, new Vector3(9999, 9999f, 0), Quaternion.identity);
            go.SetActive(false);
            Ball ball = go.GetComponent<Ball>();
            ball.isMarked = false;
            ball.isGolden = false;
            inactiveBallList.Add(ball);
        }
    }

    public Ball getABall()
    {
        if (inactiveBallList.Count > 0)
        {
            // Takes balls from the front, and returned balls are appended at the back, so reuse
            // cycles through the pool in order.
            Ball ball = inactiveBallList[0];
            inactiveBallList.RemoveAt(0);
            activeBallList.Add(ball);
            return ball;
        }

        GameObject go = Instantiate(ballPrefab, new Vector3(9999, 9999f, 0), Quaternion.identity);
        go.SetActive(false);
        Ball newBall = go.GetComponent<Ball>();
        newBall.isMarked = false;
        newBall.isGolden = false;
        activeBallList.Add(newBall);
        return newBall;
    }

    /// <summary>
    /// Velocity is zeroed before disabling so that a reused ball does not start with its old
    /// motion.
    /// </summary>
    public void aBallDestroyed(Ball b)
    {
        b.GetComponent<Rigidbody>().velocity = Vector3.zero;
        b.isMarked = false;
        b.isGolden = false;
        b.gameObject.SetActive(false);
        activeBallList.Remove(b);
        inactiveBallList.Add(b);
    }

    /// <summary>
    /// Hides every ball, clears its flags and returns the active ones to the inactive list.
    /// </summary>
    public void deActiveAllBalls()
    {
        foreach (var ball in activeBallList)
        {
            ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
            ball.gameObject.SetActive(false);
            ball.isMarked = false;
            ball.isGolden = false;
        }
        foreach (var ball in inactiveBallList)
        {
            ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
            ball.gameObject.SetActive(false);
            ball.isMarked = false;
            ball.isGolden = false;
        }
        inactiveBallList.AddRange(activeBallList);
        activeBallList.Clear();
    }
}

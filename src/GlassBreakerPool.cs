/*
 * Keeps reusable glass breakers in two lists, moving each from inactive to active when handed out
 * and back when returned. Start builds the initial stock at (9999, 9999, 0), hidden and turned to
 * z -85. When the stock is empty, getAGlassBreaker instantiates another instead of failing.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlassBreakerPool : MonoBehaviour
{

    public GameObject glassBreakerPrefab;
    public List<GlassBreaker> inactiveGlassBreakerList;
    public List<GlassBreaker> activeGlassBreakerList;

    /// <summary>
    /// This is the size of the stock built in Start. With 1, a second request before the first
    /// breaker is returned creates a new one, leaving two in activeGlassBreakerList.
    /// </summary>
    private int MAX_NUMBER_OF_GLASS_BREAKER = 1;

    public static GlassBreakerPool instance;
    
    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Both lists are replaced here, discarding anything assigned in the Inspector, so
        // getAGlassBreaker needs Start to have run.
        inactiveGlassBreakerList = new List<GlassBreaker>();
        activeGlassBreakerList = new List<GlassBreaker>();
        for (int i = 0; i < MAX_NUMBER_OF_GLASS_BREAKER; i++) {
            GameObject g = GameObject.Instantiate(glassBreakerPrefab, new Vector3(9999, 9999,0), Quaternion.identity);
            g.transform.localEulerAngles = new Vector3(0, 0, -85);
            g.SetActive(false);
            GlassBreaker b = g.GetComponent<GlassBreaker>();
            inactiveGlassBreakerList.Add(b);
        }
    }

    

    public GlassBreaker getAGlassBreaker()
    {
        if (inactiveGlassBreakerList.Count > 0)
        {
            GlassBreaker g = inactiveGlassBreakerList[0];
            inactiveGlassBreakerList.RemoveAt(0);
            activeGlassBreakerList.Add(g);
            return g;
        }
        else {
            GameObject g = GameObject.Instantiate(glassBreakerPrefab, new Vector3(9999, 9999, 0), Quaternion.identity);
            g.transform.localEulerAngles = new Vector3(0, 0, -85);
            g.SetActive(false);
            GlassBreaker b = g.GetComponent<GlassBreaker>();
            activeGlassBreakerList.Add(b);
            g.SetActive(true);
            return b;
        }
    }

    /// <summary>
    /// reset runs before the object is hidden and listed as inactive, so the next caller gets
    /// shards at their starting positions.
    /// </summary>
    public void aGlassBreakerDestroyed(GlassBreaker g)
    {
        g.reset();
        g.gameObject.SetActive(false);
        activeGlassBreakerList.Remove(g);
        inactiveGlassBreakerList.Add(g);
    }

    /// <summary>
    /// Resets and hides every breaker in both lists but leaves list membership unchanged.
    /// </summary>
    public void deActiveGlassBreakers()
    {
        foreach (GlassBreaker b in activeGlassBreakerList) {
            b.reset();
            b.gameObject.SetActive(false);
        }
        foreach (GlassBreaker b in inactiveGlassBreakerList) {
            b.reset();
            b.gameObject.SetActive(false);
        }
    }
}

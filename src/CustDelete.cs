/*
 * Destroys whichever GameObject is passed in, as with Unity's Destroy.
 */
using UnityEngine;

public class CustDelete : MonoBehaviour
{
    public void DestroyObj(GameObject des)
    {
        Destroy(des);
    }
}

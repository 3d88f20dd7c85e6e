/*
 * Plays one glass-shatter effect. startBreaking moves the breaker onto the hit blocks, records
 * where every shard group sits, shows one of eight groups at random, tints all shards by the
 * blocks' remaining life, and fires vibration and sound. reset puts every group back at the
 * recorded local positions and turns all their shards back on, so it relies on startBreaking
 * having run first; until then the recorded positions are still Vector3.zero. GlassBreakerPool
 * calls reset before hiding a breaker for reuse.
 */
using UnityEngine;

public class GlassBreaker : MonoBehaviour
{
    /// <summary>
    /// These are the eight alternative shatter layouts. Each must be assigned, and every child of
    /// each needs a MeshRenderer, or the material loops below fail.
    /// </summary>
    public GameObject part1, part2, part3, part4, part5, part6, part7, part8;
    Vector3 initialPos1, initialPos2, initialPos3, initialPos4, initialPos5, initialPos6, initialPos7, initialPos8;


    public void startBreaking(Blocks blocks, Ball ball)
    {
        // Without blocks the glass keeps its position and the shards take the first material.
        if (blocks != null) {
            transform.position = blocks.transform.position;
        }
        // Clears any rotation, including the z of -85 the pool gives on creation, so the effect
        // carries no rotation from its setup or a previous use.
        transform.localEulerAngles = Vector3.zero;

        // These are taken on every call, before any shard moves, so reset returns the parts to
        // where they were when this break began.
        initialPos1 = part1.transform.localPosition;
        initialPos2 = part2.transform.localPosition;
        initialPos3 = part3.transform.localPosition;
        initialPos4 = part4.transform.localPosition;
        initialPos5 = part5.transform.localPosition;
        initialPos6 = part6.transform.localPosition;
        initialPos7 = part7.transform.localPosition;
        initialPos8 = part8.transform.localPosition;


        // The int overload of Random.Range excludes its upper bound, so variant is 1 to 8 and
        // exactly one of the eight shatter variants is shown.
        int variant = UnityEngine.Random.Range(1,9);
        // All eight are hidden first so a layout left on by an earlier break never shows beside
        // the new one.
        part1.SetActive(false);
        part2.SetActive(false);
        part3.SetActive(false);
        part4.SetActive(false);
        part5.SetActive(false);
        part6.SetActive(false);
        part7.SetActive(false);
        part8.SetActive(false);
        switch(variant){
            case 1:
                part1.SetActive(true);
            break;
            case 2:
                part2.SetActive(true);
            break;
            case 3:
                part3.SetActive(true);
            break;
            case 4:
                part4.SetActive(true);
            break;
            case 5:
                part5.SetActive(true);
            break;
            case 6:
                part6.SetActive(true);
            break;
            case 7:
                part7.SetActive(true);
            break;
            case 8:
                part8.SetActive(true);
            break;
        }

        // The parity of remainingLife picks the material. With 4 left, 4 % 2 == 0 gives
        // getIcMaterial; with 3 left it gives getIc2Material. A negative odd value such as -1 also
        // gives the second, since C# keeps the sign of the remainder.
        Material shardMaterial = blocks == null || blocks.remainingLife % 2 == 0 ? ColorManager.instance.getIcMaterial() : ColorManager.instance.getIc2Material();      
        // All eight groups are tinted, not only the one shown.
        foreach (Transform child in part1.transform)
        {
            child.GetComponent<MeshRenderer>().material = shardMaterial;
        }
        foreach (Transform child in part2.transform)
        {
            child.GetComponent<MeshRenderer>().material = shardMaterial;
        }
        foreach (Transform child in part3.transform)
        {
            child.GetComponent<MeshRenderer>().material = shardMaterial;
        }
        foreach (Transform child in part4.transform)
        {
            child.GetComponent<MeshRenderer>().material = shardMaterial;
        }
        foreach (Transform child in part5.transform)
        {
            child.GetComponent<MeshRenderer>().material = shardMaterial;
        }
        foreach (Transform child in part6.transform)
        {
            child.GetComponent<MeshRenderer>().material = shardMaterial;
        }
        foreach (Transform child in part7.transform)
        {
            child.GetComponent<MeshRenderer>().material = shardMaterial;
        }
        foreach (Transform child in part8.transform)
        {
            child.GetComponent<MeshRenderer>().material = shardMaterial;
        }
        

        VibrationManager.instance.doVibrate();
        SoundManager.instance.playSound();

        
    }

    public void reset()
    {
        part1.transform.localPosition = initialPos1;
        part2.transform.localPosition = initialPos2;
        part3.transform.localPosition = initialPos3;
        part4.transform.localPosition = initialPos4;
        part5.transform.localPosition = initialPos5;
        part6.transform.localPosition = initialPos6;
        part7.transform.localPosition = initialPos7;
        part8.transform.localPosition = initialPos8;

        // Each shard is switched on whether or not it was hidden, so a reused breaker starts with
        // complete layouts.
        foreach (Transform child in part1.transform)
        {
            child.gameObject.SetActive(true);
        }
        foreach (Transform child in part2.transform)
        {
            child.gameObject.SetActive(true);
        }
        foreach (Transform child in part3.transform)
        {
            child.gameObject.SetActive(true);
        }
        foreach (Transform child in part4.transform)
        {
            child.gameObject.SetActive(true);
        }
        foreach (Transform child in part5.transform)
        {
            child.gameObject.SetActive(true);
        }
        foreach (Transform child in part6.transform)
        {
            child.gameObject.SetActive(true);
        }
        foreach (Transform child in part7.transform)
        {
            child.gameObject.SetActive(true);
        }
        foreach (Transform child in part8.transform)
        {
            child.gameObject.SetActive(true);
        }
    }
}

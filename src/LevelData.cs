/*
 * Level layout stored as a ScriptableObject asset. Each level holds stages, and each stage sets
 * block index lists, speeds and movement types for an inner and an outer circle.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelData", menuName = "MyObjects/LevelData")]
public class LevelData : ScriptableObject
{
    public List<LevelInfo> levels;
}

[System.Serializable]
public class LevelInfo
{
    public List<StageInfo> stages;
}

[System.Serializable]
public class StageInfo
{
    public List<int> innerCircle_blockToBeClosedIndexes;        
    public List<int> outerCircle_blockToBeOpenedIndexes;
    public float innerCircleSpeed;
    public float outerCircleSpeed;
    public MovementType innerCircleMovementType;
    public MovementType outerCircleMovementType;
}

using System;
using UnityEngine;

/// <summary>
/// The data of one fish: its parts with their sprites, places and sorting, and its climate.
/// </summary>
[Serializable]
public class Fishes
{
    public int fishID;
    public int climateNumber;
    public string[] partName;
    public Vector3[] assetsPositions;
    public Sprite[] sprites;
    public int[] sortLayer;
    public bool isMirrored;
    public Vector3 mouthPosition;
}

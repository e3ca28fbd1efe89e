/*
 * Serializable tank entry with index, name, cost, speed, fire rate and cm.
 */
using System;
using UnityEngine;

[Serializable]
public class TankInfo
{
    public int Index;
    public string Name;
    public int Cost;
    public float Speed;
    public float FireRate;
    public string cm;
}

/*
 * Serializable per-player record of connection data, score, status, slot flag, tank type and tank
 * speed values.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerInfo
{
    public string username;
    public NetworkPlayer player;
    public string ipAdd;
    public int ping;
    public int score;
    public string status;
    public int playerID;
    public bool slotFree;
    public int typeOfTank;
    public float tanksSpeed;
    public float tanksFireSpeed;
    public int clientType;
}

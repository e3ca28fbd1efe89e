/*
 * Plain serializable record of one string and two integer fields, with no behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelInfo
{
    public string lname;
    public int index;
    public int status;
}

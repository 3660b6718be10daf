/*
 * Serializable snapshot of party level, player count and monster slots.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Encounter
{
    public int lvl;
    public int pCount; 
    public List<MonsterDB> enList = new List<MonsterDB>();
}

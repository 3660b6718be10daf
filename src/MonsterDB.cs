/*
 * Plain record for one monster, used as a saved library entry and as an encounter slot.
 */
using UnityEngine;
public class MonsterDB
{
    public string nameStr;
    public string noteStr;
    public int xp;
    public int count;
    public double cr;

    public void MonsterDBSetup(int xpI, double crI, string nameI, int countI = 0, string noteI = " ")
    {
        nameStr = nameI;
        xp = xpI;
        cr = crI;
        count = countI;
        noteStr = noteI;
    }
}

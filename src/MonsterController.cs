/*
 * Drives one monster slot in the UI. Dropdown and input-field callbacks store the new value and
 * then route through count_changed. count_changed recomputes the slot's xp and CR share and adds
 * only the difference from its last share to the global totals. Unless hold is set, it also copies
 * the slot into its entry of the shared encounter. SaveMonster writes the slot to the monster list
 * file and replaces any entry with the same name.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MonsterController : MonoBehaviour
{
    public double cr;
    /// <summary>
    /// The slot's last share of the totals, subtracted on the next recompute.
    /// </summary>
    private double crOld;
    public int xp;
    private int count;
    private int xpOld;
    private int countOld;
    private int outXp;
    private double outCr;
    public string monName;
    public string note;
    public int index;
    public bool hold;

    public TMP_Dropdown countDD;
    public TMP_Dropdown crDD;
    public TMP_InputField noteIF;
    public TMP_InputField monNameIF;
    public TMP_InputField xpIF;

    void Start()
    {
        // Only the last character of the object name is read, so Monster1 to Monster9 map to
        // indexes 0 to 8.
        index = int.Parse(this.name.Substring(this.name.Length - 1)) - 1;
    }

    public void CR_Changed(int inCR) 
    {
        if(crDD.value == 0)
        {
            cr = 0.25;
        }
        else if(crDD.value == 1)
        {
            cr = 0.5;
        }
        else if(crDD.value == 2)
        {
            cr = 0.75;
        }
        else
        {
            // Entries from 3 up are whole CRs: entry 3 is CR 1 and entry 5 is CR 3.
            cr = crDD.value - 2;
        }
        // Passing countOld recomputes the totals with the count unchanged.
        count_changed(countOld);
    }

    public void XP_Changed(string inXP) 
    {
        // A cleared or non-numeric field counts as 0 xp.
        int.TryParse(inXP, out xp);
        count_changed(countOld);
    }
    public void count_changed(int inCount) 
    {
        // A slot whose CR dropdown was never changed has cr 0, which is treated as the first
        // entry, 0.25.
        if (cr == 0)
            {cr = 0.25;}
        count = inCount;
        outXp = count * xp;
        outCr = count * cr;
        // Example: count 1 to 2 at xp 50 gives outXp 100 and xpOld 50, so totalXP rises by 50.
        Assets.Global.totalXP += (outXp - xpOld);
        Assets.Global.totalCount += (count - countOld);
        Assets.Global.totalCR += (outCr - crOld);
        crOld = outCr;
        xpOld = outXp;
        countOld = count;
        Assets.Global.updateMonster = true;
        // LoadEn sets hold while it fills in fields, so partial values are not written to the
        // encounter entry.
        if(!hold)
        {
            Assets.Global.encounter.enList[index].xp = xp;
            Assets.Global.encounter.enList[index].noteStr = note;
            Assets.Global.encounter.enList[index].nameStr = monName;
            Assets.Global.encounter.enList[index].cr = cr;
            Assets.Global.encounter.enList[index].count = count;
        }
    }

    public void name_Change(string inStr) 
    {
        monName = inStr;
        count_changed(countOld);
    }

    public void note_Change(string inStr) 
    {
        note = inStr;
        count_changed(countOld);
    }

    public void SaveMonster()
    {
        MonsterDB tempSaveMon = new MonsterDB();
        // Only xp, cr and name are kept, with count 0 and note " ".
        tempSaveMon.MonsterDBSetup(this.xp,this.cr, this.monName, 0,  " ");
        foreach(MonsterDB m in Assets.Global.monList)
        {
            // Removing inside foreach works here only because break leaves the loop before the
            // enumerator advances.
            if(m.nameStr == tempSaveMon.nameStr)
            {
                Assets.Global.monList.Remove(m);
                break;
            }
        }
        Assets.Global.monList.Add(tempSaveMon);
        Assets.Global.save(Assets.Global.monList, Application.dataPath + "/../MonsterDB.xml");
    }
}

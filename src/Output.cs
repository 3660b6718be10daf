/*
 * Computes and shows the encounter's difficulty. Start fills the shared encounter with eight empty
 * slots and loads the monster list. Update recomputes only when a global flag is set: calcMonster
 * for the monster side, CalcPlayers for the party thresholds, and then CalcOutput to compare the
 * two. SaveEncounter and LoadEn write and read the encounter under a typed file name. LoadEn then
 * pushes the loaded values back into the player dropdowns and the eight monster slots.
 */
using UnityEngine;
using TMPro;
using System.Xml.Serialization;

public class Output : MonoBehaviour
{
    private int totalOutXP;
    private int pEasy;
    private int pMed;
    private int pHard;
    private int pDeadly;
    public TMP_Text easy;
    public TMP_Text med;
    public TMP_Text hard;
    public TMP_Text deadly;
    public TMP_Text EXp;
    public TMP_Text Multi;
    public TMP_Text TotExp;
    public TMP_Text ER;
    public TMP_Text CR;

    public TMP_InputField fileName;

    void Start()
    {
        // One entry per MonsterController index, because count_changed writes enList[index]
        // directly.
        for(int i =0; i < 8; i++)
        {
            Assets.Global.encounter.enList.Add(new MonsterDB());
        }

        // The file sits one folder above the data path.
        Assets.Global.monList = Assets.Global.loadMons(Application.dataPath + "/../MonsterDB.xml");
    }

    void Update()
    {
        if(Assets.Global.updateMonster)
        {
            calcMonster();
            Assets.Global.updateMonster = false;
            // CalcOutput runs after each recompute so the rating uses the newest values on both
            // sides.
            CalcOutput();
        }
        if(Assets.Global.updatePlayers)
        {
            CalcPlayers();
            Assets.Global.updatePlayers = false;
            CalcOutput();
        }
    }

    /// <summary>
    /// Rows are the easy, medium, hard and deadly thresholds for one player; the 20 columns are
    /// levels 1 to 20.
    /// </summary>
    int[,] xpGraph = new int[,] { {25,50,75,125,250,300,350,450,550,600,800,1000,1100,1250,1400,1600,2000,2100,2400,2800},
                                {50,100,150,250,500,600,750,900,1100,1200,1600,2000,2200,2500,2800,3200,3900,4200,4900,5700},
                                {75,150,225,375,750,900,1100,1400,1600,1900,2400,3000,3400,3800,4300,4800,5900,6300,7300,8500},
                                {100,200,400,500,1100,1400,1700,2100,2400,2800,3600,4500,5100,5700,6400,7200,8800,9500,10900,12700}
                            };
    public void calcMonster()
    {
        float multi = 0;
        // Monster count to multiplier: 1 gives 1, 2 gives 1.5, 3-6 give 2, 7-10 give 2.5, 11-14
        // give 3, and 15 or more give 4. A count of 0 leaves 0. For example, 4 monsters with 300
        // total xp give 600.
        switch(Assets.Global.totalCount)
        {
            case 1:
                multi = 1;
            break;
            case 2:
                multi = 1.5f;
            break;
            default:
                int temp = Assets.Global.totalCount;
                if(temp >= 3 && temp <=6)
                    {multi = 2;}
                else
                {
                    if(temp >=7 && temp <= 10)
                        {multi = 2.5f;}
                    else
                    {
                        if(temp >= 11 && temp <=14)
                            {multi = 3;}
                        else
                        {
                            if(Assets.Global.totalCount >=15)
                            {multi = 4;}
                        }
                    }
                }
            break;
        }
        // The cast truncates any fraction, so 1.5 times 75 shows as 112.
        totalOutXP = (int)(multi * Assets.Global.totalXP);
        EXp.text = string.Format("{0} xp",totalOutXP);
        Multi.text = multi.ToString();
        TotExp.text = string.Format("{0} xp", Assets.Global.totalXP);
        CR.text = string.Format("{0}", Assets.Global.totalCR);
    }

    public void CalcPlayers()
    {
        Assets.Global.encounter.lvl = Assets.Global.playerLvl;
        Assets.Global.encounter.pCount = Assets.Global.playerCount;
        // Example: 4 players at level 3 give pEasy 4*75 = 300 and pDeadly 4*400 = 1600.
        pEasy = Assets.Global.playerCount * xpGraph[0,Assets.Global.playerLvl - 1];
        pMed = Assets.Global.playerCount * xpGraph[1, Assets.Global.playerLvl - 1];
        pHard = Assets.Global.playerCount * xpGraph[2, Assets.Global.playerLvl - 1];
        pDeadly = Assets.Global.playerCount * xpGraph[3, Assets.Global.playerLvl - 1];
        easy.text = string.Format("{0} xp", pEasy);
        med.text = string.Format("{0} xp",pMed);
        hard.text = string.Format("{0} xp",pHard);
        deadly.text = string.Format("{0} xp",pDeadly);
    }
    public void CalcOutput()
    {
        // pEasy is not compared; anything below the medium threshold is rated Easy, e.g. 250 xp
        // against pMed 600.
        if(totalOutXP < pMed)
        {
            ER.text = "Easy";
            return;
        }
        if(totalOutXP >= pMed && totalOutXP < pHard)
        {
            ER.text = "Medium";
            return;
        }
        if(totalOutXP >= pHard && totalOutXP < pDeadly)
        {
            ER.text = "Hard";
            return;
        }
        // Reached only when totalOutXP is at or above pDeadly.
        ER.text = "Deadly";
    }

    public void SaveEncounter()
    {
        string filePath = Application.dataPath + "/../" + fileName.text;
        // The path is only used when a name was typed.
        if(!string.IsNullOrEmpty(fileName.text))
        {
            Assets.Global.save(Assets.Global.encounter, filePath);
        }
    }

    public void LoadEn()
    {
        string filePath = Application.dataPath + "/../" + fileName.text;
        if(!string.IsNullOrEmpty(fileName.text))
        {
            // With no name nothing is loaded, and the current encounter is pushed back into the
            // UI.
            Assets.Global.loadEncounter(filePath);
        }
        PlayerInfo info = GameObject.Find("Player info").GetComponent(typeof(PlayerInfo)) as PlayerInfo;
        // Dropdown indexes are one less than the stored values, matching PlayerInfo's plus one.
        info.playerCountDD.value = Assets.Global.encounter.pCount - 1;
        info.playerLvlDD.value = Assets.Global.encounter.lvl - 1;
        // The update methods are called directly so the globals take the loaded party.
        info.updateCount(Assets.Global.encounter.pCount - 1);
        info.updateLevel(Assets.Global.encounter.lvl - 1);

        int x = 1;
        foreach(MonsterDB m in Assets.Global.encounter.enList)
        {
            // Slots are found as Monster1, Monster2 and so on, one for each enList entry in order.
            MonsterController slot = GameObject.Find("Monster Info/Monster" + x.ToString()).GetComponent(typeof(MonsterController)) as MonsterController;
            // hold stops count_changed, if set off by these field changes, from writing
            // half-filled values into the encounter entry.
            slot.hold = true;
            slot.monName = m.nameStr;
            slot.xp = m.xp;
            slot.cr = m.cr;
            slot.note = m.noteStr;
            // The count is used as the dropdown index, so entry n means n monsters.
            slot.countDD.value = m.count;
            // CR 0 is a slot whose dropdown was never touched, shown as its first entry.
            if(m.cr == 0.25 || m.cr == 0)
            {
                slot.crDD.value = 0;
            }
            else if(m.cr == 0.5)
            {
                slot.crDD.value = 1;
            }
            else if(m.cr == 0.75)
            {
                slot.crDD.value = 2;
            }
            else
            {
                // Inverse of CR_Changed: CR 3 maps to entry 5.
                slot.crDD.value = (int)m.cr + 2;
            }
            slot.monNameIF.text = m.nameStr;
            slot.xpIF.text = m.xp.ToString();
            slot.noteIF.text = m.noteStr;
            slot.hold = false;
            // This last call, with hold off, updates the totals and the encounter entry once all
            // fields are in place.
            slot.count_changed(m.count);
            x++;
        }
    }
}

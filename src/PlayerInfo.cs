/*
 * Dropdown callbacks for party size and level. They turn the zero-based index into a one-based
 * value and flag Output to recompute.
 */
using UnityEngine;
using TMPro;
public class PlayerInfo : MonoBehaviour
{
    public static int count;
    public TMP_Dropdown playerCountDD;
    public TMP_Dropdown playerLvlDD;

    public void updateCount(int count)
    {
        Assets.Global.updatePlayers = true;
        Assets.Global.playerCount = count + 1;
    }

    public void updateLevel(int lvl)
    {
        Assets.Global.updatePlayers = true;
        Assets.Global.playerLvl = lvl + 1;
    }
}

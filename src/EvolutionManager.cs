/*
 * Tracks the player's rebirth stage: the stage already reached, the next one to reach, and the
 * reset that moves from one to the other. Evolute grants the next stage's chips and diamonds,
 * wipes run progress, then rebuilds heroes and the player's globals.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class EvolutionManager : MonoBehaviour
{
    public static EvolutionData EvoData;
    /// <summary>
    /// Holds stage index EvolutionLv - 1 and stays null until the user has evolved once.
    /// </summary>
    public static Evolution EvolutionNow;
    public static Evolution EvolutionNext;

    void Start()
    {
        Init();
    }

    public static void Init()
    {
        if (EvoData == null)
        {
            EvoData = Persistence.LoadEvolution();
            if (Data.User.EvolutionLv > 0)
            {
                EvolutionNow = GetEvolution(Data.User.EvolutionLv - 1);
            }
            EvolutionNext = GetEvolution(Data.User.EvolutionLv);
        }
    }

    public static void Evolute()
    {
        Data.UserInfo user = Data.User;
        user.EvolutionLv += 1;
        // The rewards are read here, before EvolutionNext is replaced below.
        user.Chip += EvolutionNext.Chip;
        user.Diamond += EvolutionNext.Diamond;
        user.Level = 1;
        user.SkillHex = new int[7];
        user.HeroLevels = new int[20];
        user.DamageLv = 0;
        user.Gold = 0;
        user.Unlocked.Clear();

        EquipManager.ClearUsed();
        // Cleared so the managers rebuild from the reset save.
        PlayerManager.Info = null;
        HeroManager.Heroes = null;

        if (Data.User.EvolutionLv > 0)
        {
            EvolutionNow = GetEvolution(Data.User.EvolutionLv - 1);
        }
        EvolutionNext = GetEvolution(Data.User.EvolutionLv);
        HeroManager.Init();
        PlayerManager.LoadGlobal();

        GameStat.Evolve();
    }

    /// <summary>
    /// Stages past the table extend the last entry linearly: with 5 entries, lv 7 copies entry 4
    /// and adds the increments 3 times. The list needs at least one entry.
    /// </summary>
    public static Evolution GetEvolution(int lv)
    {
        Evolution evo = null;
        List<Evolution> evos = EvoData.Evolutions;
        if (lv < evos.Count)
        {
            evo = evos[lv];
        }
        else
        {
            Evolution s = evos[evos.Count - 1];
            lv -= (evos.Count - 1);
            evo = new Evolution();
            evo.Copy(s);
            evo.Add(EvoData, lv);
        }
        return evo;
    }

}

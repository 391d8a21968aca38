using UnityEngine;

/// <summary>
/// Game-wide tuning values, read once from Resources/Data/Config.
/// </summary>
public class Config
{
    static Config instance;

    public static Config Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Persistence.LoadConfig();
            }
            return instance;
        }
    }

    // Suit bonus at full suit level; scaled by the suit level (0..1) of a fully dressed wearer.
    public EquipLevel SuitParam;
    // Offline gold multiplier by DPS / the level's offline DPS.
    public AnimationCurve OfflineCurve;
    public float SuperAttackDuring;
    public int GoldChestCost;
    // Stages playable beyond the highest one reached.
    public int LayerMax;
    public double ShareDiamond;
    public int VideoMax;
}

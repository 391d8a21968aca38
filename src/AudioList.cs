/*
 * Static registry of sound clips, with UI_ names for interface sounds and FX_ names for battle
 * sounds. Nothing in this class loads them, so each field stays null until other code assigns it.
 */
using UnityEngine;

public class AudioList
{
    public static AudioClip UI_Clcik;
    public static AudioClip UI_Close;
    public static AudioClip UI_CountDown;
    public static AudioClip UI_Enter;
    public static AudioClip UI_Equip;
    public static AudioClip UI_EquipLvUp;
    public static AudioClip UI_GetChip;
    public static AudioClip UI_GetDiamond;
    public static AudioClip UI_GetGold;
    public static AudioClip UI_Leave;
    public static AudioClip UI_LevelUp;
    public static AudioClip UI_ShowWin;
    public static AudioClip UI_Slide;
    public static AudioClip UI_OpenChest;
    public static AudioClip UI_ShowChest;
    public static AudioClip UI_Notice01;
    public static AudioClip UI_Notice02;
    public static AudioClip UI_Notice03;

    public static AudioClip FX_ClickFairy;
    /// <summary>
    /// FX_Combo1 to FX_Combo4 are separate fields rather than an array, so picking one by a combo
    /// number needs an explicit mapping from number to field.
    /// </summary>
    public static AudioClip FX_Combo1;
    public static AudioClip FX_Combo2;
    public static AudioClip FX_Combo3;
    public static AudioClip FX_Combo4;
    public static AudioClip FX_DeathBoss;
    public static AudioClip FX_DeathEnemy;
    public static AudioClip FX_DeathGoblin;
    public static AudioClip FX_DropGold;
    public static AudioClip FX_Hit;
    public static AudioClip FX_Skill1;
    public static AudioClip FX_Skill2;
    public static AudioClip FX_Skill3;
    public static AudioClip FX_Skill4;
    public static AudioClip FX_OneKill;
}

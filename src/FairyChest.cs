using System;
using UnityEngine;

/// <summary>
/// The chest a hit fairy leaves (PrefabKey.Other.Chest). When shown it opens: it gives one thing
/// of the chest table (gold as worth of the stage's enemies), shows it on its "Value" label for a
/// second, then hides.
/// </summary>
public class FairyChest : MonoBehaviour
{
    const float ShowTime = 1f;

    // Resources/Data/Chest.xml: what a chest can hold
    static DropData Table;

    // 0 while closed; counts down while open
    float showTime;

    void Update()
    {
        if (showTime <= 0)
        {
            showTime = ShowTime;
            Open();
            return;
        }
        showTime -= Time.deltaTime;
        if (showTime <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    void Open()
    {
        if (Table == null)
        {
            Table = Persistence.LoadChest();
        }
        LevelInfo level = LevelManager.Instance.Level;
        DropInfo info = Table.Infos[UnityEngine.Random.Range(0, Table.Infos.Count)];
        string text = "+" + info.Change;
        switch (info.Type)
        {
            case DropInfo.DropType.Gold:
                // Change coins, each worth one enemy of the stage.
                text = "+" + GHTool.ShowDoubleInShortString(LevelManager.DropGolds(level.EnemyGolds * info.Change, info.Change, transform));
                break;
            case DropInfo.DropType.Chip:
                int chip = (int)(info.Change * (1 + GlobalState.PlayerState.ChipIncrease));
                Data.User.Chip += chip;
                GameStat.GetChip(chip);
                text = "+" + chip;
                break;
            case DropInfo.DropType.Diamond:
                Data.User.Diamond += info.Change;
                GameStat.GetDiamond(info.Change);
                break;
            default:
                // A timed effect, run by the skill of the same name for During seconds; it is named
                // as the player's skill of that kind.
                int id = (int)Enum.Parse(typeof(PrefabKey.Skill), info.Type.ToString());
                SkillInfo skill = new SkillInfo((PrefabKey.Skill)id, PlayerManager.Info.Skills.Find(s => s.ID == id).SpriteName);
                skill.Param = info.Param;
                skill.During = info.During;
                SkillManager.Instance.UseSkill(skill);
                text = Internation.GetProperty("SkillName-" + skill.SpriteName);
                break;
        }
        transform.Find("Value").GetComponent<UILabel>().text = text;
    }
}

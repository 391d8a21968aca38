/*
 * Per-scene skill runner. Skills is the player's skill list, taken from PlayerManager.Info at
 * Start, and UsingSkills holds activated skills with a positive During. Update counts each
 * LastTime down to 0 and drops active skills whose Info.KeepTime has reached 0. UseSkill restarts
 * an active skill with the same ID or else takes a fresh one from PoolManager, and OnDestroy ends
 * active skills and zeroes every KeepTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillManager : MonoBehaviour {

    public static SkillManager Instance;
    private List<SkillInfo> Skills; // 技能信息列表
    public List<Skill> UsingSkills; // 当前使用中的技能

    // Use this for initialization
    void Start () {
        Instance = this;
        if (PlayerManager.Info != null)
            Skills = PlayerManager.Info.Skills;

        UsingSkills = new List<Skill>();
    }

    // Update is called once per frame
    void Update () {

        // Without player info at Start, Skills stays null and Update does nothing.
        if (Skills == null) return;

        for (int i = 0; i < Skills.Count; i++)
        {
            var info = Skills[i];
            if (info.LastTime > 0)
            {
                info.LastTime -= Time.deltaTime;
                // Clamping keeps LastTime at exactly 0; for example, 0.01 left minus a 0.016 s
                // frame becomes 0 rather than -0.006.
                if (info.LastTime < 0) info.LastTime = 0;
            }
        }

        // Iterating backwards lets RemoveAt run without skipping the next entry.
        for (int i = UsingSkills.Count-1; i >= 0; i--)
        {
            var skill = UsingSkills[i];
            if(skill.Info.KeepTime <= 0)
            {
                UsingSkills.RemoveAt(i);
            }
        }

    }

    public void UseSkill(int index)
    {
        var info = Skills[index];
        UseSkill(info);

        AudioClip clip = null;
        
        // Indexes without a case, including any above 6, play no sound.
        switch (index)
        {
            case 0: clip = AudioList.FX_Skill1; break;
            case 1: clip = AudioList.FX_Skill1; break;
            case 3: clip = AudioList.FX_Skill4; break;
            case 4: clip = AudioList.FX_Skill3; break;
            case 5: clip = AudioList.FX_Skill2; break;
            case 6: clip = AudioList.FX_Skill3; break;
        }

        if(clip != null)
            AudioManager.Play(clip, 1);
    }

    public void UseSkill(SkillInfo info)
    {
        bool isExist = false;
        for (int i = 0; i < UsingSkills.Count; i++)
        {
            var skill = UsingSkills[i];
            if(skill.Info.ID == info.ID)
            {
                isExist = true;
                skill.EndSkill();
                skill.Init(info);
                skill.UseSkill();
                break;
            }
        }

        if (!isExist)
        {
            var obj = PoolManager.GetObject(info.ID);
            var skill = obj.GetComponent<Skill>();
            skill.Init(info);
            skill.gameObject.SetActive(true);
            skill.UseSkill();
            // Skills with no positive During are fired but not tracked.
            if (skill.Info.During > 0)
            {
                UsingSkills.Add(skill);
            }
        }
    }

    /// <summary>
    /// 调用销毁方法将卸掉技能，由于技能有不需要调用的技能在相应对象销毁的时候删除自身，此处只处理当前带有保持保持时间的技能
    /// </summary>
    public void OnDestroy()
    {
        if (Skills == null) return;

        for (int i = 0; i < UsingSkills.Count; i++)
        {
            var skill = UsingSkills[i];
            skill.EndSkill();
        }

        for (int i = 0; i < Skills.Count; i++)
        {
            var info = Skills[i];
            info.KeepTime = 0;
        }
    }

    //调试功能
    public void ResetSkill()
    {
        for (int i = 0; i < Skills.Count; i++)
        {
            var info = Skills[i];
            info.LastTime = 0;
        }

    }

    //调试功能
	public void ApplySkill()
	{
        for (int i = 0; i < UsingSkills.Count; i++)
        {
            UsingSkills[i].StartSkill();
        }
    }

}

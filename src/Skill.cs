/*
 * Base for timed skills. Init hides the GameObject only the first time it runs. UseSkill sets
 * KeepTime from During and LastTime from CD, then calls StartSkill. Update counts KeepTime down
 * and, at zero, calls EndSkill and hides the object.
 */
using Spine.Unity;

public abstract class Skill : UnityEngine.MonoBehaviour
{
    public SkillInfo Info;

    protected UnityEngine.GameObject mGo;

    protected UnityEngine.Transform mTran;

    private void Start()
    {
        Init();
    }

    void Init()
    {
        if (mGo == null)
        {
            mGo = gameObject;
            mTran = transform;
            mGo.SetActive(false);
        }
    }

    public void Init(SkillInfo info)
    {
        this.Info = info;

        Init();
    }

    private void Update()
    {
        // A During of 0 leaves KeepTime at 0, so EndSkill is never called for that use. The
        // countdown also runs only while the GameObject is active, because Unity skips Update on
        // inactive objects.
        if (Info.KeepTime > 0f)
        {
            Info.KeepTime -= UnityEngine.Time.deltaTime;
            if (Info.KeepTime <= 0f)
            {
                Info.KeepTime = 0;
                EndSkill();
                mGo.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 使用技能
    /// </summary>
    public void UseSkill()
    {
        Info.KeepTime = Info.During;
        Info.LastTime = Info.CD;
        StartSkill();
    }

    public abstract void StartSkill();

    public abstract void EndSkill();

}

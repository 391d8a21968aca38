/*
 * Drives the tutorial overlay, one guide at a time, stored statically so it survives the manager's
 * scene being reloaded. BeginGuide loads a guide and NextStep advances it, granting the reward
 * after the last step. ShowStep places the hint text, the pointing hand and a clickable button
 * over the target, and Update slides the hand between steps.
 */
using UnityEngine;

public class GuideManager : MonoBehaviour
{
    public static Guide CurrentGuide;
    public static GuideManager Instance;

    private GameObject UI;
    private GameObject Notice;
    private GameObject Hand;
    private GameObject Button;
    private UISprite BtnSprite;
    private BoxCollider BtnColl;

    private GameObject Icon;

    public bool Move;
    private Vector2 TargetPos;
    /// <summary>
    /// Size used to stretch the button over the whole screen for Cover steps.
    /// </summary>
    private Vector2 MaxSize = new Vector2(10000, 10000);

    public bool Helping
    {
        get
        {
            return UI.activeSelf;
        }
    }

    void Start()
    {
        Instance = this;
        UI = GameObject.Find("MainUI/Main/Guide");
        Notice = UI.transform.Find("Panel/Notice").gameObject;
        Hand = UI.transform.Find("Panel/Hand").gameObject;
        Button = UI.transform.Find("Panel/Button").gameObject;
        BtnSprite = Button.GetComponent<UISprite>();
        BtnColl = Button.GetComponent<BoxCollider>();
        Icon = UI.transform.Find("Panel/Notice/Diamond").gameObject;

        // Resumes a guide whose step was waiting for this scene.
        if (CurrentGuide != null)
        {
            ShowStep();
        }
    }

    void Update()
    {
        if (Move)
        {
            // Moves a fraction of the remaining distance each frame, so the hand slows near the
            // target. Within 2 units it snaps and re-enables the button, which stays unclickable
            // while the hand travels.
            Vector2 pos = Vector2.Lerp(Hand.transform.localPosition, TargetPos, Time.smoothDeltaTime * 10);
            Hand.transform.localPosition = pos;
            if (Vector2.Distance(pos, TargetPos) < 2f)
            {
                Move = false;
                Hand.transform.localPosition = TargetPos;
                BtnColl.enabled = true;
            }
        }
    }

    public void BeginGuide(Guide.GuideType type)
    {
        if (CurrentGuide == null)
        {
            CurrentGuide = Persistence.LoadGuide(type);
            // Starts at -1 so the increment in NextStep lands on step 0.
            CurrentGuide.StepIndex = -1;
            NextStep();
        }
    }

    public void NextStep()
    {
        CurrentGuide.StepIndex++;
        // Past the last step, the guide is recorded as done, its diamonds are paid and
        // CurrentGuide is cleared. Otherwise a step with Next false is not shown here and waits
        // for ShowStep, for example from Start after a scene load.
        if (CurrentGuide.StepIndex >= CurrentGuide.Steps.Count)
        {
            Data.UserInfo user = Data.User;
            switch (CurrentGuide.Type)
            {
                case Guide.GuideType.FirstGame:
                    user.FirstGameGuided = true;
                    break;
                case Guide.GuideType.UnlockHero:
                    user.UnlockHeroGuided = true;
                    break;
            }
            user.Diamond += CurrentGuide.Diamond;
            GameStat.GetDiamond(CurrentGuide.Diamond);
            AudioManager.Play(AudioList.UI_GetDiamond, 1f);
            CurrentGuide = null;
        }
        else if (CurrentGuide.GetStep().Next)
        {
            ShowStep();
        }
    }

    public void ShowStep()
    {
        Step step = CurrentGuide.GetStep();
        // A step belonging to another scene is skipped silently; Start shows it once that scene
        // loads.
        if (step.Scene == UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
        {
            UI.SetActive(true);
            step.Init(UI, Button);
            if (step.Desc.Length > 0)
            {
                this.Notice.gameObject.SetActive(true);
                string desc = Internation.GetProperty(step.Desc);
                // Count fills the description's format placeholder and also turns on the diamond
                // icon.
                if (step.Count > 0)
                {
                    desc = string.Format(desc, step.Count);
                }
                this.Notice.transform.Find("Text").GetComponent<UILabel>().text = desc;
            }
            else
            {
                this.Notice.gameObject.SetActive(false);
            }
            Icon.SetActive(step.Count > 0);
            // Cover hides the hand and centres a screen-sized button, so any tap advances the
            // guide.
            if (step.ButtonShape == Step.Shape.Cover)
            {
                Hand.SetActive(false);
                BtnSprite.SetDimensions((int)MaxSize.x, (int)MaxSize.y);
                Button.transform.localPosition = Vector3.zero;
                BtnColl.size = MaxSize;
                BtnColl.enabled = true;
            }
            else
            {
                // A hand already on screen glides to the new spot, and the button waits for Update
                // to enable it; a hidden hand appears there at once.
                if (Hand.activeSelf)
                {
                    Move = true;
                    TargetPos = step.HandPos;
                    BtnColl.enabled = false;
                }
                else
                {
                    Hand.transform.localPosition = step.HandPos;
                    Hand.SetActive(true);
                    BtnColl.enabled = true;
                }
                // The shape's name doubles as the sprite name.
                BtnSprite.spriteName = step.ButtonShape.ToString();
                BtnSprite.SetDimensions((int)step.ButtonSize.x, (int)step.ButtonSize.y);
                Button.transform.localPosition = step.ButtonPos;
                BtnColl.size = step.ButtonSize;
            }
        }
    }
}

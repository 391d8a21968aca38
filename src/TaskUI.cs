/*
 * Shows the task list panel, with one TaskItem row per entry of TaskManager.Tasks; each row reads
 * its saved progress from Data.DataCenter.Tasks at the same index. A row's claim button asks
 * TaskManager for the reward and stores the returned task as the row's Task. It also sends a
 * diamond icon along a curved path under the panel's Top transform, where MainUI.GetDiamond
 * credits it. Opening the panel refreshes every row and plays the "Show" clip forward; closing
 * plays it backward and returns to home.
 */
using UnityEngine;

public class TaskUI
{
    Transform UI;
    GameObject mGo;
    MainUI Main;
    Animation Anim;
    TaskItem[] TaskItems;

    public TaskUI(Transform ui, MainUI main)
    {
        UI = ui;
        mGo = UI.gameObject;
        Main = main;
        Anim = UI.GetComponent<Animation>();

        Transform ListView = UI.Find("ListPanel/TaskList/ScrollView/Center");
        Task[] tasks = TaskManager.Tasks;
        Transform Top = UI.Find("Top");

        // Rows are created once here, so the list length is fixed to the task count at
        // construction.
        TaskItems = new TaskItem[tasks.Length];
        for (int i = 0; i < tasks.Length; i++)
        {
            TaskItems[i] = new TaskItem(i, ListView, Main, Top);
        }

        // Closing always hands over to the home panel.
        UIEventListener.Get(UI.Find("ListPanel/Btn_Close").gameObject).onClick = delegate(GameObject sender)
        {
            AudioManager.Play(AudioList.UI_Close, 1f);
            ShowUI(false);
            Main.ShowHome();
        };

        // Subscribing keeps the title in the current language whenever the language event fires.
        Internation.InitEvent += InitLanguage;
        InitLanguage();
    }

    void InitLanguage()
    {
        UI.Find("ListPanel/Title").GetComponent<UILabel>().text = Internation.GetProperty("TitleTask");
    }

    public void ShowUI(bool isShow)
    {
        // Requests made while the clip is still playing are ignored, so a show or hide cannot
        // interrupt the other.
        if (Anim.isPlaying) return;

        if (isShow)
        {
            for (int i = 0; i < TaskItems.Length; i++)
            {
                TaskItems[i].ShowUI();
            }

            mGo.SetActive(true);
            Anim["Show"].normalizedTime = 0f;
            Anim["Show"].speed = 1f;
            Anim.Play("Show");
        }
        else
        {
            // Hiding rewinds the same clip from its end at speed -1 instead of using a separate
            // clip; the GameObject is not deactivated here.
            Anim["Show"].normalizedTime = 1f;
            Anim["Show"].speed = -1f;
            Anim.Play("Show");
        }
    }

    class TaskItem
    {
        /// <summary>
        /// Rows are stacked 133 units apart downward: row 3 sits at y = -399.
        /// </summary>
        const int OffsetY = -133;
        MainUI Main;
        int Index;
        Task Task;
        GameObject mGo;
        Transform UI;
        UILabel Progress;

        UISprite BtnGet;
        UILabel Desc;
        UILabel Get;
        Transform TopUI;
        Transform IconTran;
        UISprite[] Stars;
        BoxCollider BtnBox;
        UILabel Count;

        public TaskItem(int index, Transform ListView, MainUI main, Transform top)
        {
            Index = index;
            Main = main;
            TopUI = top;
            // Each row is a fresh prefab instance, not pooled, parented to the scroll view centre.
            mGo = GameObject.Instantiate(PrefabList.UI.TaskItem);
            UI = mGo.transform;
            UI.parent = ListView;
            UI.localScale = Vector3.one;
            UI.localPosition = new Vector3(0, Index * OffsetY, 0);

            Task = TaskManager.Tasks[Index];
            UI.Find("Icon").GetComponent<UISprite>().spriteName = "Task_" + Task.Type;
            Desc = UI.Find("Desc").GetComponent<UILabel>();
            Count = UI.Find("Btn_Get/Param").GetComponent<UILabel>();
            Progress = UI.Find("Progress").GetComponent<UILabel>();
            BtnGet = UI.Find("Btn_Get").GetComponent<UISprite>();
            BtnBox = UI.Find("Btn_Get").GetComponent<BoxCollider>();
            Get = UI.Find("Btn_Get/GET").GetComponent<UILabel>();
            IconTran = UI.Find("Btn_Get/Icon");

            Transform stars = UI.Find("Stars");
            Stars = new UISprite[stars.childCount];
            for (int i = 0; i < stars.childCount; i++)
            {
                Stars[i] = stars.GetChild(i).GetComponent<UISprite>();
            }

            UIController.RegisteredCallBack(BtnGet.transform, GetReward, null);
            ShowUI();
        }

        public void ShowUI()
        {
            // LoopIndex is the number of lit stars: with LoopIndex 2, stars 0 and 1 use "Star2"
            // and the rest "Star".
            int star = Data.DataCenter.Tasks[Index].LoopIndex;
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].spriteName = (i < star) ? "Star2" : "Star";
            }

            // The claim button works only when the task reports IsNotice and LoopIndex is below
            // five; otherwise it gets the dimmed sprite and its collider is disabled so taps are
            // not received.
            if (Task.IsNotice && Data.DataCenter.Tasks[Index].LoopIndex < 5)
            {
                BtnGet.spriteName = "Btn_Get";
                BtnBox.enabled = true;
            }
            else
            {
                BtnGet.spriteName = "Btn_Get2";
                BtnBox.enabled = false;
            }

            Progress.text = Task.GetCountDesc();
            Desc.text = Internation.GetProperty(Task.Desc);
            Get.text = Internation.GetProperty("TxtGet");
            // The reward label shows DataIndex, the same value later sent as the diamond amount.
            Count.text = "+ " + Task.DataIndex;
        }

        void GetReward()
        {
            // Clicks when IsNotice is false do nothing, a second guard besides the disabled
            // collider.
            if (Task.IsNotice)
            {
                // The fly-in is started before Task is replaced, so the diamond amount passed to
                // it is the reward of the task being claimed.
                FlyToTarget();
                // The star at the current LoopIndex is the next one to light, so its tween plays
                // before TaskManager.GetReward returns the following task.
                Stars[Data.DataCenter.Tasks[Index].LoopIndex].GetComponent<UIPlayTween>().Play(true);
                Task = TaskManager.GetReward(Task);
                AudioManager.Play(AudioList.UI_EquipLvUp, 1f);
                ShowUI();
            }
        }

        void FlyToTarget()
        {
            // As in MainUI.FlyToTarget, the icon is parented under the button icon to take its
            // position, then moved under TopUI keeping its world position.
            GameObject go = PoolManager.GetObject((int)PrefabKey.UI.IconDiamond);
            go.transform.parent = IconTran;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            go.transform.parent = TopUI;
            go.SetActive(true);

            Vector3 start = go.transform.localPosition;
            Vector3 end = go.GetComponent<GoldChest>().Target;

            // The middle point bends the path: it starts halfway between start and end, then is
            // pushed 60 to 120 units left or right at random and up to 50 units up or down. From
            // (0,0) to (200,100) the middle is (100,50) before the push, so x ends between -20 and
            // 40 or between 160 and 220.
            Vector3 middle = (end - start) / 2 + start;
            middle.x += Random.Range(60f, 120f) * ((Random.Range(0, 2) == 0) ? 1 : -1);
            middle.y += Random.Range(-50f, 50f);

            Vector3[] paths = new Vector3[]{start, middle, end};
            // On arrival iTween calls MainUI.GetDiamond with the task's reward, which adds the
            // diamonds; the add happens 0.7 s after the claim.
            iTween.MoveTo(go, iTween.Hash("path", paths, "time", 0.7f, "easetype", iTween.EaseType.linear, "movetopath", false,
                    "islocal", true, "oncomplete", "GetDiamond", "oncompletetarget", Main.gameObject, "oncompleteparams", Task.DataIndex));
        }
    }
}

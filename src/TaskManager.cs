/*
 * Holds the current stage of each task in Tasks, indexed by the integer value of its TaskType.
 * Init loads the stage lists once, picks each type's stage from the saved LoopIndex and copies in
 * the saved count. SaveTasks copies counts back, and GetReward advances a task to its next stage.
 */
using UnityEngine;

//需要观察显示的条目
public class TaskManager : MonoBehaviour
{
    public static TaskData TaskData;
    public static Task[] Tasks;

    void Start()
    {
        Init();
    }

    public static void Init()
    {
        // Later calls reuse the static data; a null TaskData, as ClearData sets it, makes the next
        // call reload.
        if (TaskData != null) return;

        TaskData = Persistence.LoadTask();
        Data.Task[] tdlist = Data.DataCenter.Tasks;
        Tasks = new Task[tdlist.Length];
        for (int i = 0; i < Tasks.Length; i++)
        {
            Data.Task td = tdlist[i];
            Task task = TaskData.Tasks[i][td.LoopIndex];
            task.Count = td.Count;
            task.IsNotice = task.Count >= task.Total;
            Tasks[i] = task;
        }
        Logger.INFO("初始化任务列表");
    }

    // 保存任务进度
    public static void SaveTasks()
    {
        Data.Task[] tdlist = Data.DataCenter.Tasks;
        for (int i = Tasks.Length - 1; i >= 0; i--)
        {
            tdlist[i].Count = Tasks[i].Count;
        }
    }

    // 外部条件触发更新
    public static void Notify(TaskType type, double count = 1)
    {
        int index = (int)type;
        Task task = Tasks[index];
        task.Notify(count);
    }

    // 获取奖励值
    public static Task GetReward(Task task)
    {
        Task next = null;
        int index = (int)task.Type;

        // 当前对象已到最大
        int loop = Data.DataCenter.Tasks[index].LoopIndex;
        // Loop 5 is the highest stage index GetReward advances to: at 5 or more nothing changes
        // and null is returned.
        if (loop >= 5) return next;

        Data.DataCenter.Tasks[index].LoopIndex = ++loop;
        next = TaskData.Tasks[index][loop];

        // Progress carries over; for example, a finished stage at 12 starts the next stage at 12.
        next.Count = task.Count;
        if (next.Count >= next.Total)
        {
            next.IsNotice = true;
        }

        Tasks[index] = next;
        return next;
    }

    public static bool HaveNotice()
    {
        bool isnotice = false;
        for (int i = 0; i < Tasks.Length; i++)
        {
            Task task = Tasks[i];
            if (task.IsNotice)
            {
                isnotice = true;
                break;
            }
        }
        return isnotice;
    }

}

/*
 * Keeps a static leaderboard in step with the LeanCloud PlayerRank table. Init stores the device
 * ID and asks for the 100 rows with the highest stage. HandleTopList fills Ranks with them; if the
 * local device isn't among them, GetPlayer loads or builds the player's row and QueryRankNum
 * counts the rows ahead of it. SaveRank looks the row up again and then updates or creates it, and
 * each of its paths ends by setting PhoneListener.ExitGame. The callbacks run when their tasks
 * finish and share Ranks, Player and DeviceID, so Init must run before anything else reads these
 * fields.
 */
using LeanCloud;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

public class RankManager
{
    public static List<Rank> Ranks;

    private static string DeviceID;
    public static Rank Player;
    /// <summary>
    /// CountLimit is both the size of the top query and the place beyond which UpdateRankList and
    /// QueryRankNum treat the player as outside the list.
    /// </summary>
    private static int CountLimit = 100;

    private static string StageField = "St";


    public static void Init()
    {
        // Ranks also serves as the run-once flag: a later Init call neither resets the list nor
        // queries again.
        if (Ranks == null)
        {
            DeviceID = SystemInfo.deviceUniqueIdentifier;

            Ranks = new List<Rank>();
            QueryTopList();
        }
    }

    private static void QueryTopList()
    {
        AVQuery<AVObject> query = new AVQuery<AVObject>("PlayerRank").OrderByDescending(StageField).Limit(CountLimit);
        query.FindAsync().ContinueWith(HandleTopList);
    }

    static void HandleTopList(Task<IEnumerable<AVObject>> t)
    {
        // A failed query leaves Ranks empty and Player null: the rank shows the link failure.
        if (t.Status == TaskStatus.RanToCompletion)
        {
            IEnumerator<AVObject> ir = t.Result.GetEnumerator();

            while (ir.MoveNext())
            {
                AVObject obj = ir.Current;
                // The columns DD, Na, Lv and St map to device ID, name, level and stage. Number
                // stays 0 until UpdateRankList numbers the list.
                Ranks.Add(new Rank(obj.Get<string>("DD"), obj.Get<string>("Na"), obj.Get<int>("Lv"), obj.Get<int>("St")));
            }
            Logger.AddQueue(string.Format("LeanCloud >> 查询前{0}名玩家", Ranks.Count));


            // 看玩家是否再：[0,99]
            bool hasPlayer = false;
            for (int i = 0; i < Ranks.Count; i++)
            {
                Rank rank = Ranks[i];

                if (rank.DeviceID == DeviceID)
                {
                    hasPlayer = true;
                    // A match in the top list becomes Player and takes the local name, level and
                    // stage. No count query follows, because its place comes from its position in
                    // the list.
                    UpdatePlayerRank(rank);
                    break;
                }
            }
            Logger.AddQueue(string.Format("LeanCloud >> 玩家{0}在Top表里", hasPlayer ? "存" : "不"));

            // 玩家还未上榜
            if (!hasPlayer)
            {
                AVQuery<AVObject> query = new AVQuery<AVObject>("PlayerRank").WhereEqualTo("DD", DeviceID);
                query.FindAsync().ContinueWith(GetPlayer);
                Logger.AddQueue("LeanCloud >> 服务器读取玩家数据");
            }

        }
    }

    /// <summary>
    /// Ensures Player exists. If the server has no row or can't be reached, one is built from
    /// local data.
    /// </summary>
    static void GetPlayer(Task<IEnumerable<AVObject>> t)
    {
        bool success = false;

        if (t.Status == TaskStatus.RanToCompletion)
        {
            IEnumerator<AVObject> ir = t.Result.GetEnumerator();

            if (ir.MoveNext())
            {
                success = true;
                AVObject obj = ir.Current;
                // The server row is kept only for its identity: UpdatePlayerRank then replaces its
                // name, level and stage with local values.
                Player = new Rank(obj.Get<string>("DD"), obj.Get<string>("Na"), obj.Get<int>("Lv"), obj.Get<int>("St"));
                UpdatePlayerRank(Player);

                Ranks.Add(Player);

                Logger.AddQueue("LeanCloud >> 成功查询玩家");
            }
        }

        if (!success)
        {
            Data.UserInfo user = Data.User;

            // The level shown is DamageLv plus one, so DamageLv 0 gives Lv 1; the stage is the
            // user's current Level.
            Player = new Rank(DeviceID, user.Name, user.DamageLv + 1, user.Level);

            Ranks.Add(Player);
            Logger.AddQueue("LeanCloud >> 创建玩家排行");
        }

        // 9999 is greater than CountLimit, so QueryRankNum always sends the count from here; if
        // the count fails, Number stays 9999.
        Player.Number = 9999;
        QueryRankNum();
    }

    /// <summary>
    /// Called with no argument, Player must already be set, since its fields are written directly.
    /// </summary>
    public static void UpdatePlayerRank(Rank rank = null)
    {
        if (rank != null)
        {
            Player = rank;
        }

        Data.UserInfo user = Data.User;
        Player.Name = user.Name;
        Player.Lv = user.DamageLv + 1;
        Player.Stage = user.Level;

    }

    //1，更新Rank列表的顺序并分配名次
    public static void UpdateRankList()
    {
        Ranks.Sort((Rank a, Rank b) =>
        {
            // Subtracting a from b sorts stages from high to low, so stages 30 and 45 put 45
            // first. List.Sort is unstable, so tied rows may swap places.
            return b.Stage - a.Stage;
        });

        for (int i = 0; i < Ranks.Count; i++)
        {
            Rank rank = Ranks[i];

            // The player past the top 100 keeps the number QueryRankNum counted.
            if (rank.DeviceID == DeviceID && i >= CountLimit)
            {
                continue;
            }
            else
            {
                // Places are 1-based, so the first row gets 1.
                rank.Number = i + 1;
            }
        }
    }

    //2，查询名次（已知排名靠后的情况下）
    private static void QueryRankNum()
    {
        if (Player.Number > CountLimit)
        {
            // Counts other players' rows with a stage greater than or equal to the local stage. Tied
            // rows therefore rank above the player. With 250 such rows the position becomes 251.
            AVQuery<AVObject> query = new AVQuery<AVObject>("PlayerRank").WhereGreaterThanOrEqualTo(StageField, Data.User.Level).WhereNotEqualTo("DD", DeviceID);

            query.CountAsync().ContinueWith(GetRankNum);
        }
    }

    private static void GetRankNum(Task<int> t)
    {
        if (t.Status == TaskStatus.RanToCompletion)
        {
            Player.Number = t.Result + 1;
            Logger.AddQueue(string.Format("LeanCloud >> 玩家名次[{0}]", Player.Number));
        }
    }

    //3，保存名次信息
    public static void SaveRank()
    {
        if (Player != null)
        {
            UpdatePlayerRank(Player);
            //D1，检测服务器是否存在此玩家
            AVQuery<AVObject> query = new AVQuery<AVObject>("PlayerRank").WhereEqualTo("DD", DeviceID);
            query.FindAsync().ContinueWith(GetRank);
        }
        else
        {
            PhoneListener.ExitGame = true;
        }
    }

    static void GetRank(Task<IEnumerable<AVObject>> t)
    {
        bool hasData = false;

        // A failed check saves nothing, so no second row is made for the player; the game ends.
        if (t.Status != TaskStatus.RanToCompletion)
        {
            PhoneListener.ExitGame = true;
            return;
        }

        if (t.IsCompleted)
        {
            IEnumerator<AVObject> ir = t.Result.GetEnumerator();

            if (ir.MoveNext())
            {
                hasData = true;
                AVObject obj = ir.Current;

                // D2，是否需要更新
                if (obj.Get<int>("St") != Player.Stage || obj.Get<int>("Lv") != Player.Lv)
                {

                    obj["Na"] = Player.Name;
                    obj["Lv"] = Player.Lv;
                    obj["St"] = Player.Stage;

                    obj.SaveAsync().ContinueWith(SaveCallback);

                    Logger.AddQueue("LeanCloud >> 更新玩家排名数据");
                }
                else
                {
                    Logger.AddQueue("LeanCloud >> 不需更新玩家排名");

                    PhoneListener.ExitGame = true;
                }
            }
        }


        // 无
        if (!hasData)
        {
            // The device has no row yet, so a new one is created with all four columns.
            AVObject obj = new AVObject("PlayerRank");

            obj["DD"] = Player.DeviceID;
            obj["Na"] = Player.Name;
            obj["Lv"] = Player.Lv;
            obj["St"] = Player.Stage;

            obj.SaveAsync().ContinueWith(SaveCallback);

            Logger.AddQueue("LeanCloud >> 新建玩家排名数据");
        }
    }

    static void SaveCallback(System.Threading.Tasks.Task t)
    {
        // The task status isn't checked, so the game exits after a failed save as well as after a
        // successful one.
        PhoneListener.ExitGame = true;
    }

}

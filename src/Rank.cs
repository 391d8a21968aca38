/*
 * Holds one leaderboard row: device ID, name, level, stage and place number. The four-argument
 * constructor leaves Number at 0 until RankManager sets it, and ToString prints each field on its
 * own line.
 */
using LeanCloud;
using UnityEngine;

public class Rank
{

    public string DeviceID;

    public int Number;

    public string Name;

    public int Lv;

    public int Stage;

    public Rank(string device, string name, int lv, int stage)
    {
        this.DeviceID = device;
        this.Name = name;
        this.Lv = lv;
        this.Stage = stage;
    }

    public Rank(int num, string device, string name, int lv, int stage)
    {
        this.Number = num;
        this.DeviceID = device;
        this.Name = name;
        this.Lv = lv;
        this.Stage = stage;
    }

    public override string ToString()
    {
        return string.Format("Number:{0}\nDeviceID:{1}\nName:{2}\nLv:{3}\nStage:{4}", this.Number, this.DeviceID, this.Name, this.Lv, this.Stage);
    }
}

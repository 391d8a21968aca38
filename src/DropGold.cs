/*
 * Moves one gold coin through two stages. Init places it at a spawn point, and Spring launches it
 * with a random sideways and upward impulse. The first collision starts a 3-second wait counted
 * down in Update. After that, FlyToTarget sends the coin along a curved iTween path to a fixed
 * position. On arrival iTween calls GetGold, which credits the amount, records it in the stats,
 * hides the coin and plays a sound.
 */
using UnityEngine;

/// <summary>
/// 金币（暂时只支持物理掉落，与向目标飞移）
/// </summary>
public class DropGold : MonoBehaviour
{
    Transform mTran;
    GameObject mGo;

    /// <summary>
    /// 这个金币飞向的目标位置
    /// </summary>
    readonly Vector3 target = new Vector3(-5.9f, 2.5f, 0);
    double gold;

    float waitTime;
    Rigidbody2D rig;

    public void Init(double g, Transform point)
    {
        // Components are cached only on the first Init, so a pooled coin can be initialized again
        // and again.
        if (mTran == null)
        {
            mTran = transform;
            mGo = gameObject;
            rig = GetComponent<Rigidbody2D>();
        }
        gold = g;
        // A waitTime of 0 means not yet landed; OnCollisionEnter2D arms the countdown only from
        // this value.
        waitTime = 0;
        Spring(point);
    }


    void Update()
    {
        #region  落地后倒计时，结束后飞向目标
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            if (waitTime <= 0)
            {
                FlyToTarget();
                // Set back to 0 after the fly starts, so a later collision would arm the timer
                // again.
                waitTime = 0;
            }
        }
        #endregion
    }

    //开始第一段动画
    private void Spring(Transform point)
    {
        mTran.position = point.position;
        mGo.SetActive(true);
        //给 position施加一个力
        float RepelSpeed_Rate = UnityEngine.Random.Range(0.3f, 1.6f) * (UnityEngine.Random.Range(0, 2) == 0? 1:-1);
        // Together with the sideways impulse of 0.3–1.6 units and random sign, the upward 2.5–5.5
        // sends the coin up and to one side.
        float RepelSpeed_Up = UnityEngine.Random.Range(2.5f, 5.5f);
        rig.AddForce(new Vector2(RepelSpeed_Rate, RepelSpeed_Up), ForceMode2D.Impulse);
    }

    //开始第二段动画
    void FlyToTarget()
    {
        Vector3 start = mTran.position;

        // The middle point is halfway from start to target, moved by up to 2 units in x and 1
        // in y, so the path curves.
        Vector3 middle = (target - start) / 2 + start;
        middle.x += UnityEngine.Random.Range(-2f,2f);
        middle.y += UnityEngine.Random.Range(-1f, 1f);
        Vector3[] paths = { start, middle, target };
        // Speed 20 is units per second along the path; on completion iTween calls GetGold by name
        // on mGo.
        iTween.MoveTo(mGo, iTween.Hash("path", paths, "speed", 20, "easetype", iTween.EaseType.easeOutSine,
            "movetopath", false, "oncomplete", "GetGold", "oncompletetarget", mGo));
    }

    //飞到目标点之后拿到金币
    public void GetGold()
    {
        UIController.Show(GameUI.TweenGold);
        Data.User.Gold += gold;
        GameStat.GetGold(gold);
        mGo.SetActive(false);
        AudioManager.Play(AudioList.UI_GetGold, 1.0f);
    }

    //计算金币的倒计时
    public void OnCollisionEnter2D(Collision2D collision)
    {
        // Only a collision while waitTime is 0 starts the 3-second timer; bounces during the
        // countdown don't restart it.
        if (waitTime == 0)
        {
            waitTime = 3;
        }
    }
}

/*
 * Flies a fairy across the screen and handles a tap on it. Enter picks a random side and flips the
 * sprite to face inward. It then builds a seven-point path: an off-screen start, five points
 * stepping 2.56 units inward with random jitter and height, and an off-screen exit on the far
 * side. iTween moves the fairy along it at Speed. At the end Leave runs; a tap through PlayerCtl
 * runs HitFairy, which stops the tween, spawns a death effect and a chest just below, and hides
 * the fairy. Both tell LevelManager via ResetFairy.
 */
using System;
using UnityEngine;
using Spine.Unity;

public class Fairy : MonoBehaviour
{

    SkeletonAnimation Anim;
    const float Left = -6.4f;
    const float Right = 6.4f;
    const float Top = 2f;
    const float Bottom = 0f;
    const float Step = 2.56f;
    public float Speed;

    public void Init()
    {
        Anim = GetComponent<SkeletonAnimation>();
        Enter();
    }

    public void Enter()
    {
        Vector3[] paths = new Vector3[7];
        bool isLeft = UnityEngine.Random.Range(0, 2) == 0;
        // Start and exit points lie one unit outside the ±6.4 band.
        float posX = isLeft ? Left-1 : Right+1;
        Vector3 pos = new Vector3(posX, UnityEngine.Random.Range(Bottom, Top), 0);
        transform.localScale = new Vector3(isLeft ? -1 : 1, 1, 1);
        transform.position = pos;
        gameObject.SetActive(true);
        Anim.state.SetAnimation(0, "animation", true);

        paths[0] = pos;
        for (int i = 0; i < 5; i++)
        {
            float x = 0;
            if (isLeft)
            {
                // From the left, point i is at -6.4 + 2.56·i plus 2–3, so x runs from about -4.4
                // for i 0 up to about 6.84 for i 4.
                x = Left + i * Step + UnityEngine.Random.Range(2f, 3f);
            }
            else
            {
                x = Right - i * Step - UnityEngine.Random.Range(2f, 3f);
            }
            paths[i + 1] = new Vector3(x, UnityEngine.Random.Range(Bottom, Top), 0);
        }
        paths[6] = new Vector3(isLeft ? Right+1 : Left-1, UnityEngine.Random.Range(Bottom, Top), 0);
        iTween.MoveTo(gameObject, iTween.Hash("path", paths, "speed", Speed, "easetype", iTween.EaseType.linear,
            "movetopath", false, "oncomplete", "Leave", "oncompletetarget", gameObject));
    }

    void Leave()
    {
        LevelManager.Instance.ResetFairy();
        gameObject.SetActive(false);
    }

    public void HitFairy()
    {
        iTween.Stop(gameObject);
        LevelManager.Instance.ResetFairy();
        GameStat.GetFairy();
        gameObject.SetActive(false);
        PoolManager.GetParticle(PrefabKey.FX.DeathFairy, transform.position, 3);
        AudioManager.Play(AudioList.FX_ClickFairy, 1.0f);

        GameObject go = PoolManager.GetObject((int)PrefabKey.Other.Chest);
        Vector3 pos2 = transform.position;
        pos2.y -= 0.35f;
        go.transform.position = pos2;
        go.SetActive(true);
    }
}

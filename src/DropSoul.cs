using UnityEngine;
public class DropSoul : MonoBehaviour
{
    Transform mTran;
    GameObject mGo;
 
    public DropSoul()
    {
    }
    public void Init(Vector3 start, Vector3 target)
    {
        // Caches the transform and game object on the first call only, so later calls after
        // GetSoul has deactivated the object reuse them.
        if (mTran == null)
        {
            mTran = transform;
            mGo = gameObject;
        }
        transform.position = start;
        mGo.SetActive(true);
        FlyTo(start, target);
    }
 
    void FlyTo(Vector3 start, Vector3 target)
    {
        Vector3 endPos = target;
        // The curve bends through a jittered midpoint: start (0,0,0) and target (4,2,0) give
        // (2,1,0), then x shifts by up to 2 and y by up to 1.
        Vector3 midPos = (endPos - start) / 2 + start;
        midPos.x += Random.Range(-2f, 2f);
        midPos.y += Random.Range(-1f, 1f);
        Vector3[] path = { start, midPos, endPos };
        // When the path ends, iTween calls GetSoul on this object.
        iTween.MoveTo(mGo, iTween.Hash("path", path, "speed", 20, 
        "easetype", iTween.EaseType.easeOutSine, 
        "movetopath", false, "oncomplete", "GetSoul",
        "oncompletetarget", mGo));
    }
 
    public void GetSoul()
    {
        LevelManager.Instance.GetSoul();
        mGo.SetActive(false);
    }
}

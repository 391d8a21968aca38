using System.Xml.Serialization;
using UnityEngine;

public class Step
{
    [XmlAttribute("sc")]
    public string Scene;
    [XmlAttribute("nt")]
    public bool Next = true;
    [XmlAttribute("de")]
    public string Desc;

    public Vector2 HandPos;
    public Vector2 ButtonPos;
    public Vector2 ButtonSize;

    //触发路径
    [XmlAttribute("tp")]
    public string TargetPath;

    //触发按钮的样式
    [XmlAttribute("sh")]
    public Shape ButtonShape;
    [XmlAttribute("co")]
    public int Count;

    //当前步骤的UI
    private GameObject UI;

    /// <summary>
    /// Replaces the button's click handler, so only the current step responds.
    /// </summary>
    public void Init(GameObject ui, GameObject button)
    {
        UI = ui;
        UIEventListener.Get(button).onClick = Click;
    }

    /// <summary>
    /// Forwards the click to the real target's handler when a path is set and found; otherwise it
    /// just hides the overlay. Either way the guide moves on.
    /// </summary>
    void Click(GameObject button)
    {
        GameObject target = string.IsNullOrEmpty(TargetPath) ? null : GameObject.Find(TargetPath);
        if (target != null)
        {
            target.GetComponent<UIEventListener>().onClick(target);
        }
        else
        {
            UI.SetActive(false);
        }
        GuideManager.Instance.NextStep();
    }

    public enum Shape
    {
        Cover,
        Cube,
        Circle
    }
}

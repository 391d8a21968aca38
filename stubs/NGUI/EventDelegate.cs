// Stand-in for NGUI's EventDelegate (not the library): a parameterless callback kept in lists such as UIScrollBar.onChange.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback call;

    public EventDelegate(Callback call)
    {
        this.call = call;
    }

    public bool Execute()
    {
        if (call == null) return false;
        call();
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // A copy, so a callback may add to or remove from the list.
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null) del.Execute();
        }
    }
}

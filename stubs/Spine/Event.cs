// Stand-in for spine-csharp's Event (not the runtime): the key event of an animation, named after that animation.
namespace Spine
{
    public class Event
    {
        public string Name;

        public Event(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

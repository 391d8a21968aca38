// Stand-in for spine-csharp's Skeleton and Slot (not the runtime): named slots with a colour, made when first looked up.
namespace Spine
{
    public class Skeleton
    {
        ExposedList<Slot> slots = new ExposedList<Slot>();

        public ExposedList<Slot> Slots
        {
            get { return slots; }
        }

        // There is no skeleton data, so a slot missing from the list is added.
        public Slot FindSlot(string slotName)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots.Items[i].name == slotName) return slots.Items[i];
            }
            Slot slot = new Slot(slotName);
            slots.Add(slot);
            return slot;
        }
    }

    public class Slot
    {
        public string name;
        public float r = 1f, g = 1f, b = 1f, a = 1f;

        public Slot(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}

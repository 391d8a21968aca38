// Stand-in for Unity's Android bridge (not the phone): the activity answers the billing call PayFor.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Stand-in extra: the pay result the activity reports (0 unpaid, 1 paid); only a test changes it.
        public static int PayStatus;

        public T GetStatic<T>(string fieldName) where T : class
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject();
            return null;
        }

        // PayFor(bool, name, desc, price) reports back to the Bmob object; other calls do nothing.
        public void Call(string methodName, params object[] args)
        {
            if (methodName == "PayFor")
            {
                GameObject bmob = GameObject.Find("Bmob");
                if (bmob != null)
                    bmob.SendMessage("OnPayed", PayStatus + "|" + args[1]);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}

// Stand-in for LeanCloud's AVObject (not the SDK): a row of named fields saved into the local store file.
using System.Collections.Generic;
using System.Globalization;

namespace LeanCloud
{
    public class AVObject
    {
        internal string className;
        internal string objectId;
        internal Dictionary<string, object> fields = new Dictionary<string, object>();

        public AVObject(string className)
        {
            this.className = className;
        }

        public object this[string key]
        {
            get { return fields[key]; }
            set { fields[key] = value; }
        }

        public T Get<T>(string key)
        {
            object value = fields[key];
            if (value is T) return (T)value;
            return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        // Inserts the row (giving it an objectId) on first save, updates it afterwards.
        public System.Threading.Tasks.Task SaveAsync()
        {
            // In this stub the local file is read and written at once on the calling thread and a
            // finished task is returned, whereas the SDK sends the object to the server and
            // completes later.
            return AVStore.Answer(Save);
        }

        bool Save()
        {
            Dictionary<string, List<Dictionary<string, object>>> store = AVStore.Load();
            List<Dictionary<string, object>> rows;
            if (!store.TryGetValue(className, out rows))
            {
                rows = new List<Dictionary<string, object>>();
                store[className] = rows;
            }
            Dictionary<string, object> row = null;
            if (objectId != null)
            {
                row = rows.Find(r => HasId(r, objectId));
            }
            if (row == null)
            {
                // Here the id is counted up from the row count as 24 hex digits, whereas the real
                // server assigns ids itself.
                if (objectId == null) objectId = NewId(rows);
                row = new Dictionary<string, object>();
                row["objectId"] = objectId;
                rows.Add(row);
            }
            foreach (KeyValuePair<string, object> field in fields)
            {
                row[field.Key] = field.Value;
            }
            AVStore.Save(store);
            return true;
        }

        internal static AVObject FromRow(string className, Dictionary<string, object> row)
        {
            AVObject obj = new AVObject(className);
            foreach (KeyValuePair<string, object> field in row)
            {
                if (field.Key == "objectId") obj.objectId = field.Value as string;
                else obj.fields[field.Key] = field.Value;
            }
            return obj;
        }

        static bool HasId(Dictionary<string, object> row, string id)
        {
            object value;
            return row.TryGetValue("objectId", out value) && id.Equals(value);
        }

        // 24 hex digits like the server's ids, counted up from the number of rows.
        static string NewId(List<Dictionary<string, object>> rows)
        {
            int n = rows.Count;
            string id;
            do
            {
                n++;
                id = n.ToString("x24");
            }
            while (rows.Exists(r => HasId(r, id)));
            return id;
        }
    }
}

// Stand-in for LeanCloud's AVQuery (not the SDK): filters, sorts, limits and counts the rows of the local store file.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LeanCloud
{
    public class AVQuery<T> where T : AVObject
    {
        string className;
        List<Func<Dictionary<string, object>, bool>> filters = new List<Func<Dictionary<string, object>, bool>>();
        string orderKey;
        /// <summary>
        /// A value of -1 means no limit in this stub, whereas the LeanCloud server caps results at
        /// 100 rows when no limit is set.
        /// </summary>
        int limit = -1;

        public AVQuery(string className)
        {
            this.className = className;
        }

        public AVQuery<T> WhereEqualTo(string key, object value)
        {
            filters.Add(row => row.ContainsKey(key) && AVStore.Compare(row[key], value) == 0);
            return this;
        }

        public AVQuery<T> WhereNotEqualTo(string key, object value)
        {
            filters.Add(row => !row.ContainsKey(key) || AVStore.Compare(row[key], value) != 0);
            return this;
        }

        public AVQuery<T> WhereGreaterThanOrEqualTo(string key, object value)
        {
            filters.Add(row => row.ContainsKey(key) && row[key] != null && AVStore.Compare(row[key], value) >= 0);
            return this;
        }

        public AVQuery<T> OrderByDescending(string key)
        {
            orderKey = key;
            return this;
        }

        public AVQuery<T> Limit(int count)
        {
            limit = count;
            return this;
        }

        public System.Threading.Tasks.Task<IEnumerable<T>> FindAsync()
        {
            // In this stub the query runs on the calling thread against the local file and returns
            // an already finished task, unlike the SDK, which answers from the server later.
            return AVStore.Answer(Find);
        }

        IEnumerable<T> Find()
        {
            IEnumerable<Dictionary<string, object>> rows = Rows();
            if (orderKey != null)
            {
                // Stable: equal values keep the file's order.
                rows = rows.OrderByDescending(r => Value(r, orderKey), Comparer<object>.Create(AVStore.Compare));
            }
            if (limit >= 0)
            {
                rows = rows.Take(limit);
            }
            return rows.Select(r => (T)AVObject.FromRow(className, r)).ToList();
        }

        // Counts every matching row; Limit does not apply, as on the server.
        public System.Threading.Tasks.Task<int> CountAsync()
        {
            return AVStore.Answer(() => Rows().Count());
        }

        IEnumerable<Dictionary<string, object>> Rows()
        {
            List<Dictionary<string, object>> rows;
            if (!AVStore.Load().TryGetValue(className, out rows)) return new List<Dictionary<string, object>>();
            return rows.Where(r => filters.All(f => f(r)));
        }

        static object Value(Dictionary<string, object> row, string key)
        {
            object value;
            row.TryGetValue(key, out value);
            return value;
        }
    }
}

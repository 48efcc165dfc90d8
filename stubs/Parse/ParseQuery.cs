// Stand-in for the Parse Unity SDK's ParseQuery<T>: filters, orders and limits the rows of ParseStore.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseQuery<T> where T : ParseObject
    {
        private readonly string mClassName;
        private readonly List<Func<ParseStore.Row, bool>> mFilters = new List<Func<ParseStore.Row, bool>>();
        private string mOrderByDescending;
        private int mLimit = 100;

        public ParseQuery(string className)
        {
            mClassName = className;
        }

        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            mFilters.Add(row => ParseStore.Same(row.Get(key), value));
            return this;
        }

        public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
        {
            List<TIn> list = values.ToList();
            mFilters.Add(row => list.Any(v => ParseStore.Same(row.Get(key), v)));
            return this;
        }

        public ParseQuery<T> OrderByDescending(string key)
        {
            mOrderByDescending = key;
            return this;
        }

        public ParseQuery<T> Limit(int count)
        {
            mLimit = count;
            return this;
        }

        /// <summary>
        /// Returns an already completed task, where the SDK queries the server asynchronously; the
        /// result is a lazy cast over a list built under the store lock.
        /// </summary>
        public Task<IEnumerable<T>> FindAsync()
        {
            return Task.FromResult(ParseStore.Find(mClassName, Matches, mOrderByDescending, mLimit).Cast<T>());
        }

        public Task<T> FirstAsync()
        {
            T first = ParseStore.Find(mClassName, Matches, mOrderByDescending, 1).Cast<T>().FirstOrDefault();
            if (first == null)
                return Task.FromException<T>(new ParseException("No results matched the query."));
            return Task.FromResult(first);
        }

        private bool Matches(ParseStore.Row row)
        {
            return mFilters.All(filter => filter(row));
        }
    }
}

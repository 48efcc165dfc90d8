// Stand-in for the Parse Unity SDK's ParseObject, ParseFile and ParseException: records kept in ParseStore.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject : IEnumerable<KeyValuePair<string, object>>
    {
        internal Dictionary<string, object> Fields = new Dictionary<string, object>();

        public ParseObject(string className)
        {
            ClassName = className;
            IsDirty = true;
        }

        public string ClassName { get; private set; }

        public string ObjectId { get; set; }

        public DateTime? CreatedAt { get; internal set; }

        public DateTime? UpdatedAt { get; internal set; }

        public bool IsDirty { get; internal set; }

        /// <summary>
        /// objectId, createdAt and updatedAt belong to the server, so setting them as fields is ignored.
        /// </summary>
        public object this[string key]
        {
            get { return Fields[key]; }
            set
            {
                if (ParseStore.IsReservedKey(key))
                    return;
                Fields[key] = value;
                IsDirty = true;
            }
        }

        public bool ContainsKey(string key)
        {
            return Fields.ContainsKey(key);
        }

        public T Get<T>(string key)
        {
            // Plain unboxing cast: a value stored as long and read with Get<int> throws
            // InvalidCastException here, where the Parse SDK converts between numeric types.
            return (T)Fields[key];
        }

        public Task SaveAsync()
        {
            return ParseStore.Save(this);
        }

        public static ParseQuery<ParseObject> GetQuery(string className)
        {
            return new ParseQuery<ParseObject>(className);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return Fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class ParseExtensions
    {
        public static Task<T> FetchAsync<T>(this T obj) where T : ParseObject
        {
            return ParseStore.Fetch(obj);
        }
    }

    public class ParseFile
    {
        public ParseFile(string name, Uri url)
        {
            Name = name;
            Url = url;
        }

        public string Name { get; private set; }

        public Uri Url { get; private set; }
    }

    public class ParseException : Exception
    {
        /// <summary>
        /// Message only; the SDK's ParseException also carries an error Code.
        /// </summary>
        public ParseException(string message) : base(message)
        {
        }
    }
}

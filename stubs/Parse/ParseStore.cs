// Stand-in for the Parse server: an in-process store of rows per class, seeded from seed.json beside the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LitJson;

namespace Parse
{
    public static class ParseStore
    {
        internal class Row
        {
            public string ObjectId;
            public DateTime CreatedAt;
            public DateTime UpdatedAt;
            public Dictionary<string, object> Fields = new Dictionary<string, object>();

            public object Get(string key)
            {
                switch (key)
                {
                    case "objectId": return ObjectId;
                    case "createdAt": return CreatedAt;
                    case "updatedAt": return UpdatedAt;
                }
                object value;
                return Fields.TryGetValue(key, out value) ? value : null;
            }
        }

        private static readonly object Gate = new object();
        private static Dictionary<string, List<Row>> mClasses;
        private static DateTime mLastTime;
        private static int mLastId;

        /// <summary>
        /// Folder of seed.json and of the files its rows name.
        /// </summary>
        public static string Folder
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(ParseStore).Assembly.Location), "stubs", "Parse"); }
        }

        /// <summary>
        /// For tests: while true, every save fails as with no network.
        /// </summary>
        public static bool Offline;

        /// <summary>
        /// For tests: forget every saved row and the signed-in user; the next use seeds the store again.
        /// </summary>
        public static void Reset()
        {
            lock (Gate)
            {
                mClasses = null;
                Offline = false;
                ParseUser.CurrentUser = null;
            }
        }

        internal static bool IsReservedKey(string key)
        {
            return key == "objectId" || key == "createdAt" || key == "updatedAt";
        }

        internal static bool Same(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b))
                return Convert.ToDouble(a) == Convert.ToDouble(b);
            return Equals(a, b);
        }

        internal static IEnumerable<ParseObject> Find(string className, Func<Row, bool> matches, string orderByDescending, int limit)
        {
            lock (Gate)
            {
                IEnumerable<Row> rows = Rows(className).Where(matches);
                if (orderByDescending != null)
                    rows = rows.OrderByDescending(row => Sortable(row.Get(orderByDescending)), Comparer<object>.Default);
                return rows.Take(limit).Select(row => Load(new ParseObject(className), row)).ToList();
            }
        }

        internal static Task Save(ParseObject obj)
        {
            lock (Gate)
            {
                if (Offline)
                    return Task.FromException(new ParseException("The network is unreachable."));
                Row row;
                if (obj.ObjectId == null)
                {
                    row = new Row { ObjectId = NewId() };
                    row.CreatedAt = row.UpdatedAt = Now();
                    Rows(obj.ClassName).Add(row);
                }
                else
                {
                    row = Rows(obj.ClassName).FirstOrDefault(r => r.ObjectId == obj.ObjectId);
                    if (row == null)
                        return Task.FromException(new ParseException("Object not found for update: " + obj.ObjectId));
                    row.UpdatedAt = Now();
                }
                // Every field of the object is written, changed or not, and no field is ever
                // removed from the row, where the SDK sends only the keys changed since the last
                // save.
                foreach (var pair in obj.Fields)
                    row.Fields[pair.Key] = pair.Value;
                Load(obj, row);
                return Task.CompletedTask;
            }
        }

        internal static Task<T> Fetch<T>(T obj) where T : ParseObject
        {
            lock (Gate)
            {
                Row row = Rows(obj.ClassName).FirstOrDefault(r => r.ObjectId == obj.ObjectId);
                if (row == null)
                    return Task.FromException<T>(new ParseException("Object not found: " + obj.ObjectId));
                Load(obj, row);
                return Task.FromResult(obj);
            }
        }

        internal static ParseUser LogInWithFacebook(string facebookId, string accessToken, DateTime expiration)
        {
            lock (Gate)
            {
                var authData = new Dictionary<string, object>
                {
                    { "facebook", new Dictionary<string, object> { { "id", facebookId }, { "access_token", accessToken }, { "expiration_date", expiration } } }
                };
                Row row = Rows("_User").FirstOrDefault(r => FacebookIdOf(r) == facebookId);
                if (row == null)
                {
                    row = new Row { ObjectId = NewId() };
                    row.CreatedAt = row.UpdatedAt = Now();
                    row.Fields["username"] = NewId();
                    Rows("_User").Add(row);
                }
                else
                {
                    row.UpdatedAt = Now();
                }
                row.Fields["authData"] = authData;
                return Load(new ParseUser(), row);
            }
        }

        private static string FacebookIdOf(Row row)
        {
            object authData;
            row.Fields.TryGetValue("authData", out authData);
            var facebook = (authData as Dictionary<string, object>)?["facebook"] as Dictionary<string, object>;
            return facebook?["id"] as string;
        }

        private static T Load<T>(T obj, Row row) where T : ParseObject
        {
            obj.ObjectId = row.ObjectId;
            obj.CreatedAt = row.CreatedAt;
            obj.UpdatedAt = row.UpdatedAt;
            obj.Fields = new Dictionary<string, object>(row.Fields);
            obj.IsDirty = false;
            return obj;
        }

        private static List<Row> Rows(string className)
        {
            if (mClasses == null)
                mClasses = Seed();
            List<Row> rows;
            if (!mClasses.TryGetValue(className, out rows))
                mClasses[className] = rows = new List<Row>();
            return rows;
        }

        /// <summary>
        /// Always later than the last stamp given, so rows saved one after another order by updatedAt.
        /// </summary>
        private static DateTime Now()
        {
            DateTime now = DateTime.UtcNow;
            mLastTime = now > mLastTime ? now : mLastTime.AddTicks(1);
            return mLastTime;
        }

        private static string NewId()
        {
            // Sequential ids, id00000001, id00000002 and so on, unlike the random ids the Parse
            // server assigns; Reset does not restart the count.
            return "id" + (++mLastId).ToString("D8");
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is double || value is float || value is decimal || value is short || value is byte;
        }

        private static object Sortable(object value)
        {
            return IsNumber(value) ? Convert.ToDouble(value) : value;
        }

        /// <summary>
        /// seed.json: { "ClassName": [ { field: value, ... }, ... ] }. Dates are {"__type":"Date","iso":...};
        /// files are {"__type":"File","name":...} (a file beside seed.json) or {"__type":"File","url":...}.
        /// </summary>
        private static Dictionary<string, List<Row>> Seed()
        {
            var classes = new Dictionary<string, List<Row>>();
            string path = Path.Combine(Folder, "seed.json");
            if (!File.Exists(path))
                return classes;
            JsonData seed = JsonMapper.ToObject(File.ReadAllText(path));
            foreach (string className in seed.Keys)
            {
                var rows = new List<Row>();
                foreach (JsonData item in seed[className])
                {
                    var fields = (Dictionary<string, object>)FromJson(item);
                    var row = new Row();
                    row.ObjectId = fields.ContainsKey("objectId") ? (string)fields["objectId"] : NewId();
                    row.CreatedAt = fields.ContainsKey("createdAt") ? (DateTime)fields["createdAt"] : Now();
                    row.UpdatedAt = fields.ContainsKey("updatedAt") ? (DateTime)fields["updatedAt"] : row.CreatedAt;
                    row.Fields = fields.Where(f => !IsReservedKey(f.Key)).ToDictionary(f => f.Key, f => f.Value);
                    rows.Add(row);
                }
                classes[className] = rows;
            }
            return classes;
        }

        private static object FromJson(JsonData data)
        {
            if (data == null)
                return null;
            if (data.IsObject)
            {
                string type = data.ContainsKey("__type") ? (string)data["__type"] : null;
                if (type == "Date")
                    return DateTime.Parse((string)data["iso"], System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
                if (type == "File")
                    return data.ContainsKey("url")
                        ? new ParseFile((string)data["name"], new Uri((string)data["url"]))
                        : new ParseFile((string)data["name"], new Uri(Path.Combine(Folder, (string)data["name"])));
                // Only Date and File are decoded; any other __type object, such as a Parse Pointer
                // or GeoPoint, stays a plain dictionary.
                return data.Keys.ToDictionary(key => key, key => FromJson(data[key]));
            }
            if (data.IsArray)
                return data.Cast<JsonData>().Select(FromJson).ToList();
            if (data.IsString)
                return (string)data;
            if (data.IsInt)
                return (int)data;
            if (data.IsLong)
                return (long)data;
            if (data.IsDouble)
                return (double)data;
            return (bool)data;
        }
    }
}

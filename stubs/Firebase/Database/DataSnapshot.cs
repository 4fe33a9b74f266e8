// Stand-in for the Firebase Unity SDK's Firebase.Database.DataSnapshot: an immutable copy of one location of the local JSON database (API listed in FirebaseDatabase.cs).
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    /// <summary>
    /// Wraps one Json.NET token and its reference, and converts it on each read: whole numbers come
    /// back as long and other numbers as double, and an object whose keys are all indexes becomes a
    /// list when its highest index is below twice its key count, so keys "0" and "2" give a
    /// three-item list with null in the middle.
    /// </summary>
    public class DataSnapshot
    {
        private readonly JToken value;

        private readonly DatabaseReference reference;

        internal DataSnapshot(DatabaseReference reference, JToken value)
        {
            this.reference = reference;
            this.value = value;
        }

        public string Key { get { return reference.Key; } }

        public bool Exists { get { return value != null; } }

        public object Value { get { return ToValue(value); } }

        public long ChildrenCount { get { return value is JObject ? ((JObject)value).Count : 0; } }

        public DataSnapshot Child(string path)
        {
            JToken node = value;
            foreach (string key in path.Split('/'))
            {
                if (key.Length == 0) continue;
                node = node is JObject ? ((JObject)node)[key] : null;
            }
            return new DataSnapshot(reference.Child(path), node);
        }

        /// <summary>The JSON text of this location (null when it does not exist); dense index-keyed objects come back as arrays.</summary>
        public string GetRawJsonValue()
        {
            return value == null ? null : ToJson(value).ToString(Formatting.None);
        }

        private static JToken ToJson(JToken node)
        {
            JObject o = node as JObject;
            if (o == null) return node;
            int length = ArrayLength(o);
            if (length >= 0)
            {
                JArray a = new JArray();
                for (int i = 0; i < length; i++) a.Add(o[i.ToString()] == null ? JValue.CreateNull() : ToJson(o[i.ToString()]));
                return a;
            }
            JObject result = new JObject();
            foreach (JProperty p in o.Properties()) result[p.Name] = ToJson(p.Value);
            return result;
        }

        private static object ToValue(JToken node)
        {
            if (node == null) return null;
            JObject o = node as JObject;
            if (o == null)
            {
                JValue v = (JValue)node;
                if (v.Type == JTokenType.Integer) return v.ToObject<long>();
                if (v.Type == JTokenType.Float) return v.ToObject<double>();
                return v.Type == JTokenType.String ? (object)(string)v : v.Value;
            }
            int length = ArrayLength(o);
            if (length >= 0)
            {
                List<object> list = new List<object>();
                for (int i = 0; i < length; i++) list.Add(ToValue(o[i.ToString()]));
                return list;
            }
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (JProperty p in o.Properties()) dict[p.Name] = ToValue(p.Value);
            return dict;
        }

        /// <summary>Firebase reads an object as an array when every key is an index and more than half the slots up to the highest are filled.</summary>
        private static int ArrayLength(JObject o)
        {
            int max = -1;
            foreach (JProperty p in o.Properties())
            {
                int index;
                if (!int.TryParse(p.Name, NumberStyles.None, CultureInfo.InvariantCulture, out index) || (p.Name.Length > 1 && p.Name[0] == '0')) return -1;
                if (index > max) max = index;
            }
            return max >= 0 && max < 2 * o.Count ? max + 1 : -1;
        }
    }
}

// Stand-in for the Firebase Unity SDK's Firebase.Database.DatabaseReference: a path into the local JSON database (API listed in FirebaseDatabase.cs).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class DatabaseReference
    {
        private readonly FirebaseDatabase database;
        private readonly string[] path;

        internal DatabaseReference(FirebaseDatabase database, string[] path)
        {
            this.database = database;
            this.path = path;
        }

        /// <summary>Last path segment; null for the root.</summary>
        public string Key { get { return path.Length == 0 ? null : path[path.Length - 1]; } }

        /// <summary>
        /// No key is checked here, unlike Firebase, which rejects paths holding '.', '#', '$', '['
        /// or ']'.
        /// </summary>
        public DatabaseReference Child(string pathString)
        {
            List<string> full = new List<string>(path);
            full.AddRange(pathString.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            return new DatabaseReference(database, full.ToArray());
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            return Run(() => database.Write(path, jsonValue == null ? null : JToken.Parse(jsonValue)));
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            JToken value = database.Read(path);
            return Task.FromResult(new DataSnapshot(this, value == null ? null : value.DeepClone()));
        }

        /// <summary>
        /// Firebase gives the reference's database URL; this stub gives a local path.
        /// </summary>
        public override string ToString()
        {
            return "local-firebase:/" + string.Join("/", path);
        }

        private static Task Run(Action write)
        {
            try
            {
                write();
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(new FirebaseException(e.Message));
            }
        }
    }
}

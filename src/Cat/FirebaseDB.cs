using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Newtonsoft.Json;

namespace Cat
{
    /// <summary>
    /// Cloud save in the Firebase Realtime Database, kept across scene loads. Each player is one
    /// JSON node users/&lt;facebook id&gt; holding a UserData: per-level best score and stars
    /// (index = level), claimed map chests and friend-invite rewards. Sign-in uses the player's
    /// Facebook token. Every callback runs on the engine thread; a null or false result means the
    /// call failed.
    /// </summary>
    [Singleton("FirebaseDB", true)]
    public class FirebaseDB : Singleton<FirebaseDB>
    {
        /// <summary>
        /// Best result at one level.
        /// </summary>
        public class LevelData
        {
            /// <summary>
            /// Best score.
            /// </summary>
            public int score;

            /// <summary>
            /// Best stars (0..3).
            /// </summary>
            public int star;

            /// <summary>
            /// A level result.
            /// </summary>
            public LevelData(int score, int star)
            {
                this.score = score;
                this.star = star;
            }
        }

        /// <summary>
        /// A claimed chest: map 1..4, chest 1..3.
        /// </summary>
        public class ChestData
        {
            /// <summary>
            /// Map index (1-based).
            /// </summary>
            public int map;

            /// <summary>
            /// Chest index on the map (1-based).
            /// </summary>
            public int chest;

            /// <summary>
            /// A claimed chest.
            /// </summary>
            public ChestData(int map, int chest)
            {
                this.map = map;
                this.chest = chest;
            }
        }

        /// <summary>
        /// A claimed friend-invite reward (index 0..5).
        /// </summary>
        public class InviteData
        {
            /// <summary>
            /// Reward index.
            /// </summary>
            public int invite;

            /// <summary>
            /// A claimed invite reward.
            /// </summary>
            public InviteData(int invite)
            {
                this.invite = invite;
            }
        }

        /// <summary>
        /// One player's cloud progress.
        /// </summary>
        public class UserData
        {
            /// <summary>
            /// Facebook id (the node key).
            /// </summary>
            public string fbid;

            /// <summary>
            /// Display name.
            /// </summary>
            public string name;

            /// <summary>
            /// E-mail address.
            /// </summary>
            public string email;

            /// <summary>
            /// Best result per level, index = level (0-based).
            /// </summary>
            public List<LevelData> levels;

            /// <summary>
            /// Claimed chests; may be null.
            /// </summary>
            public List<ChestData> chests;

            /// <summary>
            /// Claimed invite rewards; may be null.
            /// </summary>
            public List<InviteData> invites;

            /// <summary>
            /// A player's progress.
            /// </summary>
            public UserData(string fbid, string name, string email, List<LevelData> levels, List<ChestData> chests, List<InviteData> invites)
            {
                this.fbid = fbid;
                this.name = name;
                this.email = email;
                this.levels = levels ?? new List<LevelData>();
                this.chests = chests;
                this.invites = invites;
            }
        }

        private const string USERS = "users";

        /// <summary>
        /// The signed-in Firebase user, or null.
        /// </summary>
        public FirebaseUser user;

        private Task writes = Task.CompletedTask;

        /// <summary>
        /// Signs in to Firebase with a Facebook access token; callback gets true once user is set.
        /// </summary>
        public void SignInWithFacebook(string accessToken, Action<bool> callback)
        {
            FirebaseAuth.DefaultInstance.SignInWithCredentialAsync(FacebookAuthProvider.GetCredential(accessToken)).ContinueWithOnMainThread(task =>
            {
                bool ok = task.IsCompleted && !task.IsFaulted && !task.IsCanceled;
                user = ok ? task.Result : null;
                if (callback != null)
                {
                    callback(ok);
                }
            });
        }

        /// <summary>
        /// Signs out of Firebase.
        /// </summary>
        public void SignOut()
        {
            FirebaseAuth.DefaultInstance.SignOut();
            user = null;
        }

        /// <summary>
        /// Replaces the player's whole cloud node with userData.
        /// </summary>
        public void SaveAllUserData(UserData userData, Action<bool> callback)
        {
            Enqueue(next => Store(userData, callback, next));
        }

        /// <summary>
        /// Records a result at a level, keeping the higher score and the higher stars of the stored
        /// and the new one; levels before it that have no entry are stored as 0/0.
        /// </summary>
        public void SaveUserData(string fbId, int level, int score, int star, Action<bool> callback)
        {
            Modify(fbId, callback, data =>
            {
                while (data.levels.Count <= level)
                {
                    data.levels.Add(new LevelData(0, 0));
                }
                data.levels[level].score = Math.Max(data.levels[level].score, score);
                data.levels[level].star = Math.Max(data.levels[level].star, star);
            });
        }

        /// <summary>
        /// Records a claimed chest (once).
        /// </summary>
        public void SaveChestData(string fbId, int mapIndex, int chestIndex, Action<bool> callback)
        {
            Modify(fbId, callback, data =>
            {
                if (data.chests == null)
                {
                    data.chests = new List<ChestData>();
                }
                if (!data.chests.Exists(c => c.map == mapIndex && c.chest == chestIndex))
                {
                    data.chests.Add(new ChestData(mapIndex, chestIndex));
                }
            });
        }

        /// <summary>
        /// Records a claimed friend-invite reward (once).
        /// </summary>
        public void SaveInviteData(string fbId, int inviteIndex, Action<bool> callback)
        {
            Modify(fbId, callback, data =>
            {
                if (data.invites == null)
                {
                    data.invites = new List<InviteData>();
                }
                if (!data.invites.Exists(i => i.invite == inviteIndex))
                {
                    data.invites.Add(new InviteData(inviteIndex));
                }
            });
        }

        /// <summary>
        /// The cloud data of those players that have any (friends who play), in the order asked;
        /// null when the database cannot be read.
        /// </summary>
        public void GetUsersData(IEnumerable<string> fbIds, Action<List<UserData>> callback)
        {
            List<Task<DataSnapshot>> reads = new List<Task<DataSnapshot>>();
            foreach (string fbId in fbIds)
            {
                reads.Add(UserNode(fbId).GetValueAsync());
            }
            Task.WhenAll(reads).ContinueWithOnMainThread(task =>
            {
                List<UserData> result = null;
                if (!task.IsFaulted && !task.IsCanceled)
                {
                    result = new List<UserData>();
                    foreach (Task<DataSnapshot> read in reads)
                    {
                        UserData data = Parse(read.Result);
                        if (data != null)
                        {
                            result.Add(data);
                        }
                    }
                }
                callback(result);
            });
        }

        /// <summary>
        /// Leaderboard of one level: a row for each of the players who has a result there, best
        /// score first, at most top rows; null when the database cannot be read.
        /// </summary>
        public void GetHighScoreAtLevel(List<string> fbIds, int level, int top, Action<List<UserDataFlatten>> callback)
        {
            GetUsersData(fbIds, users =>
            {
                if (users == null)
                {
                    callback(null);
                    return;
                }
                List<UserDataFlatten> rows = new List<UserDataFlatten>();
                foreach (UserData data in users)
                {
                    if (level >= 0 && level < data.levels.Count)
                    {
                        rows.Add(new UserDataFlatten { fbid = data.fbid, name = data.name, level = level, score = data.levels[level].score, star = data.levels[level].star });
                    }
                }
                rows.Sort((a, b) => b.score.CompareTo(a.score));
                if (rows.Count > top)
                {
                    rows.RemoveRange(top, rows.Count - top);
                }
                callback(rows);
            });
        }

        private static DatabaseReference UserNode(string fbId)
        {
            return FirebaseDatabase.DefaultInstance.RootReference.Child(USERS).Child(fbId);
        }

        private static UserData Parse(DataSnapshot snapshot)
        {
            if (snapshot == null || !snapshot.Exists)
            {
                return null;
            }
            UserData data;
            try
            {
                data = JsonConvert.DeserializeObject<UserData>(snapshot.GetRawJsonValue());
            }
            catch (JsonException)
            {
                return null;
            }
            data.fbid = snapshot.Key;
            for (int i = 0; i < data.levels.Count; i++)
            {
                if (data.levels[i] == null)
                {
                    data.levels[i] = new LevelData(0, 0);
                }
            }
            return data;
        }

        /// <summary>
        /// Reads the player's node (a blank one when missing), changes it and writes it back. The
        /// writes run one after another, so two changes made together both land.
        /// </summary>
        private void Modify(string fbId, Action<bool> callback, Action<UserData> change)
        {
            Enqueue(next => UserNode(fbId).GetValueAsync().ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    Finish(callback, false, next);
                    return;
                }
                UserData data = Parse(task.Result) ?? new UserData(fbId, user != null ? user.DisplayName : null, user != null ? user.Email : null, null, null, null);
                change(data);
                Store(data, callback, next);
            }));
        }

        private void Store(UserData data, Action<bool> callback, Action next)
        {
            UserNode(data.fbid).SetRawJsonValueAsync(JsonConvert.SerializeObject(data)).ContinueWithOnMainThread(task =>
            {
                Finish(callback, !task.IsFaulted && !task.IsCanceled, next);
            });
        }

        private void Enqueue(Action<Action> operation)
        {
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            writes.ContinueWithOnMainThread(previous => operation(() => done.TrySetResult(true)));
            writes = done.Task;
        }

        private static void Finish(Action<bool> callback, bool ok, Action next)
        {
            try
            {
                if (callback != null)
                {
                    callback(ok);
                }
            }
            finally
            {
                next();
            }
        }
    }
}

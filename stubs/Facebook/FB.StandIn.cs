// Stand-in for the Facebook platform behind Facebook.Unity.FB: a local test user with a small friends list; Graph queries, app requests and shares are answered from and recorded in this state (tests may read it and seed requests); a friend who plays answers a life request with a life.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Headless;

namespace Facebook.Unity
{
    public static partial class FB
    {
        /// <summary>The local platform state: the test user, friends, scores, and what was sent or shared.</summary>
        public static class StandIn
        {
            public const string UserId = "1000000000000001";
            public const string UserName = "Test User";
            public const string UserEmail = "test.user@example.com";

            public class Friend
            {
                public string Id;
                public string Name;
                /// <summary>Plays the game (listed by me/friends); otherwise listed by me/invitable_friends.</summary>
                public bool Installed;
                /// <summary>Score posted to the app, or null.</summary>
                public int? Score;
                /// <summary>Levels a friend who plays has cleared (the Firebase stand-in seeds their cloud save with them).</summary>
                public int Levels;
            }

            public class AppRequest
            {
                public string RequestId;
                public string FromId;
                public string FromName;
                public List<string> To;
                public string Message;
                public string Data;
                public DateTime CreatedTime;
            }

            /// <summary>What was shared: "feed", "link" or "photo".</summary>
            public class ShareRecord
            {
                public string Kind;
            }

            public static List<Friend> Friends;
            public static int? UserScore;
            /// <summary>App requests the test user sent (lives, invites).</summary>
            public static List<AppRequest> SentRequests;
            /// <summary>App requests friends sent to the test user (read by me/apprequests, removed by DELETE).</summary>
            public static List<AppRequest> Inbox;
            /// <summary>Feed posts, shared links and uploaded photos.</summary>
            public static List<ShareRecord> Shares;
            private static long nextId;

            static StandIn()
            {
                Fill();
                Engine.OnReset += Reset;
            }

            /// <summary>Runs the static constructor (fill and subscribe to Engine.OnReset) once.</summary>
            internal static void Hook()
            {
            }

            /// <summary>Back to a fresh platform: not initialised, logged out, three friends (two play the game), nothing sent.</summary>
            public static void Reset()
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
                Fill();
            }

            private static void Fill()
            {
                Friends = new List<Friend>
                {
                    new Friend { Id = "1000000000000002", Name = "Anna Friend", Installed = true, Score = 1500, Levels = 3 },
                    new Friend { Id = "1000000000000003", Name = "Ben Friend", Installed = true, Score = 900, Levels = 2 },
                    new Friend { Id = "1000000000000004", Name = "Cara Friend", Installed = false },
                };
                UserScore = null;
                SentRequests = new List<AppRequest>();
                Inbox = new List<AppRequest>();
                Shares = new List<ShareRecord>();
                nextId = 500000000000001;
            }

            /// <summary>A friend sends the test user an app request (e.g. data "liverequest" or "livesend"; tests call it too); returns its Graph id "requestId_userId".</summary>
            public static string SendRequestToTestUser(string fromFriendId, string message, string data)
            {
                Friend f = Friends.Find(x => x.Id == fromFriendId);
                AppRequest r = new AppRequest
                {
                    RequestId = (nextId++).ToString(CultureInfo.InvariantCulture), FromId = fromFriendId, FromName = f != null ? f.Name : fromFriendId,
                    To = new List<string> { UserId }, Message = message, Data = data, CreatedTime = DateTime.UtcNow,
                };
                Inbox.Add(r);
                return r.RequestId + "_" + UserId;
            }

            internal static Result SendRequest(string message, List<string> to, string data)
            {
                if (!IsLoggedIn) return Result.Fail("User is not logged in");
                if (to.Count == 0) return Result.Cancel();
                foreach (string id in to)
                {
                    if (Friends.Find(x => x.Id == id) == null) return Result.Fail("(#2) Invalid recipient: " + id);
                }
                AppRequest r = new AppRequest
                {
                    RequestId = (nextId++).ToString(CultureInfo.InvariantCulture), FromId = UserId, FromName = UserName, To = to,
                    Message = message, Data = data, CreatedTime = DateTime.UtcNow,
                };
                SentRequests.Add(r);
                foreach (string id in to)
                {
                    // A friend who plays answers a life asked of them with a life, as the game sends one.
                    if (data == "liverequest" && Friends.Find(x => x.Id == id).Installed) SendRequestToTestUser(id, "Here is a life i give you :)", "livesend");
                }
                return new Result(new Dictionary<string, object> { { "request", r.RequestId }, { "to", string.Join(",", to) } }) { RequestID = r.RequestId };
            }

            internal static Result Share(string kind)
            {
                Shares.Add(new ShareRecord { Kind = kind });
                string postId = UserId + "_" + (nextId++).ToString(CultureInfo.InvariantCulture);
                return new Result(new Dictionary<string, object> { { "postId", postId } });
            }

            /// <summary>Answers a Graph query ("me?fields=...", "me/friends", "me/invitable_friends", "ID/picture", "me/apprequests", "me/scores", "app/scores", "me/photos", DELETE "REQUEST_ID").</summary>
            internal static Result Graph(string query, HttpMethod method, Dictionary<string, string> form)
            {
                if (!IsLoggedIn) return Result.Fail("An active access token must be used to query information about the current user.");
                string path = query.TrimStart('/');
                Dictionary<string, string> args = new Dictionary<string, string>();
                int q = path.IndexOf('?');
                if (q >= 0)
                {
                    foreach (string pair in path.Substring(q + 1).Split('&'))
                    {
                        int eq = pair.IndexOf('=');
                        if (eq > 0) args[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                    }
                    path = path.Substring(0, q);
                }
                if (form != null)
                {
                    foreach (KeyValuePair<string, string> kv in form) args[kv.Key] = kv.Value;
                }
                string[] parts = path.Split('/');
                string who = parts[0] == "me" ? UserId : parts[0];
                string edge = parts.Length > 1 ? parts[1] : string.Empty;
                string fieldList;
                List<string> fields = SplitFields(args.TryGetValue("fields", out fieldList) ? fieldList : "id,name");
                int limit = args.ContainsKey("limit") ? int.Parse(args["limit"], CultureInfo.InvariantCulture) : int.MaxValue;
                List<object> data = new List<object>();

                if (method == HttpMethod.GET)
                {
                    if (edge == string.Empty && Name(who) != null) return new Result(Node(who, fields));
                    if (who == UserId && (edge == "friends" || edge == "invitable_friends"))
                    {
                        foreach (Friend f in Friends)
                        {
                            // Friends who do not play are listed by their user ids here, whereas
                            // the Graph API's invitable_friends edge gave invite tokens instead of
                            // ids.
                            if (f.Installed == (edge == "friends") && data.Count < limit) data.Add(Node(f.Id, fields));
                        }
                        return List(data);
                    }
                    if (edge == "picture" && Name(who) != null)
                    {
                        int w = args.ContainsKey("width") ? int.Parse(args["width"], CultureInfo.InvariantCulture) : 50;
                        int h = args.ContainsKey("height") ? int.Parse(args["height"], CultureInfo.InvariantCulture) : 50;
                        // Always answers with JSON data, whereas the Graph API's picture edge
                        // redirects to the image itself unless redirect=false is asked.
                        return new Result(new Dictionary<string, object> { { "data", Picture(who, w, h) } });
                    }
                    if (who == UserId && edge == "apprequests")
                    {
                        foreach (AppRequest r in Inbox)
                        {
                            if (data.Count >= limit) break;
                            data.Add(new Dictionary<string, object>
                            {
                                { "id", r.RequestId + "_" + UserId }, { "message", r.Message }, { "data", r.Data },
                                { "from", new Dictionary<string, object> { { "id", r.FromId }, { "name", r.FromName } } },
                                { "to", new Dictionary<string, object> { { "id", UserId }, { "name", UserName } } },
                                { "created_time", r.CreatedTime.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture) },
                            });
                        }
                        return List(data);
                    }
                    if (edge == "scores" && (who == UserId || who == "app"))
                    {
                        List<KeyValuePair<string, int>> scores = new List<KeyValuePair<string, int>>();
                        if (UserScore.HasValue) scores.Add(new KeyValuePair<string, int>(UserId, UserScore.Value));
                        foreach (Friend f in Friends)
                        {
                            if (who == "app" && f.Installed && f.Score.HasValue) scores.Add(new KeyValuePair<string, int>(f.Id, f.Score.Value));
                        }
                        scores.Sort((a, b) => b.Value.CompareTo(a.Value));
                        foreach (KeyValuePair<string, int> s in scores)
                        {
                            if (data.Count < limit) data.Add(ScoreEntry(s.Key, s.Value));
                        }
                        return List(data);
                    }
                }
                else if (method == HttpMethod.POST && who == UserId && (edge == "scores" || edge == "photos"))
                {
                    if (!new List<string>(AccessToken.CurrentAccessToken.Permissions).Contains("publish_actions"))
                    {
                        return Result.Fail("(#200) Requires extended permission: publish_actions");
                    }
                    if (edge == "scores")
                    {
                        int score;
                        if (!args.ContainsKey("score") || !int.TryParse(args["score"], NumberStyles.Integer, CultureInfo.InvariantCulture, out score))
                        {
                            return Result.Fail("(#100) The parameter score is required");
                        }
                        UserScore = score;
                        return new Result(new Dictionary<string, object> { { "success", true } });
                    }
                    Shares.Add(new ShareRecord { Kind = "photo" });
                    string id = (nextId++).ToString(CultureInfo.InvariantCulture);
                    return new Result(new Dictionary<string, object> { { "id", id }, { "post_id", UserId + "_" + id } });
                }
                else if (method == HttpMethod.DELETE && edge == string.Empty)
                {
                    AppRequest r = Inbox.Find(x => x.RequestId == who || x.RequestId + "_" + UserId == who);
                    if (r != null)
                    {
                        Inbox.Remove(r);
                        return new Result(new Dictionary<string, object> { { "success", true } });
                    }
                    return Result.Fail("(#803) Some of the aliases you requested do not exist: " + who);
                }
                return Result.Fail("(#100) Unsupported " + method + " request: " + query);
            }

            private static string Name(string id)
            {
                if (id == UserId) return UserName;
                Friend f = Friends.Find(x => x.Id == id);
                return f != null ? f.Name : null;
            }

            private static Dictionary<string, object> Node(string id, List<string> fields)
            {
                Friend f = Friends.Find(x => x.Id == id);
                Dictionary<string, object> node = new Dictionary<string, object>();
                foreach (string field in fields)
                {
                    // Only the leading name of each field counts: nested subfields such as {url}
                    // are ignored here, apart from picture's width(...) and height(...), while the
                    // Graph API honours them.
                    string key = Regex.Match(field, @"^[a-z_]+").Value;
                    int? score = id == UserId ? UserScore : f.Score;
                    if (key == "id") node["id"] = id;
                    else if (key == "name") node["name"] = Name(id);
                    else if (key == "email" && id == UserId) node["email"] = UserEmail;
                    else if (key == "installed" && (f == null || f.Installed)) node["installed"] = true;
                    else if (key == "score" && score.HasValue) node["score"] = new Dictionary<string, object> { { "data", new List<object> { ScoreEntry(id, score.Value) } } };
                    else if (key == "picture")
                    {
                        Match w = Regex.Match(field, @"width\((\d+)\)"), h = Regex.Match(field, @"height\((\d+)\)");
                        node["picture"] = new Dictionary<string, object>
                        {
                            { "data", Picture(id, w.Success ? int.Parse(w.Groups[1].Value) : 50, h.Success ? int.Parse(h.Groups[1].Value) : 50) },
                        };
                    }
                }
                return node;
            }

            private static Dictionary<string, object> Picture(string id, int width, int height)
            {
                // is_silhouette is always false here, even where the Graph API would flag a user
                // with no profile photo.
                return new Dictionary<string, object>
                {
                    { "url", string.Format("https://graph.facebook.com/{0}/picture?width={1}&height={2}", id, width, height) },
                    { "width", (long)width }, { "height", (long)height }, { "is_silhouette", false },
                };
            }

            private static Dictionary<string, object> ScoreEntry(string id, int score)
            {
                // application holds just the product name, without the app id the Graph API also
                // returns.
                return new Dictionary<string, object>
                {
                    { "user", new Dictionary<string, object> { { "id", id }, { "name", Name(id) } } },
                    { "score", (long)score },
                    { "application", new Dictionary<string, object> { { "name", Application.productName } } },
                };
            }

            private static Result List(List<object> data)
            {
                // Lists carry no paging cursors, unlike Graph API lists, so a limit cuts the list
                // with no way to fetch the rest.
                return new Result(new Dictionary<string, object> { { "data", data } });
            }

            /// <summary>Splits "id,name,picture.width(100).height(100){url}" at the commas outside brackets.</summary>
            private static List<string> SplitFields(string fields)
            {
                List<string> result = new List<string>();
                int depth = 0, start = 0;
                for (int i = 0; i <= fields.Length; i++)
                {
                    char c = i < fields.Length ? fields[i] : ',';
                    if (c == '(' || c == '{') depth++;
                    else if (c == ')' || c == '}') depth--;
                    else if (c == ',' && depth == 0)
                    {
                        if (i > start) result.Add(fields.Substring(start, i - start).Trim());
                        start = i + 1;
                    }
                }
                return result;
            }
        }
    }
}

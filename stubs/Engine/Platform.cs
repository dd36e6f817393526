// Plain stand-in for the game engine's API: the leaderboard service (Social) and the Java bridge
// (AndroidJavaClass/AndroidJavaObject). No Java runs: calls are logged and answered by handlers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        static readonly LocalUser _user = new LocalUser();

        // Best score reported per board.
        public static Dictionary<string, long> Scores { get; } = new Dictionary<string, long>();
        public static ILocalUser localUser => _user;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!Scores.TryGetValue(board ?? "", out var best) || score > best) Scores[board ?? ""] = score;
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI() =>
            Debug.Log("Leaderboards: " + (Scores.Count == 0 ? "(none)" : string.Join(", ", Scores.Select(kv => kv.Key + "=" + kv.Value))));
    }

    public class AndroidJavaObject : IDisposable
    {
        // Every Call/CallStatic/GetStatic, as "ClassName.method(arg1, arg2)".
        public static List<string> CallLog { get; } = new List<string>();
        internal static readonly Dictionary<string, Func<string, object[], object>> Handlers = new Dictionary<string, Func<string, object[], object>>();

        public string ClassName { get; }
        /// <summary>
        /// The arguments are ignored and no Java object is created; only the class name is kept,
        /// for the call log and the handler lookup.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }

        public void Call(string methodName, params object[] args) => Send(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(Send(methodName, args));
        public void CallStatic(string methodName, params object[] args) => Send(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(Send(methodName, args));
        public T GetStatic<T>(string fieldName)
        {
            var answer = Send(fieldName, Array.Empty<object>());
            if (answer == null && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(ClassName + "." + fieldName);
            return Answer<T>(answer);
        }
        /// <summary>
        /// Empty here. In Unity it releases the reference to the Java object.
        /// </summary>
        public void Dispose() { }

        object Send(string method, object[] args)
        {
            args ??= Array.Empty<object>();
            CallLog.Add(ClassName + "." + method + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")");
            return Handlers.TryGetValue(ClassName, out var h) ? h(method, args) : null;
        }

        static T Answer<T>(object answer)
        {
            if (answer is T t) return t;
            if (answer == null) return default;
            try { return (T)Convert.ChangeType(answer, typeof(T)); } catch { return default; }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        // Host/SDK stand-in: answers calls made on this class name (method, args) => result or null.
        public static void RegisterHandler(string className, Func<string, object[], object> handler) =>
            Handlers[className] = handler;
    }
}

// Stand-in for the Unity engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): no player signs in here.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    /// <summary>A local user that is never signed in: Authenticate answers false at once.</summary>
    public class SignedOutUser : ILocalUser
    {
        public int authenticateCalls;

        public void Authenticate(Action<bool> callback)
        {
            authenticateCalls++;
            if (callback != null) callback(false);
        }

        public bool authenticated { get { return false; } }
    }

    /// <summary>The platform in force until another is made active: nobody signed in, scores not reported.</summary>
    public class Local : ISocialPlatform
    {
        readonly SignedOutUser user = new SignedOutUser();

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }
    }
}

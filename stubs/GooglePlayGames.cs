// Stand-in for the Google Play Games plug-in (PlayGamesPlatform) and Unity's Social API: signs in a local player;
// achievements and scores are logged.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public string GetUserDisplayName() { return Social.localUser.userName; }
        public string GetUserId() { return Social.localUser.id; }
        public void SignOut() { Social.localUser.authenticated = false; Debug.Log("PlayGamesPlatform.SignOut"); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement { string id { get; } double percentCompleted { get; } bool completed { get; } }
}

namespace UnityEngine
{
    public class LocalUser
    {
        public string userName = "Player";
        public string id = "local-player";
        public bool authenticated;
        /// <summary>
        /// Sign-in here always succeeds and calls back at once, while Unity's Social API asks the
        /// active platform, which can fail or answer later.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Social: signed in " + userName);
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
        public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback) { callback(new SocialPlatforms.IAchievement[0]); }
        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            Debug.Log("Social: achievement " + id + " " + progress);
            if (callback != null) callback(true);
        }
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: score " + score + " on " + board);
            if (callback != null) callback(true);
        }
        public static void ShowAchievementsUI() { Debug.Log("Social: achievements screen"); }
    }
}

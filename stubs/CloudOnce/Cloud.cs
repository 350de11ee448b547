// Stand-in for the CloudOnce sign-in service: signs in locally, achievements kept in memory.
namespace CloudOnce
{
    public static class Cloud
    {
        public static bool IsSignedIn { get; private set; }

        public static void Initialize(bool cloudSaveEnabled, bool autoSignIn, bool autoCloudLoad)
        {
            if (autoSignIn) IsSignedIn = true;
        }

        /// <summary>Stand-in only: back to signed out (a new process).</summary>
        public static void SignOut() { IsSignedIn = false; }
    }
}

namespace CloudOnce.Internal
{
    public class UnifiedAchievement
    {
        public string ID { get; private set; }
        public bool IsUnlocked { get; private set; }
        public bool IsRevealed { get; private set; }

        public UnifiedAchievement(string internalId, string platformId) { ID = platformId; }

        public void Unlock() { IsUnlocked = true; }

        public void Reveal() { IsRevealed = true; }

        /// <summary>Stand-in only: forgets the progress.</summary>
        public void Reset() { IsUnlocked = IsRevealed = false; }
    }
}

/*
 * Builds a fixed set of thirteen UnifiedAchievement objects, each from a name and an ID constant
 * string, and exposes them in three ways: through named static properties, through the All array
 * and through lookup by name. All three routes return the same shared instances. Static field
 * initializers run in textual order, so the individual fields must be declared before All and the
 * dictionary that read them. GetPlatformID maps a name to that achievement's ID and returns an
 * empty string for unknown names.
 */
using System.Collections.Generic;

namespace CloudOnce {
    /// <summary>
    /// Access the different achievements you have specified in the CloudOnce Inspector.
    /// </summary>
    public static class Achievements {
        /// <summary>
        /// The first constructor string is the same text used as the matching dictionary key, so a
        /// renamed achievement must change in both places.
        /// </summary>
        private static readonly Internal.UnifiedAchievement s_ctulhu = new Internal.UnifiedAchievement( "Ctulhu", "ACHIEVEMENT_ID_CTULHU" );
		private static readonly Internal.UnifiedAchievement s_empire = new Internal.UnifiedAchievement( "Empire", "ACHIEVEMENT_ID_EMPIRE" );
		private static readonly Internal.UnifiedAchievement s_farmers = new Internal.UnifiedAchievement( "Farmers", "ACHIEVEMENT_ID_FARMERS" );
		private static readonly Internal.UnifiedAchievement s_gitans = new Internal.UnifiedAchievement( "Gitans", "ACHIEVEMENT_ID_GITANS" );
		private static readonly Internal.UnifiedAchievement s_nerds = new Internal.UnifiedAchievement( "Nerds", "ACHIEVEMENT_ID_NERDS" );
		private static readonly Internal.UnifiedAchievement s_pandaru = new Internal.UnifiedAchievement( "Pandaru", "ACHIEVEMENT_ID_PANDARU" );
		private static readonly Internal.UnifiedAchievement s_pirates = new Internal.UnifiedAchievement( "Pirates", "ACHIEVEMENT_ID_PIRATES" );
		private static readonly Internal.UnifiedAchievement s_ptitGris = new Internal.UnifiedAchievement( "PtitGris", "ACHIEVEMENT_ID_PTITGRIS" );
		private static readonly Internal.UnifiedAchievement s_replicants = new Internal.UnifiedAchievement( "Replicants", "ACHIEVEMENT_ID_REPLICANTS" );
		private static readonly Internal.UnifiedAchievement s_sHORT = new Internal.UnifiedAchievement( "SHORT", "ACHIEVEMENT_ID_SHORT" );
		private static readonly Internal.UnifiedAchievement s_lONGPLAY = new Internal.UnifiedAchievement( "LONGPLAY", "ACHIEVEMENT_ID_LONGPLAY" );
		private static readonly Internal.UnifiedAchievement s_lONGERPLAY = new Internal.UnifiedAchievement( "LONGERPLAY", "ACHIEVEMENT_ID_LONGERPLAY" );
		private static readonly Internal.UnifiedAchievement s_lONGEST = new Internal.UnifiedAchievement( "LONGEST", "ACHIEVEMENT_ID_LONGEST" );
        /// <summary>
        /// Declared after the individual fields because static initializers run top to bottom;
        /// placing it above them would fill the array with nulls.
        /// </summary>
        public static readonly Internal.UnifiedAchievement[] All = new Internal.UnifiedAchievement[] {
			s_ctulhu,
			s_empire,
			s_farmers,
			s_gitans,
			s_nerds,
			s_pandaru,
			s_pirates,
			s_ptitGris,
			s_replicants,
			s_sHORT,
			s_lONGPLAY,
			s_lONGERPLAY,
			s_lONGEST
        };

        /// <summary>
        /// The collection initializer calls Add for each entry, so a duplicate key throws an
        /// ArgumentException during type initialization, which surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        private static readonly Dictionary<string, Internal.UnifiedAchievement> s_achievementDictionary = new Dictionary<string, Internal.UnifiedAchievement>()
        {

			{ "Ctulhu", s_ctulhu },
			{ "Empire", s_empire },
			{ "Farmers", s_farmers },
			{ "Gitans", s_gitans },
			{ "Nerds", s_nerds },
			{ "Pandaru", s_pandaru },
			{ "Pirates", s_pirates },
			{ "PtitGris", s_ptitGris },
			{ "Replicants", s_replicants },
			{ "SHORT", s_sHORT },
			{ "LONGPLAY", s_lONGPLAY },
			{ "LONGERPLAY", s_lONGERPLAY },
			{ "LONGEST", s_lONGEST }
        };

		/// <summary>
		/// Each property returns the shared static instance, so every caller works with the same
		/// object as All and the dictionary.
		/// </summary>
		public static Internal.UnifiedAchievement Ctulhu { get { return s_ctulhu; } }
		public static Internal.UnifiedAchievement Empire { get { return s_empire; } }
		public static Internal.UnifiedAchievement Farmers { get { return s_farmers; } }
		public static Internal.UnifiedAchievement Gitans { get { return s_gitans; } }
		public static Internal.UnifiedAchievement Nerds { get { return s_nerds; } }
		public static Internal.UnifiedAchievement Pandaru { get { return s_pandaru; } }
		public static Internal.UnifiedAchievement Pirates { get { return s_pirates; } }
		public static Internal.UnifiedAchievement PtitGris { get { return s_ptitGris; } }
		public static Internal.UnifiedAchievement Replicants { get { return s_replicants; } }
		public static Internal.UnifiedAchievement SHORT { get { return s_sHORT; } }
		public static Internal.UnifiedAchievement LONGPLAY { get { return s_lONGPLAY; } }
		public static Internal.UnifiedAchievement LONGERPLAY { get { return s_lONGERPLAY; } }
		public static Internal.UnifiedAchievement LONGEST { get { return s_lONGEST; } }

        /// <summary>
        /// Lookup uses the dictionary's default comparer, which is case-sensitive: "Empire" returns
        /// Empire's ID, while "empire" returns an empty string.
        /// </summary>
        public static string GetPlatformID(string internalId)
        {
            // A null internalId makes ContainsKey throw an ArgumentNullException rather than
            // return an empty string.
            if (!s_achievementDictionary.ContainsKey(internalId))
            {
                return string.Empty;
            }

            return s_achievementDictionary[internalId].ID;
        }
    }
}

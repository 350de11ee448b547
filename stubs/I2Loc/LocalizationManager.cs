// Stand-in for I2 Localization: no language source ships, so a term translates to itself.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string GetTranslation(string Term) { return Term; }
    }
}

/*
 * Holds compile-time constants for the plugin's version number, version string and minimum
 * services code.
 */
namespace GooglePlayGames
{
    public class PluginVersion
    {
        public const int VersionInt = 2306;

        public const string VersionString = "0.9.02";

        public const long MinGmsCoreVersionCode = 4452000L;
    }
}

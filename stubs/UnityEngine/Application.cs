// Stand-in for the Unity engine (UnityEngine.Application): scene loads go through EngineLoop,
// which raises SceneLoaded for the host to build the scene. quitRequested is not Unity API.
namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Whether Quit was called (host control; the stand-in has nothing to close).
        /// </summary>
        public static bool quitRequested { get; private set; }

        public static void LoadLevel(string name)
        {
            EngineLoop.LoadLevel(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            EngineLoop.LoadLevel(name);
            return new AsyncOperation();
        }

        public static void Quit()
        {
            quitRequested = true;
        }

        internal static void Reset()
        {
            loadedLevelName = string.Empty;
            targetFrameRate = -1;
            quitRequested = false;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            get { return true; }
        }
    }
}

// Stand-in for UnityEngine's Time, Debug and Application: fixed 0.02 s frames, log lines to
// standard output, and a quit request that ends the host's run.
using UnityEngine.Hosting;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 0.02f;
        internal static float elapsed, levelLoadAt;
        public static float timeScale = 1f;
        public static float deltaTime => Step * timeScale;
        public static float time => elapsed;
        public static float timeSinceLevelLoad => elapsed - levelLoadAt;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);

        public static void LogError(object message)
        {
            System.Console.WriteLine("Error: " + message);
            Engine.Errors.Add(message?.ToString());
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
    }
}

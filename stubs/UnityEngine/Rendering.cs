// Stand-in for Unity's rendering side: Renderer, Material, ParticleSystem, Camera and Cursor are
// plain holders; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class Material : Object
    {
        public Color color = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        internal Color startColor = Color.white;
        internal bool playing = true;

        public MainModule main => new MainModule(this);
        public void Stop() => playing = false;

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    /// <summary>
    /// Camera.main takes the Camera on the first tagged object without checking whether it is
    /// enabled, and gives null when that object has none. Unity returns the first enabled Camera
    /// tagged MainCamera.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")
            is GameObject[] cams && cams.Length > 0 ? cams[0].GetComponent<Camera>() : null;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }
}

// Stand-in for UnityEngine's rendering side (Renderer, MeshRenderer, Material, Camera, GUI): only what the
// game calls. Nothing is drawn; renderers and materials keep their state (shader keywords aside) so a run can
// read it.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        /// Host: a blank material (Unity makes them from a shader; here the host makes them plainly).
        public Material()
        {
            name = "Material";
        }

        public Color color { get; set; } = Color.white;

        /// <summary>Shader keywords change only how it is drawn, and nothing is drawn.</summary>
        public void EnableKeyword(string keyword) { }

        public void DisableKeyword(string keyword) { }
    }

    public class Renderer : Component
    {
        private bool enabledValue = true;
        private Material materialValue;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        /// <summary>The renderer's material; one that was never given one has a blank material of its own.</summary>
        public Material material
        {
            get { return materialValue ??= new Material { name = "Default-Material" }; }
            set { materialValue = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A perspective camera looking along its transform's forward.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; } = 60f;

        /// <summary>The screen size in pixels.</summary>
        public int pixelWidth { get; } = 1920;

        public int pixelHeight { get; } = 1080;

        /// <summary>The first active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return EngineHost.FindAll<Camera>().FirstOrDefault(c => !c.destroyed && c.isActiveAndEnabled && c.CompareTag("MainCamera")); }
        }

        /// <summary>Screen pixels (x, y) at z units in front of the camera, to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * pixelWidth / Math.Max(1, pixelHeight);
            var local = new Vector3(
                (position.x / Math.Max(1, pixelWidth) * 2f - 1f) * halfWidth,
                (position.y / Math.Max(1, pixelHeight) * 2f - 1f) * halfHeight,
                position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public static class GUI
    {
        /// Host: the text of the last TextArea drawn.
        public static string LastTextArea { get; private set; }

        /// <summary>Nothing is drawn; the text comes back unchanged, as when the player does not type.</summary>
        public static string TextArea(Rect position, string text)
        {
            LastTextArea = text;
            return text;
        }
    }
}

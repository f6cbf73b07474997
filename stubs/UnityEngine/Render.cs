// A plain stand-in for the Unity engine: the camera, and what the renderer and sound would do, only recorded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1280;
        public int pixelHeight = 720;

        /// <summary>
        /// Returns the first enabled camera of any tag, unlike Unity, which looks only for a camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        public float aspect => (float)pixelWidth / pixelHeight;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                (local.x / (orthographicSize * aspect) + 1) * 0.5f * pixelWidth,
                (local.y / orthographicSize + 1) * 0.5f * pixelHeight,
                local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3(
                (position.x / pixelWidth * 2 - 1) * orthographicSize * aspect,
                (position.y / pixelHeight * 2 - 1) * orthographicSize,
                position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return _floats.GetValueOrDefault(name);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            _offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return _offsets.GetValueOrDefault(name);
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            _scales[name] = value;
        }
    }

    public class MeshRenderer : Component
    {
        Material _material;

        public Material material => _material ??= new Material();
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public int draws;
        public Rect lastRect;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws nothing: it only counts a draw and records the rect on RenderTexture.active, and
        /// it throws when that is null, where Unity draws to the screen.
        /// </summary>
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat = null)
        {
            RenderTexture.active.draws++;
            RenderTexture.active.lastRect = screenRect;
        }

        /// <summary>
        /// Copies no pixels and only counts a draw on dest, unlike Unity's Blit.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat = null)
        {
            dest.draws++;
        }
    }

    /// <summary>
    /// These calls do nothing here, whereas Unity's GL changes its matrix stack.
    /// </summary>
    public static class GL
    {
        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadPixelMatrix(float left, float right, float bottom, float top)
        {
        }
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<int, bool> _bools = new Dictionary<int, bool>();

        public static int StringToHash(string name)
        {
            return name.GetHashCode();
        }

        public void SetBool(int id, bool value)
        {
            _bools[id] = value;
        }

        public bool GetBool(int id)
        {
            return _bools.GetValueOrDefault(id);
        }

        internal override void Copied()
        {
            _bools = new Dictionary<int, bool>(_bools);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioSource : Behaviour
    {
        public float time;
        public bool loop;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

// Stand-in for Unity: camera, renderers, sprites, textures, materials and particle systems as data.
// Part of the engine stand-in, not Unity's code. Nothing is drawn: textures are pixel arrays, and
// the camera only maps between screen and world for an orthographic view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 }

    public class Texture : Object
    {
        internal Color[] pixels;
        int texWidth;
        int texHeight;

        internal Texture(int width, int height)
        {
            texWidth = width;
            texHeight = height;
            pixels = new Color[width * height];
        }

        public int width { get { return texWidth; } }
        public int height { get { return texHeight; } }
    }

    public class Texture2D : Texture
    {
        // A new texture is blank (every pixel clear).
        public Texture2D(int width, int height) : base(width, height) { }

        // Coordinates outside the texture are clamped to its edge.
        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = color;
        }

        public void Apply() { }

        // Copies the pixels of RenderTexture.active inside source to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            if (from == null) return;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    if (sx < 0 || sy < 0 || sx >= from.width || sy >= from.height) continue;
                    SetPixel(destX + x, destY + y, from.pixels[sy * from.width + sx]);
                }
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height) { }

        public static RenderTexture active { get; set; }

        public bool Create() { return true; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        internal Material() { }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(name, out value);
            return value;
        }
    }

    public sealed class Sprite : Object
    {
        Rect spriteRect;
        Vector2 spritePivot;

        Sprite() { }

        public Rect rect { get { return spriteRect; } }
        public float pixelsPerUnit { get { return 100f; } }

        // In world units: the rect's size over pixelsPerUnit, centred by the pivot.
        public Bounds bounds
        {
            get
            {
                Vector2 size = spriteRect.size / pixelsPerUnit;
                Vector2 center = new Vector2(size.x * (0.5f - spritePivot.x), size.y * (0.5f - spritePivot.y));
                return new Bounds(center, size);
            }
        }

        // The pivot is normalised (0.5, 0.5 is the centre); 100 pixels per unit, as in Unity.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.spriteRect = rect;
            sprite.spritePivot = pivot;
            return sprite;
        }
    }

    public class Renderer : Component
    {
        bool isEnabled = true;
        [NonSerialized] Material instance;

        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        public int sortingOrder { get; set; }

        // Like Unity, this renderer's own material, made on first use (so copies never share it).
        public Material material
        {
            get
            {
                if (instance == null) instance = new Material();
                return instance;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        Sprite spriteValue;
        Color colorValue = Color.white;

        public Sprite sprite { get { return spriteValue; } set { spriteValue = value; } }
        public Color color { get { return colorValue; } set { colorValue = value; } }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }
    }

    public class Camera : Behaviour
    {
        float size = 5f;

        // The first active and enabled camera, as the host's scenes hold one.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (!go.activeInHierarchy) continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        public float orthographicSize { get { return size; } set { size = value; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
        public RenderTexture targetTexture { get; set; }

        // Nothing is drawn: the target keeps its pixels.
        public void Render() { }

        // Orthographic, looking down +z from the camera's position: screen (0,0) is the bottom
        // left of the view; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            float halfHeight = size, halfWidth = size * aspect;
            return new Vector3(
                origin.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                origin.y + (position.y / Screen.height * 2f - 1f) * halfHeight,
                origin.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            float halfHeight = size, halfWidth = size * aspect;
            return new Vector3(
                ((position.x - origin.x) / halfWidth + 1f) * 0.5f * Screen.width,
                ((position.y - origin.y) / halfHeight + 1f) * 0.5f * Screen.height,
                position.z - origin.z);
        }
    }
}

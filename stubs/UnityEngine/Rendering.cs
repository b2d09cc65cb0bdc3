// Stand-in for the Unity engine (UnityEngine): cameras, renderers, materials, textures (with PNG) and
// other drawing types. There is no renderer: drawing calls do nothing, values are stored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Cameras on live objects.
        static readonly List<Camera> live = new List<Camera>();

        /// <summary>
        /// The near clip plane is fixed at 0.3 in this stub and cannot be set. Unity's camera
        /// exposes it as the settable nearClipPlane, which starts at the same 0.3.
        /// </summary>
        const float NearClipPlane = 0.3f;

        public float fieldOfView { get; set; } = 60f;
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera tagged "MainCamera" on a live object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in live.ToArray())
                {
                    if (c != null && c.enabled && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        internal override IList LiveList
        {
            get { return live; }
        }

        // Nothing is drawn: there is no renderer.
        public void Render()
        {
        }

        /// <summary>
        /// The pixel size covers the whole target texture or screen in this stub. Unity's camera
        /// uses its pixelRect, which its viewport rect can shrink to part of the screen.
        /// </summary>
        int PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        int PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        // position.x and y in [0, 1] across the view (origin bottom-left), z the distance in front of
        // the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float aspect = PixelWidth / (float)Math.Max(1, PixelHeight);
            float halfHeight = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * position.z;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfHeight * aspect, (position.y * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        // From the near plane through the screen pixel (origin bottom-left).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float vx = pos.x / Math.Max(1, PixelWidth);
            float vy = pos.y / Math.Max(1, PixelHeight);
            Vector3 near = ViewportToWorldPoint(new Vector3(vx, vy, NearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(vx, vy, NearClipPlane + 1f));
            return new Ray(near, far - near);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// The depth argument is ignored in this stub. Unity's RenderTexture keeps it as the bit
        /// depth of its depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    // Pixels kept as 8-bit RGBA, row 0 at the bottom. Coordinates outside the texture wrap around.
    public class Texture2D : Texture
    {
        byte[] data;

        // A blank placeholder texture.
        internal Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The mipChain argument is ignored in this stub, which keeps only one level of pixels.
        /// Unity builds mipmap levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height, textureFormat);
        }

        public TextureFormat format { get; private set; }

        void Resize(int w, int h, TextureFormat f)
        {
            width = w;
            height = h;
            format = f;
            data = new byte[w * h * 4];
            if (f == TextureFormat.RGB24)
            {
                for (int i = 3; i < data.Length; i += 4)
                {
                    data[i] = 255;
                }
            }
        }

        int Index(int x, int y)
        {
            x %= width;
            y %= height;
            if (x < 0)
            {
                x += width;
            }
            if (y < 0)
            {
                y += height;
            }
            return (y * width + x) * 4;
        }

        static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Min(1f, Math.Max(0f, v)) * 255f);
        }

        public Color GetPixel(int x, int y)
        {
            int i = Index(x, y);
            return new Color(data[i] / 255f, data[i + 1] / 255f, data[i + 2] / 255f, data[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color color)
        {
            int i = Index(x, y);
            data[i] = ToByte(color.r);
            data[i + 1] = ToByte(color.g);
            data[i + 2] = ToByte(color.b);
            data[i + 3] = format == TextureFormat.RGB24 ? (byte)255 : ToByte(color.a);
        }

        // u and v in [0, 1] across the texture, blending the four nearest pixel centres.
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * width - 0.5f;
            float fy = v * height - 0.5f;
            int x0 = (int)Math.Floor(fx);
            int y0 = (int)Math.Floor(fy);
            float tx = fx - x0;
            float ty = fy - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }

        // Row by row from the bottom.
        public Color[] GetPixels()
        {
            Color[] colors = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    colors[y * width + x] = GetPixel(x, y);
                }
            }
            return colors;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length < width * height)
            {
                throw new ArgumentException("SetPixels: too few colours for the texture");
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    SetPixel(x, y, colors[y * width + x]);
                }
            }
        }

        // Pixels are stored already; there is no graphics card to upload them to.
        public void Apply()
        {
        }

        // Bytes in the texture's format, row by row from the bottom.
        public void LoadRawTextureData(byte[] bytes)
        {
            int size = format == TextureFormat.RGB24 ? 3 : 4;
            if (bytes.Length < width * height * size)
            {
                throw new ArgumentException("LoadRawTextureData: not enough data provided");
            }
            for (int p = 0; p < width * height; p++)
            {
                int s = p * size;
                int d = p * 4;
                if (format == TextureFormat.ARGB32)
                {
                    data[d] = bytes[s + 1];
                    data[d + 1] = bytes[s + 2];
                    data[d + 2] = bytes[s + 3];
                    data[d + 3] = bytes[s];
                }
                else
                {
                    data[d] = bytes[s];
                    data[d + 1] = bytes[s + 1];
                    data[d + 2] = bytes[s + 2];
                    data[d + 3] = size == 4 ? bytes[s + 3] : (byte)255;
                }
            }
        }

        // Copies from the active render target, which is always blank (black): nothing renders.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int dx = destX + x, dy = destY + y;
                    if (dx < width && dy < height)
                    {
                        SetPixel(dx, dy, Color.black);
                    }
                }
            }
        }

        // An 8-bit RGBA PNG of the texture.
        public byte[] EncodeToPNG()
        {
            return Png.Encode(width, height, data);
        }

        // Decodes an 8-bit, non-interlaced grey/RGB/RGBA PNG into the texture, which takes its size.
        // Anything else leaves the texture as it was and gives false.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            bool alpha;
            // Only PNG data is read here, so JPEG bytes give false. Unity's LoadImage also decodes
            // JPEG.
            byte[] pixels = Png.Decode(data, out w, out h, out alpha);
            if (pixels == null)
            {
                return false;
            }
            width = w;
            height = h;
            format = alpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            this.data = pixels;
            return true;
        }
    }

    // Minimal PNG: writes RGBA8; reads 8-bit grey, grey+alpha, RGB and RGBA without interlacing.
    // Pixel arrays are RGBA, row 0 at the bottom (PNG stores the top row first).
    internal static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        internal static byte[] Encode(int width, int height, byte[] rgba)
        {
            byte[] raw = new byte[height * (width * 4 + 1)];
            for (int row = 0; row < height; row++)
            {
                int src = (height - 1 - row) * width * 4;
                int dst = row * (width * 4 + 1);
                raw[dst] = 0;
                Buffer.BlockCopy(rgba, src, raw, dst + 1, width * 4);
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                z.Write(raw, 0, raw.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        internal static byte[] Decode(byte[] file, out int width, out int height, out bool alpha)
        {
            width = height = 0;
            alpha = false;
            if (file == null || file.Length < 8)
            {
                return null;
            }
            for (int i = 0; i < 8; i++)
            {
                if (file[i] != Signature[i])
                {
                    return null;
                }
            }
            int colorType = -1;
            MemoryStream idat = new MemoryStream();
            int pos = 8;
            while (pos + 8 <= file.Length)
            {
                int length = ReadInt(file, pos);
                string type = System.Text.Encoding.ASCII.GetString(file, pos + 4, 4);
                int body = pos + 8;
                if (length < 0 || body + length > file.Length)
                {
                    return null;
                }
                if (type == "IHDR")
                {
                    width = ReadInt(file, body);
                    height = ReadInt(file, body + 4);
                    colorType = file[body + 9];
                    if (file[body + 8] != 8 || file[body + 12] != 0 || (colorType != 0 && colorType != 2 && colorType != 4 && colorType != 6))
                    {
                        return null;
                    }
                }
                else if (type == "IDAT")
                {
                    idat.Write(file, body, length);
                }
                else if (type == "IEND")
                {
                    break;
                }
                pos = body + length + 4;
            }
            if (colorType < 0 || width <= 0 || height <= 0)
            {
                return null;
            }
            int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 4 ? 2 : 4;
            int stride = width * channels;
            byte[] raw = new byte[height * (stride + 1)];
            try
            {
                idat.Position = 0;
                using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
                {
                    int read = 0;
                    while (read < raw.Length)
                    {
                        int n = z.Read(raw, read, raw.Length - read);
                        if (n == 0)
                        {
                            return null;
                        }
                        read += n;
                    }
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
            byte[] prev = new byte[stride];
            byte[] line = new byte[stride];
            byte[] rgba = new byte[width * height * 4];
            for (int row = 0; row < height; row++)
            {
                int start = row * (stride + 1);
                int filter = raw[start];
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? line[i - channels] : 0;
                    int b = prev[i];
                    int c = i >= channels ? prev[i - channels] : 0;
                    int x = raw[start + 1 + i];
                    switch (filter)
                    {
                        case 0: break;
                        case 1: x += a; break;
                        case 2: x += b; break;
                        case 3: x += (a + b) / 2; break;
                        case 4: x += Paeth(a, b, c); break;
                        default: return null;
                    }
                    line[i] = (byte)x;
                }
                int dst = (height - 1 - row) * width * 4;
                for (int px = 0; px < width; px++)
                {
                    int s = px * channels;
                    int d = dst + px * 4;
                    if (channels <= 2)
                    {
                        rgba[d] = rgba[d + 1] = rgba[d + 2] = line[s];
                        rgba[d + 3] = channels == 2 ? line[s + 1] : (byte)255;
                    }
                    else
                    {
                        rgba[d] = line[s];
                        rgba[d + 1] = line[s + 1];
                        rgba[d + 2] = line[s + 2];
                        rgba[d + 3] = channels == 4 ? line[s + 3] : (byte)255;
                    }
                }
                byte[] t = prev;
                prev = line;
                line = t;
            }
            alpha = colorType == 4 || colorType == 6;
            return rgba;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c;
            int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static void WriteChunk(Stream s, string type, byte[] body)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, body.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            byte[] crcInput = new byte[4 + body.Length];
            Buffer.BlockCopy(head, 4, crcInput, 0, 4);
            Buffer.BlockCopy(body, 0, crcInput, 4, body.Length);
            byte[] crc = new byte[4];
            WriteInt(crc, 0, (int)Crc32.Compute(crcInput));
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            s.Write(crc, 0, 4);
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static int ReadInt(byte[] b, int at)
        {
            return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
        }
    }

    internal static class Crc32
    {
        static readonly uint[] table = MakeTable();

        static uint[] MakeTable()
        {
            uint[] t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                t[n] = c;
            }
            return t;
        }

        internal static uint Compute(byte[] bytes)
        {
            uint c = 0xFFFFFFFFu;
            foreach (byte b in bytes)
            {
                c = table[(c ^ b) & 0xFF] ^ (c >> 8);
            }
            return c ^ 0xFFFFFFFFu;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly List<string> names = new List<string>();

        // Any name gives a shader of that name (there are no shader files); the same one each time.
        public static Shader Find(string name)
        {
            Shader shader;
            // An unknown name makes a new shader here. Unity's Shader.Find returns null when no
            // shader has that name.
            if (!byName.TryGetValue(name, out shader))
            {
                shader = new Shader { name = name };
                byName[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = names.Count;
                names.Add(name);
                ids[name] = id;
            }
            return id;
        }

        internal static string PropertyName(int id)
        {
            return id >= 0 && id < names.Count ? names[id] : string.Empty;
        }
    }

    // Properties are stored by name; a material has only the properties set on it.
    public class Material : Object
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        // A blank placeholder material.
        internal Material()
        {
        }

        // The shader matters only to a renderer, and there is none.
        public Material(Shader shader)
        {
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        internal override Object Clone()
        {
            Material copy = (Material)base.Clone();
            copy.properties = new Dictionary<string, object>(properties);
            return copy;
        }

        public bool HasProperty(string name) { return properties.ContainsKey(name); }

        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { object v; return properties.TryGetValue(name, out v) && v is Color ? (Color)v : new Color(0f, 0f, 0f, 0f); }

        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.PropertyName(nameID), value); }
        public float GetFloat(string name) { object v; return properties.TryGetValue(name, out v) && v is float ? (float)v : 0f; }

        public void SetTexture(string name, Texture value) { properties[name] = value; }
    }

    public class Renderer : Component
    {
        Material[] shared;
        bool instanced;

        public bool enabled { get; set; } = true;

        // The first read copies the shared materials, so changes stay on this renderer. A renderer
        // given no material has one blank placeholder.
        public Material[] materials
        {
            get
            {
                if (shared == null)
                {
                    shared = new[] { new Material { name = "Default-Material" } };
                }
                if (!instanced)
                {
                    Material[] copies = new Material[shared.Length];
                    for (int i = 0; i < shared.Length; i++)
                    {
                        if (shared[i] != null)
                        {
                            copies[i] = (Material)shared[i].Clone();
                            copies[i].name = shared[i].name + " (Instance)";
                        }
                    }
                    shared = copies;
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
            set
            {
                shared = value == null ? new Material[0] : (Material[])value.Clone();
                instanced = true;
            }
        }

        public Material material
        {
            get
            {
                Material[] m = materials;
                return m.Length > 0 ? m[0] : null;
            }
            set
            {
                Material[] m = materials;
                if (m.Length == 0)
                {
                    m = new Material[1];
                }
                m[0] = value;
                materials = m;
            }
        }

        internal override Object Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.shared = shared == null ? null : (Material[])shared.Clone();
            // The copy shares the materials until its own first read makes its instances.
            copy.instanced = false;
            return copy;
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] boneList = new Transform[0];
        Dictionary<int, float> blendShapeWeights = new Dictionary<int, float>();

        public Transform[] bones
        {
            get { return (Transform[])boneList.Clone(); }
            set { boneList = value == null ? new Transform[0] : (Transform[])value.Clone(); }
        }

        public float GetBlendShapeWeight(int index)
        {
            float w;
            return blendShapeWeights.TryGetValue(index, out w) ? w : 0f;
        }

        public void SetBlendShapeWeight(int index, float value)
        {
            blendShapeWeights[index] = value;
        }

        internal override Object Clone()
        {
            SkinnedMeshRenderer copy = (SkinnedMeshRenderer)base.Clone();
            copy.blendShapeWeights = new Dictionary<int, float>(blendShapeWeights);
            return copy;
        }
    }

    // No particles are drawn, so starting and stopping changes nothing.
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class Cloth : Component
    {
        public bool enabled { get; set; } = true;
        public CapsuleCollider[] capsuleColliders { get; set; } = new CapsuleCollider[0];
    }

    public class GUIText : Behaviour
    {
        Material mat;

        public Material material
        {
            get { return mat ?? (mat = new Material { name = "Font Material" }); }
            set { mat = value; }
        }
    }

    // Editor scene-view drawing: nothing is shown here.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    // Immediate-mode GUI with no screen: nothing is drawn and no button is ever clicked.
    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// The position passed in comes back unchanged, because nothing scrolls in this stub. Unity
        /// returns the position after the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
    }
}

// Stand-in for the part of SFML.Net's SFML.Graphics that this project calls (SFML.Net is served by
// no registry here). Each call is handed on to CSFML 2.5 (Debian's libcsfml-graphics2.5 and
// libcsfml-window2.5) through P/Invoke; only the members the presets, the renderer and the program
// use are written.
using System;
using System.IO;
using System.Runtime.InteropServices;
using SFML.Window;

namespace SFML.Graphics
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public static readonly Color Black = new Color(0, 0, 0, 255);

        public Color(byte red, byte green, byte blue, byte alpha)
        {
            R = red;
            G = green;
            B = blue;
            A = alpha;
        }
    }

    // Layout of CSFML's sfBlendMode: colour source/destination factor and equation, then alpha's.
    [StructLayout(LayoutKind.Sequential)]
    public struct BlendMode
    {
        private int colorSrcFactor, colorDstFactor, colorEquation, alphaSrcFactor, alphaDstFactor, alphaEquation;

        // Factors: 1 One, 6 SrcAlpha, 7 OneMinusSrcAlpha; equation 0 Add.
        public static readonly BlendMode Alpha = new BlendMode { colorSrcFactor = 6, colorDstFactor = 7, alphaSrcFactor = 1, alphaDstFactor = 7 };
        public static readonly BlendMode Add = new BlendMode { colorSrcFactor = 6, colorDstFactor = 1, alphaSrcFactor = 1, alphaDstFactor = 1 };
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RenderStates
    {
        public BlendMode BlendMode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
        private float[] transform;
        private IntPtr texture;
        private IntPtr shader;

        public RenderStates(BlendMode blendMode)
        {
            BlendMode = blendMode;
            transform = new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
            texture = IntPtr.Zero;
            shader = IntPtr.Zero;
        }
    }

    public class Texture
    {
        internal readonly IntPtr CPointer;

        public Texture(string filename)
        {
            // This stub turns backslashes into forward slashes before loading, which SFML.Net does
            // not do.
            CPointer = Native.sfTexture_createFromFile(filename.Replace('\\', '/'), IntPtr.Zero);
            // On failure this stub throws IOException, unlike SFML.Net, which throws its own
            // LoadingFailedException.
            if (CPointer == IntPtr.Zero)
                throw new IOException("Failed to load texture from file " + filename);
        }

        public Vector2u Size
        {
            get { return Native.sfTexture_getSize(CPointer); }
        }
    }

    public class Sprite
    {
        internal readonly IntPtr CPointer = Native.sfSprite_create();

        public Sprite(Texture texture)
        {
            Native.sfSprite_setTexture(CPointer, texture.CPointer, true);
        }

        /// <summary>
        /// These sprite properties can only be set here, unlike SFML.Net, where each can also be
        /// read.
        /// </summary>
        public Vector2f Origin { set { Native.sfSprite_setOrigin(CPointer, value); } }
        public Vector2f Position { set { Native.sfSprite_setPosition(CPointer, value); } }
        public float Rotation { set { Native.sfSprite_setRotation(CPointer, value); } }
        public Vector2f Scale { set { Native.sfSprite_setScale(CPointer, value); } }
        public Color Color { set { Native.sfSprite_setColor(CPointer, value); } }
    }

    public class RenderWindow
    {
        /// <summary>
        /// Nothing in this stub frees the native window, sprite or texture, unlike SFML.Net, whose
        /// objects free theirs when disposed.
        /// </summary>
        private readonly IntPtr CPointer;
        // sfEvent is a 24-byte union: the type first, then a key code or a mouse x and y.
        private readonly int[] evt = new int[6];

        // Titlebar | Resize | Close, CSFML's sfDefaultStyle.
        public RenderWindow(VideoMode mode, string title)
        {
            CPointer = Native.sfRenderWindow_create(mode, title, 7, IntPtr.Zero);
        }

        public event EventHandler Closed;
        public event EventHandler<KeyEventArgs> KeyPressed;
        public event EventHandler<MouseMoveEventArgs> MouseMoved;

        public bool IsOpen
        {
            get { return Native.sfRenderWindow_isOpen(CPointer); }
        }

        public void DispatchEvents()
        {
            // Only close, key-press and mouse-move events raise anything here. SFML.Net's
            // DispatchEvents also raises its other events, such as Resized and KeyReleased.
            while (Native.sfRenderWindow_pollEvent(CPointer, evt))
            {
                switch (evt[0])
                {
                    case 0:
                        Closed?.Invoke(this, EventArgs.Empty);
                        break;
                    case 5:
                        KeyPressed?.Invoke(this, new KeyEventArgs { Code = (Keyboard.Key)evt[1] });
                        break;
                    case 11:
                        MouseMoved?.Invoke(this, new MouseMoveEventArgs { X = evt[1], Y = evt[2] });
                        break;
                }
            }
        }

        public void SetTitle(string title)
        {
            Native.sfRenderWindow_setTitle(CPointer, title);
        }

        public void Clear(Color color)
        {
            Native.sfRenderWindow_clear(CPointer, color);
        }

        public void Draw(Sprite sprite, RenderStates states)
        {
            Native.sfRenderWindow_drawSprite(CPointer, sprite.CPointer, ref states);
        }

        public void Display()
        {
            Native.sfRenderWindow_display(CPointer);
        }

        public void Close()
        {
            Native.sfRenderWindow_close(CPointer);
        }
    }

    internal static class Native
    {
        private const string Lib = "libcsfml-graphics.so.2.5";

        [DllImport(Lib)] internal static extern IntPtr sfTexture_createFromFile(string filename, IntPtr area);
        [DllImport(Lib)] internal static extern Vector2u sfTexture_getSize(IntPtr texture);
        [DllImport(Lib)] internal static extern IntPtr sfSprite_create();
        [DllImport(Lib)] internal static extern void sfSprite_setTexture(IntPtr sprite, IntPtr texture, bool resetRect);
        [DllImport(Lib)] internal static extern void sfSprite_setOrigin(IntPtr sprite, Vector2f origin);
        [DllImport(Lib)] internal static extern void sfSprite_setPosition(IntPtr sprite, Vector2f position);
        [DllImport(Lib)] internal static extern void sfSprite_setRotation(IntPtr sprite, float angle);
        [DllImport(Lib)] internal static extern void sfSprite_setScale(IntPtr sprite, Vector2f scale);
        [DllImport(Lib)] internal static extern void sfSprite_setColor(IntPtr sprite, Color color);
        [DllImport(Lib)] internal static extern IntPtr sfRenderWindow_create(VideoMode mode, string title, uint style, IntPtr settings);
        [DllImport(Lib)] internal static extern bool sfRenderWindow_isOpen(IntPtr window);
        [DllImport(Lib)] internal static extern bool sfRenderWindow_pollEvent(IntPtr window, [Out] int[] evt);
        [DllImport(Lib)] internal static extern void sfRenderWindow_setTitle(IntPtr window, string title);
        [DllImport(Lib)] internal static extern void sfRenderWindow_clear(IntPtr window, Color color);
        [DllImport(Lib)] internal static extern void sfRenderWindow_drawSprite(IntPtr window, IntPtr sprite, ref RenderStates states);
        [DllImport(Lib)] internal static extern void sfRenderWindow_display(IntPtr window);
        [DllImport(Lib)] internal static extern void sfRenderWindow_close(IntPtr window);
    }
}

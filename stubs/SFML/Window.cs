// Stand-in for the part of SFML.Net's SFML.Window that this project calls (SFML.Net is served by
// no registry here). Only the members the presets, the renderer and the program use are written;
// the window itself is CSFML's, see Graphics.cs.
using System;
using System.Runtime.InteropServices;

namespace SFML.Window
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2f
    {
        public float X;
        public float Y;

        public Vector2f(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2u
    {
        public uint X;
        public uint Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VideoMode
    {
        public uint Width;
        public uint Height;
        public uint BitsPerPixel;

        public VideoMode(uint width, uint height)
        {
            Width = width;
            Height = height;
            BitsPerPixel = 32;
        }
    }

    public static class Keyboard
    {
        // Values are CSFML's sfKeyCode.
        public enum Key
        {
            Escape = 36,
            Left = 71,
            Right = 72
        }
    }

    public class KeyEventArgs : EventArgs
    {
        public Keyboard.Key Code;
    }

    public class MouseMoveEventArgs : EventArgs
    {
        public int X;
        public int Y;
    }
}

/*
 * Declares the Windows CE AlphaBlend entry point in coredll.dll and the byte values that make up
 * its blend-function argument.
 */
using System;
using System.Runtime.InteropServices;

namespace Norterio.Common.Drawing
{
    public class PlatformAPIs
    {
        [DllImport("coredll.dll")]
        public static extern int AlphaBlend(
            IntPtr hdcDest, int xDest, int yDest, int cxDest, int cyDest,
            IntPtr hdcSrc, int xSrc, int ySrc, int cxSrc, int cySrc, BlendFunction blendFunction);
    }

    public enum BlendOperation : byte
    {
        AC_SRC_OVER = 0
    }

    public enum BlendFlags : byte
    {
        Zero = 0
    }

    public enum SourceConstantAlpha : byte
    {
        Transparent = 0,
        Opaque = 255
    }

    public enum AlphaFormat : byte
    {
        AC_SRC_ALPHA = 1
    }

    /// <summary>
    /// Sequential layout keeps these four bytes in this order to match the native BLENDFUNCTION
    /// passed by value; the enums above supply their values, and BlendFlags must be zero.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BlendFunction
    {
        public Byte BlendOp;
        public Byte BlendFlags;
        public Byte SourceConstantAlpha;
        public Byte AlphaFormat;
    }


}

using System.Runtime.InteropServices;

namespace PDF
{
    /// <summary>
    ///  a 24 bit rgb value expressed as a uin32 (big endian e.g. 0x00FF0000 is red )
    /// </summary>
    public struct Rgb
    {
        /// <summary>
        /// Takes the low 24 bits as 0xRRGGBB and ignores the top byte. Example: 0x00FF8000 gives R
        /// 255, G 128, B 0.
        /// </summary>
        public Rgb(uint rgb)
        {
            R = (byte)(rgb >> 16);
            G = (byte)(rgb >> 8);
            B = (byte)rgb;
        }

        public Rgb(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        [return: MarshalAs(UnmanagedType.U4)]
        public static unsafe implicit operator uint(Rgb rgb)
        {
            // Computes (R*256 + G)*256 + B, so the top byte is always 0. Example: R 255, G 128, B
            // 0 gives 0x00FF8000.
            return ((uint)(((rgb.R * (ushort)256)) + rgb.G) * (ushort)256) + rgb.B;
        }

        public byte R, G, B;
    }
}

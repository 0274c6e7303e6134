/*
 * Win32 window message identifiers kept as int constants for comparison against a message id. They
 * cover left, middle and right mouse button down and up, both inside a window and on its frame,
 * plus ordinary and system key presses.
 */
namespace LanbeRix
{
    public static class NativeMethods
    {
        /// <summary>
        /// The NC names are the non-client variants, sent for clicks on a window's title bar and
        /// border rather than its client area.
        /// </summary>
        public const int WM_NCLBUTTONUP = 0x00A2;
        public const int WM_NCMBUTTONUP = 0x00A8;
        public const int WM_NCRBUTTONUP = 0x00A5;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_MBUTTONUP = 0x0208;
        public const int WM_RBUTTONUP = 0x0205;
        public const int WM_NCLBUTTONDOWN = 0x00A1;
        public const int WM_NCMBUTTONDOWN = 0x00A7;
        public const int WM_NCRBUTTONDOWN = 0x00A4;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_MBUTTONDOWN = 0x0207;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_KEYDOWN = 0x100;
        public const int WM_SYSKEYDOWN = 0x104;
    }
}

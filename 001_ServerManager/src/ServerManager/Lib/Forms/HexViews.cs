/*
 * Display modes for a hex view; Hexidecimal is 0, the default value.
 */
namespace ServerManager.Lib.Forms
{
    public enum HexViews { Hexidecimal, ASCII, Unicode }
}

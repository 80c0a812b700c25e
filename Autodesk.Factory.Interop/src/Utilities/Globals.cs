namespace Autodesk.Factory.Interop.Utilities
{
    public static class Globals
    {
        /// <summary>
        /// Milliseconds a started host program is given to become idle for input.
        /// </summary>
        public const int WaitForInputIdleTime = 60000;
    }
}

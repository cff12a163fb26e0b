using System;

namespace Centra
{
    /// <summary>
    /// A window that was auto-centered, as listed under recent windows.
    /// </summary>
    public sealed class CenteredWindowInfo
    {
        public DateTime When { get; set; }
        public string Process { get; set; }
        /// <summary>
        /// May be whitespace only; adding recent classes as exclusions skips those.
        /// </summary>
        public string Class { get; set; }
        public string Title { get; set; }
    }
}

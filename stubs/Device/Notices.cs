// Stands in for what Android shows outside the app's pages: toasts, and the system opening another app (browser,
// dialer, maps, share sheet, app settings). The screen prints them once, after the page.
using System.Collections.Generic;
using System.Linq;

namespace LorbeTra.Device
{
    public sealed class Notices
    {
        readonly List<string> pending = new List<string>();
        readonly List<string> all = new List<string>();

        /// <summary>Every notice since the device started, oldest first.</summary>
        public IReadOnlyList<string> All
        {
            get { lock (pending) { return all.ToList(); } }
        }

        public void Add(string notice)
        {
            lock (pending)
            {
                pending.Add(notice);
                all.Add(notice);
            }
        }

        /// <summary>The notices not shown yet; they are shown once.</summary>
        public List<string> Take()
        {
            lock (pending)
            {
                var taken = pending.ToList();
                pending.Clear();
                return taken;
            }
        }
    }
}

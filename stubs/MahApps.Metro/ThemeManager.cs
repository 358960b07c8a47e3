// Stand-in for the MahApps.Metro library, which no registry here serves: only the members this suite
// calls. ThemeManager keeps the accents added by name, each with the resource dictionary its URI names.
using System;
using System.Collections.Generic;
using System.Windows;

namespace MahApps.Metro
{
    public static class ThemeManager
    {
        private static readonly Dictionary<string, Uri> accents = new Dictionary<string, Uri>();

        /// <summary>Registers (or replaces) the accent <paramref name="name"/> found at <paramref name="resourceAddress"/>.</summary>
        public static bool AddAccent(string name, Uri resourceAddress)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (resourceAddress == null)
            {
                throw new ArgumentNullException("resourceAddress");
            }
            lock (accents)
            {
                bool added = !accents.ContainsKey(name);
                accents[name] = resourceAddress;
                return added;
            }
        }
    }
}

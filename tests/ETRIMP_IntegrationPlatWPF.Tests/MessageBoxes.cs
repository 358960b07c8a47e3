using System;
using System.Collections.Generic;
using System.Reflection;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The texts of ElraDor's message boxes (ETRIMP_MessageBoxWPF) shown on the test's thread while an action runs: the
    /// test-run PresentationFramework's Window.ShowDialog hands each shown window to its Showing listeners, and each box is
    /// left unanswered, as a user closing it.
    /// </summary>
    internal static class MessageBoxes
    {
        public static List<string> ShownDuring(Action action)
        {
            List<string> texts = new List<string>();
            EventInfo showing = Type.GetType("System.Windows.Window, PresentationFramework").GetEvent("Showing");
            EventHandler read = (window, e) =>
            {
                object content = window.GetType().GetField("LbContent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
                texts.Add((string)content.GetType().GetProperty("Text").GetValue(content, null));
            };
            showing.AddEventHandler(null, read);
            try
            {
                action();
            }
            finally
            {
                showing.RemoveEventHandler(null, read);
            }
            return texts;
        }
    }
}

/*
 * Extension methods on a CefSharp frame that bind or unbind a jQuery event on an element. Each
 * fills a script template with id for $tag and eventName for $event, then runs it in the frame
 * without waiting for a result. A null frame does nothing.
 */
using System;
using System.Text.RegularExpressions;
using CefSharp;

namespace ElraDor.CEF
{
    public static class ScriptedMethods
    {
        public static void ListenForEvent(this IFrame frame, string id, string eventName)
        {
            var javaScript = "if (typeof($tag) != 'undefined') $('$tag').bind('$event');";
            if (frame != null)
            {
                var tag = id;
                // The pattern escapes $ because a bare $ is an end anchor in a regex. Any $
                // sequences inside id or eventName are read by Regex.Replace as substitution
                // tokens.
                javaScript = Regex.Replace(javaScript, "\\$tag", tag);
                javaScript = Regex.Replace(javaScript, "\\$event", eventName);
                frame.ExecuteJavaScriptAsync(javaScript, "about:blank", 0);
            }
        }
        public static void RemoveEvent(this IFrame frame, string id, string eventName)
        {
            var javaScript = "if (typeof($tag) != 'undefined') $('$tag').unbind('$event');";
            if (frame != null)
            {
                var tag = id;
                javaScript = Regex.Replace(javaScript, "\\$tag", tag);
                javaScript = Regex.Replace(javaScript, "\\$event", eventName);
                frame.ExecuteJavaScriptAsync(javaScript, "about:blank", 0);
            }
        }
    }
}

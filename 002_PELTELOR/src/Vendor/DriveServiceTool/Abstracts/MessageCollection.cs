using System;
using System.Collections.Generic;

namespace Vendor.DriveServiceTool.Abstracts
{
    /// <summary> The tool's log of warnings and errors. </summary>
    public class MessageCollection
    {
        public enum Kind { Warning, Error }

        public class Message
        {
            public Kind Kind;
            public DateTime Time;
            public string Text;
            public string Source;
            public object Context;

            public override string ToString()
            {
                return Time.ToString("HH:mm:ss") + " " + Kind + ": " + Text + " (" + Source + ")";
            }
        }

        private readonly List<Message> messages = new List<Message>();

        public int Count
        {
            get { lock (messages) return messages.Count; }
        }

        public Message this[int index]
        {
            get { lock (messages) return messages[index]; }
        }

        public void AddWarning(string text, string source, object context)
        {
            Add(Kind.Warning, text, source, context);
        }

        public void AddWarning(Exception e)
        {
            Add(Kind.Warning, e.Message, e.Source, e);
        }

        public void AddError(Exception e, object source)
        {
            Add(Kind.Error, e.Message, source == null ? e.Source : source.ToString(), e);
        }

        private void Add(Kind kind, string text, string source, object context)
        {
            Message m = new Message { Kind = kind, Time = DateTime.Now, Text = text, Source = source, Context = context };
            lock (messages)
                messages.Add(m);
        }
    }
}

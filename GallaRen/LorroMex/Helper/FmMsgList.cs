/*
 * Collects formatted messages and joins them, either in insertion order or in reverse, with a
 * blank line between them for display or for logging through FmLogging.
 */
using System.Collections.Generic;

namespace LorroMex.Helper
{
    public class FmMsgList
    {
        private List<string> msgList = new List<string>();
        
        public bool IsEmpty{get { return msgList.Count == 0; }}

        public void Reset()
        {
            msgList.Clear();
        }

        public void Add(string format, params object[] parameter)
        {
            try
            {
                // If the format string does not fit its arguments, string.Format throws, and the
                // unformatted format string is stored instead, so the message is still recorded.
                msgList.Add(string.Format(format, parameter));
            }
            catch
            {
                msgList.Add(format);
            }
        }

        public override string ToString()
        {
            // This resolves to the separator-taking ToString extension in the List helper, because
            // List<T> has no instance ToString with a parameter.
            return msgList.ToString("\n\n");
        }

        public string ToReverseString()
        {
            return msgList.ToReverseString("\n\n");
        }

        public void LogMessages(string title)
        {
            FmLogging.WriteLine("{0}\n\n{1}", 
                                  title,
                                  this.ToString());
        }

        public void LogMessagesReverse(string title)
        {
            FmLogging.WriteLine("{0}\n\n{1}",
                          title,
                          this.ToReverseString());
        }
    }
}

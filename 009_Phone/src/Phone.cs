/*
 * Describes a phone with events for incoming calls and for the start and end of talking, string
 * fields for call numbers, and a fixed version number.
 */
using System;
using System.Windows.Forms;

namespace Phone
{
    public class Phone
    {
        public event EventHandler IncomingCall;

        public event EventHandler TalkingStart;

        public event EventHandler TalkingEnd;

        /// <summary>
        /// Starts as an empty string, not null, so it can be read before any number is assigned.
        /// </summary>
        public string IncomingNumber = "";
        public string CurrentCallNumber = "";

        public Phone(Form Form)
        {
        }

        public Phone()
        {
        }

        public double DLLVersion
        {
            get { return 1.1; }
        }

        public void Call(string Number)
        {
        }

        public void SendDTMF(string DTMF)
        {
        }
    }
}

using System;
using System.Collections.Generic;
using Microsoft.WindowsMobile.PocketOutlook;
using System.Windows.Forms;

namespace Email
{
    public class EmailSender : IDisposable
    {
        /// <summary>
        /// One session is opened per sender and held until Dispose, so every call goes through it.
        /// </summary>
        private OutlookSession session;

        // this property returns the version number of this library
        public double DLLVersion
        {
            get { return 1.0; }
        }

        // constructor loads the outlook libraries so that this code can use them
        public EmailSender()
        {
            session = new OutlookSession();
        }

        // gets a list of all the account names on this device
        public string[] GetAccounts()
        {
            List<string> accounts = new List<string>();

            // Account names come straight from the open session, in the order it lists them.
            foreach (EmailAccount account in session.EmailAccounts)
            {
                accounts.Add(account.Name);
            }

            // With no accounts configured, this returns an empty array rather than null.
            return accounts.ToArray();
        }

        // actually sends the email message
        // you need to pass in a pointer to the calling form too
        // this allows for the form to be brought to the front
        public void Send(Control Form, string Account, EmailMessage Message)
        {
            // send the message then force the device to
            // sync it that way
            session.EmailAccounts[Account].Send(Message);
            // Syncing right after Send pushes the queued message out now, using the same account
            // name, so the name must match an entry from GetAccounts.
            MessagingApplication.Synchronize(Account);
            ((System.Windows.Forms.Form)Form).Activate();
        }

        public void Dispose()
        {
            // The check keeps Dispose from failing if the session was never set.
            if (session != null)
            {
                session.Dispose();
            }
        }
    }
}

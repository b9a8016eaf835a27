// Stands in for the Windows Mobile messaging API: the accounts are the sender addresses listed, separated by ";", in the environment variable POCKETOUTLOOK_ACCOUNTS.
using System;
using System.Collections;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class OutlookSession : IDisposable
    {
        private EmailAccountCollection accounts = new EmailAccountCollection();

        public OutlookSession()
        {
            string list = Environment.GetEnvironmentVariable("POCKETOUTLOOK_ACCOUNTS");
            if (list == null)
                return;
            foreach (string name in list.Split(';'))
            {
                if (name.Trim() != "")
                    accounts.Add(new EmailAccount(name.Trim()));
            }
        }

        public EmailAccountCollection EmailAccounts
        {
            get { return accounts; }
        }

        public void Dispose()
        {
        }
    }

    public class EmailAccountCollection : ArrayList
    {
        // null when no account has that name
        public EmailAccount this[string name]
        {
            get
            {
                foreach (EmailAccount account in this)
                {
                    if (account.Name == name)
                        return account;
                }
                return null;
            }
        }
    }
}

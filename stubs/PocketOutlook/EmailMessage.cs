// Stands in for the Windows Mobile messaging API: a message as EmailAccount.Send reads it.
using System.Collections;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class EmailMessage
    {
        public ArrayList To = new ArrayList();
        public ArrayList CC = new ArrayList();
        public ArrayList Attachments = new ArrayList();
        public string BodyText;
        public string Subject;
    }

    public class Recipient
    {
        internal string address;

        public Recipient(string address)
        {
            this.address = address;
        }
    }

    public class Attachment
    {
        internal string file;

        public Attachment(string file)
        {
            this.file = file;
        }
    }
}

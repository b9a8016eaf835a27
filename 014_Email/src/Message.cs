using Microsoft.WindowsMobile.PocketOutlook;

namespace Email
{
    // this is a wrapper class for the email message
    // that allows it to be accessed without having
    // to use the PocketOutlook namespace all over the
    // place
    public class Message
    {
        /// <summary>
        /// Every member forwards to this one object, so wrapper and Value always show the same
        /// message.
        /// </summary>
        private EmailMessage em;

        public Message()
        {
            em = new EmailMessage();
        }

        // add an email addresss to the To field
        public void AddTo(string Address)
        {
            // Each call appends another recipient, and a repeated address is not filtered here.
            em.To.Add(new Recipient(Address));
        }

        // add an email address to the CC field
        public void AddCC(string Address)
        {
            em.CC.Add(new Recipient(Address));
        }

        // the body of the message is just text so there
        // is only need of a get and set property
        public string BodyText
        {
            get { return em.BodyText; }
            set { em.BodyText = value; }
        }

        // all emails need a subject...
        public string Subject
        {
            get { return em.Subject; }
            set { em.Subject = value; }
        }

        // add a full filename for the file to attach
        public void AddAttachment(string File)
        {
            // The path is passed on as given, so it must be the full name of the file.
            em.Attachments.Add(new Attachment(File));
        }

        // this propert allows you to access the EmailMessage
        // object of the message (this allows unwrapped access
        // to all the methods and types of a EmailMessage
        public EmailMessage Value
        {
            get { return em; }
            // Assigning replaces the whole message, and recipients, subject, body or attachments
            // added before are dropped.
            set { em = value; }
        }
    }
}

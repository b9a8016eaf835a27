// Stands in for the Windows Mobile messaging API: Send hands the message to System.Net.Mail, delivering to the folder or SMTP host[:port] named in the environment variable POCKETOUTLOOK_SMTP.
using System;
using System.IO;
using System.Net.Mail;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class EmailAccount
    {
        private string name;

        internal EmailAccount(string name)
        {
            this.name = name;
        }

        // the account name is also the sender's address
        public string Name
        {
            get { return name; }
        }

        public void Send(EmailMessage message)
        {
            MailMessage mail = new MailMessage();
            mail.From = new MailAddress(name);
            foreach (Recipient r in message.To)
                mail.To.Add(r.address);
            foreach (Recipient r in message.CC)
                mail.CC.Add(r.address);
            mail.Subject = message.Subject;
            mail.Body = message.BodyText;
            foreach (Attachment a in message.Attachments)
                mail.Attachments.Add(new System.Net.Mail.Attachment(a.file));

            SmtpClient client = new SmtpClient();
            string target = Environment.GetEnvironmentVariable("POCKETOUTLOOK_SMTP");
            if (Directory.Exists(target))
            {
                client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                client.PickupDirectoryLocation = target;
            }
            else
            {
                string[] hostPort = target.Split(':');
                client.Host = hostPort[0];
                if (hostPort.Length > 1)
                    client.Port = int.Parse(hostPort[1]);
            }
            client.Send(mail);
            // closes the attached files
            mail.Dispose();
        }
    }
}

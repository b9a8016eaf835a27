// Stands in for the Windows Mobile messaging API: EmailAccount.Send delivers at once, so there is no outbox to synchronize.
namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class MessagingApplication
    {
        public static void Synchronize(string account)
        {
        }
    }
}

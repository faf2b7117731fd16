// Stands in for XLabs.Platform's Android device (AndroidDevice.CurrentDevice: display and phone
// service) and e-mail service. The phone's dialler and mail app are the host's: a dialled number
// and an e-mail draft are recorded (Dialled, Drafts) and printed.
namespace XLabs.Platform.Device
{
    using System.Collections.Generic;

    public class AndroidDevice : IDevice
    {
        public static AndroidDevice CurrentDevice { get; } = new AndroidDevice();

        public IPhoneService PhoneService { get; } = new AndroidPhoneService();

        public IDisplay Display { get; } = new AndroidDisplay();
    }

    /// <summary>The host's 1080 x 1920 pixel screen.</summary>
    public class AndroidDisplay : IDisplay
    {
        public int Height
        {
            get { return 1920; }
        }
    }

    public class AndroidPhoneService : IPhoneService
    {
        public static List<string> Dialled { get; } = new List<string>();

        public void DialNumber(string number)
        {
            Dialled.Add(number);
            Stubs.Host.Print("(dialling " + number + ")");
        }
    }
}

namespace XLabs.Platform.Services.Email
{
    using System.Collections.Generic;
    using System.Linq;

    public class EmailService : IEmailService
    {
        public static EmailService Instance { get; } = new EmailService();

        /// <summary>Each draft as subject, body, html, to and attachments.</summary>
        public static List<(string Subject, string Body, bool Html, string To, List<string> Attachments)> Drafts { get; } = new List<(string, string, bool, string, List<string>)>();

        public bool CanSend
        {
            get { return true; }
        }

        public void ShowDraft(string subject, string body, bool html, string to, IEnumerable<string> attachments = null)
        {
            Drafts.Add((subject, body, html, to, attachments?.ToList() ?? new List<string>()));
            Stubs.Host.Print("(e-mail draft to " + to + ": " + subject + ")");
        }
    }
}

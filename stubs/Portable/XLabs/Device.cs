// Stands in for XLabs.Platform.Device (IDevice with its display and phone service) and
// XLabs.Platform.Services.Email (IEmailService). The platform (the Android host) implements them.
using System.Collections.Generic;

namespace XLabs.Platform.Device
{
    public interface IDevice
    {
        IPhoneService PhoneService { get; }

        IDisplay Display { get; }
    }

    public interface IDisplay
    {
        int Height { get; }
    }

    public interface IPhoneService
    {
        void DialNumber(string number);
    }
}

namespace XLabs.Platform.Services.Email
{
    public interface IEmailService
    {
        bool CanSend { get; }

        void ShowDraft(string subject, string body, bool html, string to, IEnumerable<string> attachments = null);
    }
}

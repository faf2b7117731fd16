// Stands in for AuditApp.Android's AndroidInterceptAudit: the rating prompt's thresholds, which
// MainActivity sets from configuration; the prompt itself never shows here.
namespace AuditApp.Android
{
    using System;

    public class AndroidInterceptAudit
    {
        public static AndroidInterceptAudit Instance { get; } = new AndroidInterceptAudit();

        public TimeSpan TimeUntilPrompt { get; set; }

        public int UsesUntilPrompt { get; set; }
    }
}

/*
 * Contract exposing an SmtpSettings value through a get-only property.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces
{
    public interface ISmtpSettingsAccessor
    {
        SmtpSettings Settings { get; }
    }
}

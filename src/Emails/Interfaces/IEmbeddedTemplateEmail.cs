/*
 * Contract for sending email from an embedded template, with an optional model and a nullable Guid
 * key.
 */
using System;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces
{
    public interface IEmbeddedTemplateEmail
    {
        void SendTemplateEmail(EmbeddedTemplateEmailArgs args, object model = null, Guid? key = null);
    }
}

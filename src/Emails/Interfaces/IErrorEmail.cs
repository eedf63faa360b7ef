/*
 * Contract for an email built from a subject, a recipient list and an Exception.
 */
using System;
using System.Collections.Generic;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces
{
    public interface IErrorEmail
    {
        void SendErrorEmail(string subject, IList<string> emailTo, Exception ex);
    }
}

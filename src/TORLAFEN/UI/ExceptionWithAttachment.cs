using System;

namespace TORLAFEN.UI
{
    /// <summary>
    /// An exception that names a file to send along when the error is reported.
    /// </summary>
    public class ExceptionWithAttachment : Exception
    {
        public readonly string Attachment;

        public ExceptionWithAttachment(string Message, string Attachment, Exception InnerException)
            : base(Message, InnerException)
        {
            this.Attachment = Attachment;
        }
    }
}

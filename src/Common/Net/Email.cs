/*
 * Builds a plain-text error report from an exception and emails it to a fixed recipient over SMTP
 * with stored credentials. SendExceptionMail puts together the report text (OS version, the
 * exception's text, its message, stack trace and local time) and hands it to SendMail. SendMail
 * builds the message, can attach a file, and sends it synchronously. Any exception raised along
 * the way is caught in SendExceptionMail and discarded, so the caller gets no sign of failure.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;

namespace Common.Net
{
    public class Email
    {
        private static readonly string SmtpAddress = "smtp.gmail.com";
        private static readonly string EmailToSendExceptionTo = "reports@mailer.example";
        private static readonly string MailAddress = "reports@mailer.example";
        private static readonly string MailAddressPassword = "<SMTP_PASSWORD>";
        /// <summary>
        /// The user's email goes only into the subject line, after a fixed prefix; it is never a
        /// recipient.
        /// </summary>
        public static void SendExceptionMail(string userEmail, Exception ex)
        {
            try
            {
                StringBuilder myString = new StringBuilder();
                myString.Append("Отчёт об ошибке\n");
                myString.Append("ОС ");
                myString.Append(Consts.GetOSVersion() + "\n");
                myString.Append("Исключение  ");
                myString.Append(ex.ToString() + "\n");
                myString.Append("Сообщение  ");
                myString.Append(ex.Message);
                myString.Append("\nСтек  ");
                myString.Append(ex.StackTrace);
                myString.Append("\nDate ");
                // DateTime.Now is added as local time in the current culture's default format.
                myString.Append(DateTime.Now);
                SendMail(EmailToSendExceptionTo, "Фотогалерея " + userEmail, myString.ToString(), null);
            }
            catch(Exception es)
            {

            }
        }
        /// <summary>
        /// The attachment path is optional; its only caller here passes null, so no file is
        /// attached.
        /// </summary>
        private static void SendMail(string to, string subject, string body, string attachmentFilename)
        {
            MailMessage emailMessege = new MailMessage();
            // Trim strips whitespace around the sender and recipient addresses before MailAddress
            // parses them.
            emailMessege.From = new MailAddress(MailAddress.Trim());
            emailMessege.To.Add(to.Trim());
            emailMessege.Subject = subject;
            emailMessege.BodyEncoding = Encoding.UTF8;
            emailMessege.SubjectEncoding = Encoding.UTF8;
            emailMessege.Body = body;
            emailMessege.IsBodyHtml = false;
            // A null path skips the attachment. A non-null path is opened by Attachment, and only
            // its file name, without directories, is shown to the recipient, marked inline.
            if (attachmentFilename != null)
            {
                Attachment data = new Attachment(attachmentFilename);
                data.NameEncoding = Encoding.UTF8;
                data.Name = System.IO.Path.GetFileName(attachmentFilename);
                data.TransferEncoding = TransferEncoding.Base64;
                ContentDisposition disposition = data.ContentDisposition;
                disposition.Inline = true;
                disposition.DispositionType = "inline";
                emailMessege.Attachments.Add(data);
            }


            // Send is synchronous and blocks until the SMTP server accepts or rejects the message.
            // A host set in the calling program's system.net/mailSettings/smtp config stands.
            SmtpClient smtpClient = new SmtpClient();
            if (string.IsNullOrEmpty(smtpClient.Host))
                smtpClient.Host = SmtpAddress;
            // The sender address also serves as the SMTP login name.
            smtpClient.Credentials = new NetworkCredential(MailAddress, MailAddressPassword);
            // The client and the message, with any attachment stream, are released after the send.
            using (smtpClient)
            using (emailMessege)
            {
                smtpClient.Send(emailMessege);
            }
        }
    }
}

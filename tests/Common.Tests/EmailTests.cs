/*
 * Checks that Email.SendExceptionMail delivers one message to the SMTP server that App.config
 * names, with the recipient address in the subject and the exception message in the body.
 */
using System;
using Common.Net;
using netDumbster.smtp;
using Xunit;

namespace Common.Tests
{
    public class EmailTests
    {
        [Fact]
        public void SendsExceptionReportToConfiguredServer()
        {
            // App.config points system.net/mailSettings/smtp/network at this port.
            using (SimpleSmtpServer server = SimpleSmtpServer.Start(25425))
            {
                try
                {
                    // Throwing rather than just constructing the exception gives it a stack trace,
                    // as a real report would have.
                    throw new InvalidOperationException("Gallery file is broken");
                }
                catch (Exception ex)
                {
                    Email.SendExceptionMail("user@example.org", ex);
                }

                Assert.Equal(1, server.ReceivedEmailCount);
                SmtpMessage message = server.ReceivedEmail[0];
                Assert.Contains("user@example.org", message.Subject);
                Assert.Contains("Gallery file is broken", message.MessageParts[0].BodyData);
            }
        }
    }
}

/*
 * Sends email through MailKit using SMTP settings from the application configuration. SendEmail
 * checks server, sender and port in that order and returns the first failing check as an
 * EmailResult. It then builds a MailMessage, optionally rewrites an HTML body, attaches files,
 * converts the message to MimeKit and sends it; any exception is logged and reported as SmtpError.
 * SendEmailAsync wraps this in a delegate passed to FireAndForget, validates recipients first, and
 * raises a translated error through OnPriceRuleMessage for each failure result.
 */
using System;
using System.Net.Security;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Warehouse.Business
{
    public static class EmailServer
    {
        public static void SendEmailAsync(string recipients, string subject, string body, bool isBodyHtml)
        {
            // Nothing is returned to the caller and success produces no message. Invalid
            // recipients end the delegate silently, before any SMTP setting is checked.
            Data.DataHelper.FireAndForget(delegate ()
                {
                    if (!Data.DataHelper.IsValidEmail(recipients, true))
                    {
                        return;
                    }
                    switch (SendEmail(recipients, subject, body, isBodyHtml))
                    {
                        case EmailResult.NoSmtpServer:
                            BusinessDomain.OnPriceRuleMessage(new Entities.MessageEventArgs(Translator.GetString("SMTP server not configured. Enter the address of the SMTP server in System > General Parameters > SMTP server"), ErrorSeverity.Error));
                            break;
                        case EmailResult.NoSender:
                            BusinessDomain.OnPriceRuleMessage(new Entities.MessageEventArgs(Translator.GetString("No email configured for sending. Enter the sender email in System > General Parameters > Email for sending"), ErrorSeverity.Error));
                            break;
                        case EmailResult.InvalidPort:
                            BusinessDomain.OnPriceRuleMessage(new Entities.MessageEventArgs(Translator.GetString("The default SMTP port is 25. Enter the SMTP port in System > General Parameters > Port to connect to the SMTP server"), ErrorSeverity.Error));
                            break;
                        case EmailResult.SmtpError:
                            BusinessDomain.OnPriceRuleMessage(new Entities.MessageEventArgs(Translator.GetString("Error sending email, maybe wrong SMTP account data or table configuration in System > General parameters. Check system log"), ErrorSeverity.Error));
                            break;
                    }
                }
            );
        }

        /// <summary>
        /// Failures are returned as results rather than thrown. Configuration gaps are caught
        /// before any connection, and every later failure, including a missing attachment file,
        /// becomes SmtpError after logging.
        /// </summary>
        public static EmailResult SendEmail(string recipients, string subject, string body, bool isBodyHtml, params string[] attachments)
        {
            var host = BusinessDomain.AppConfiguration.SmtpServer;
            if (string.IsNullOrEmpty(host))
            {
                return EmailResult.NoSmtpServer;
            }
            if (string.IsNullOrEmpty(BusinessDomain.AppConfiguration.EmailSender))
            {
                return EmailResult.NoSender;
            }
            var port = BusinessDomain.AppConfiguration.SmtpPort;
            // Zero or negative ports are rejected; any positive value is used as configured.
            if (port <= 0)
            {
                return EmailResult.InvalidPort;
            }
            MailMessage mailMsg = null;
            try
            {
                // A blank or whitespace-only subject falls back to the configured default subject.
                if (string.IsNullOrWhiteSpace(subject))
                {
                    subject = BusinessDomain.AppConfiguration.EmailSubject;
                }
                // Line breaks become <br/> and leading spaces become " &nbsp;" pairs so that
                // indentation survives HTML whitespace collapsing. Example: "  a" becomes " &nbsp;
                // &nbsp;a". Existing &nbsp; entities are first turned into spaces so they are
                // encoded the same way.
                if (isBodyHtml)
                {
                    body = body.Replace("&nbsp;", " ");
                    body = body.Replace("\r\n", "\n");
                    body = body.Replace('\r', '\n');
                    // After normalising, every line break is a single '\n', so splitting yields
                    // one entry per line, including empty lines.
                    var lines = body.Split('\n');
                    for (var i = 0; i < lines.Length; i++)
                    {
                        var line = lines[i];
                        var prefixedSpaces = 0;
                        var space = new StringBuilder();
                        foreach (var c in line)
                        {
                            if (c != ' ')
                            {
                                break;
                            }
                            prefixedSpaces++;
                            space.Append(" &nbsp;");
                        }
                        if (prefixedSpaces > 0)
                        {
                            lines[i] = space + line.Substring(prefixedSpaces);
                        }
                    }
                    // Lines are rejoined with a <br/> tag followed by CRLF, so lines "a" and "b"
                    // become "a<br/>\r\nb".
                    body = String.Join("<br/>\r\n", lines);
                }

                mailMsg = new MailMessage(BusinessDomain.AppConfiguration.EmailSender ?? string.Empty, recipients, subject, body)
                {
                    BodyEncoding = Encoding.UTF8,
                    IsBodyHtml = isBodyHtml
                };            

                // Each entry is passed to Attachment as a file name; an unreadable path throws and
                // ends in SmtpError.
                foreach (string attachment in attachments)
                {
                    mailMsg.Attachments.Add(new Attachment(attachment));
                }
                
                // Timeout is in milliseconds, so each blocking SMTP operation waits up to 30
                // seconds.
                using (var smtpClient = new MailKit.Net.Smtp.SmtpClient { Timeout = 30000 })
                {
                    // The server certificate is accepted only when .NET reports no SSL policy
                    // errors.
                    smtpClient.ServerCertificateValidationCallback = (s, c, h, e) => e == SslPolicyErrors.None;
                    // SecureSocketOptions.Auto lets MailKit choose SSL or STARTTLS based on the
                    // port and the server's capabilities.
                    smtpClient.Connect(host, port, MailKit.Security.SecureSocketOptions.Auto);
                    // Removing XOAUTH2 keeps MailKit from picking OAuth2 when only a user name and
                    // password are supplied.
                    smtpClient.AuthenticationMechanisms.Remove("XOAUTH2");
                    var user = BusinessDomain.AppConfiguration.SmtpUserName;
                    // Authentication is skipped for a blank user name, so a server that accepts
                    // unauthenticated sending is used without login.
                    if (!string.IsNullOrWhiteSpace(user))
                    {
                        smtpClient.Authenticate(user, BusinessDomain.AppConfiguration.SmtpPassword);
                    }
                    // MimeKit provides an explicit conversion from System.Net.Mail.MailMessage,
                    // which carries over body, encoding and attachments.
                    smtpClient.Send((MimeKit.MimeMessage)mailMsg);
                    smtpClient.Disconnect(true);
                }
                return EmailResult.Success;
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
                return EmailResult.SmtpError;
            }
            finally
            {
                // Disposing the message also releases the attachment file streams, on both success
                // and failure.
                if (mailMsg != null)
                {
                    mailMsg.Dispose();
                }
            }
        }
    }
}

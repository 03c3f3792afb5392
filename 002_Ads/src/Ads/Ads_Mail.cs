/*
 * Sends HTML mail through an SMTP server by trying each sender account from
 * EmailExtension.GetAllEmailVerify in order until one send succeeds, optionally with CC
 * recipients. The body comes from GetEmbeddedAltViewFromHtml, which wraps the caller's HTML with a
 * fixed signature and an inline logo image. Helpers validate addresses, append a default domain to
 * bare user names and turn a comma-separated string into a deduplicated list of valid addresses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;

namespace Ads
{
    internal static class MailUtils
    {
        internal static bool IsValidEmail(string emailToCheck)
        {
            try
            {
                // Setting the security protocol changes it for the whole process as a side effect;
                // the check itself is whether MailAddress can parse the string, and any exception,
                // including for null or empty input, yields false.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                MailAddress address = new MailAddress(emailToCheck);
                return true;
            }
            catch
            {
                return false;
            }
        }

        internal static string GmailString(this string email)
        {
            return !email.Contains("@") ? email + "@gmail.com" : email;
        }

        internal static void SendMail(string email, string title, string content)
        {
            try
            {
                var emails = EmailExtension.GetAllEmailVerify();
                foreach (var emailDefault in emails)
                {
                    // Each sender gets its own client and message; any failure is swallowed and
                    // the next account is tried, and the first successful send returns at once. If
                    // every account fails, the method ends without reporting anything.
                    try
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        SmtpClient smtp = new SmtpClient("smtp.gmail.com", 587)
                        {
                            EnableSsl = true,
                            Credentials = new NetworkCredential(emailDefault.Email, emailDefault.Pass)
                        };

                        MailMessage mail = new MailMessage("Tool Support <" + emailDefault.Email + ">", email)
                        {
                            Subject = title,
                            IsBodyHtml = true,
                            AlternateViews = { GetEmbeddedAltViewFromHtml(content) }
                        };

                        // Send mail
                        smtp.Send(mail);
                        return;
                    }
                    catch
                    {
                    }
                }
            }
            catch (System.Exception e)
            {
                // Only exceptions outside the per-account try, such as from building the account
                // list, reach this message box.
                System.Windows.MessageBox.Show(e.Message, SolvoRoLanguage.GetString("Error"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        internal static void SendMailWithCC(string primaryEmail, List<string> ccEmails, string title, string content)
        {
            try
            {
                var emails = EmailExtension.GetAllEmailVerify();
                foreach (var emailDefault in emails)
                {
                    try
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        SmtpClient smtp = new SmtpClient("smtp.gmail.com", 587)
                        {
                            EnableSsl = true,
                            Credentials = new NetworkCredential(emailDefault.Email, emailDefault.Pass)
                        };

                        MailMessage mail = new MailMessage
                        {
                            From = new MailAddress("Tool Support <" + emailDefault.Email + ">"),
                            Subject = title,
                            IsBodyHtml = true
                        };

                        // Add primary recipient
                        mail.To.Add(primaryEmail);
                        
                        // Add CC recipients
                        if (ccEmails != null && ccEmails.Count > 0)
                        {
                            // Reached only when the CC list is non-null and non-empty; otherwise
                            // the mail goes to the primary recipient alone.
                            foreach (string ccEmail in ccEmails)
                            {
                                mail.CC.Add(ccEmail);
                            }
                        }

                        mail.AlternateViews.Add(GetEmbeddedAltViewFromHtml(content));

                        // Send mail
                        smtp.Send(mail);
                        return;
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message, SolvoRoLanguage.GetString("Error"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        internal static AlternateView GetEmbeddedAltViewFromHtml(string mess)
        {
            string sign = "Join my <a href=\"https://chat.example/g/support\">Zalo group</a> to stay updated and receive support for our latest issues.";
            AConstraint aConstraint = new AConstraint(null);
            string logoPath = Path.Combine(aConstraint.ImageFolder, "youtube.jpg");
            // The ContentId must equal the cid in the img tag below so mail clients show the image
            // inline rather than as an attachment.
            LinkedResource inline = new LinkedResource(logoPath, "image/jpg")
            {
                ContentId = "youtubeLogo"
            };
            
            // The caller's text is inserted as raw HTML inside a div, followed by the fixed
            // signature and the inline image.
            string html = @"<div>" + mess + @"</div>" + "<br/>" + sign + @"<p/><img src=""cid:youtubeLogo""/>";
            
            AlternateView alternateView = AlternateView.CreateAlternateViewFromString(html, null, "text/html");
            alternateView.LinkedResources.Add(inline);

            return alternateView;
        }

        internal static List<string> ConvertAMailtoList(string emailString)
        {
            List<string> emailsList = new List<string>();
            
            if (!string.IsNullOrEmpty(emailString))
            {
                // Split by comma
                string[] emails = emailString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                
                // RemoveEmptyEntries drops only zero-length pieces; a piece holding just a space
                // trims to an empty string, fails IsValidEmail and is skipped. Three entries where
                // one is blank and one repeats give two addresses.
                foreach (string email in emails)
                {
                    string trimmedEmail = email.Trim();
                    if (IsValidEmail(trimmedEmail))
                    {
                        emailsList.Add(trimmedEmail);
                    }
                }
            }
            
            // Remove duplicates
            emailsList = emailsList.Distinct().ToList();
            
            // Distinct above compares case-sensitively, so addresses differing only in letter case
            // both remain.
            return emailsList;
        }
    }

    /// <summary>
    /// Pairs a sender address with its password; GetAllEmailVerify builds a fresh list on each
    /// call, and its order is the order in which senders are tried.
    /// </summary>
    public class EmailExtension
    {
        public EmailExtension(string email, string pass)
        {
            Email = email;
            Pass = pass;
        }

        public string Email { get; set; }
        public string Pass { get; set; }

        public static List<EmailExtension> GetAllEmailVerify()
        {
            List<EmailExtension> emails = new();
            emails.Add(new EmailExtension("sender1@mail.example", "<APP_PASSWORD_1>"));
            emails.Add(new EmailExtension("sender2@mail.example", "<APP_PASSWORD_2>"));
            emails.Add(new EmailExtension("sender3@mail.example", "<APP_PASSWORD_3>"));
            emails.Add(new EmailExtension("sender4@mail.example", "<APP_PASSWORD_4>"));
            emails.Add(new EmailExtension("sender5@mail.example", "<APP_PASSWORD_5>"));
            return emails;
        }
    }
}

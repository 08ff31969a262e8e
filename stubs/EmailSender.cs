// Stand-in for the device's mail composer: with no mail account set up (the default) it sends nothing and
// answers false; with MAIL_OUTBOX naming a folder, the mail and its attachment are written there.
using System;
using System.IO;

public static class EmailSender
{
	public static bool ReportIssue(string to, string subject, string body, string attachmentPath)
	{
		string outbox = Environment.GetEnvironmentVariable("MAIL_OUTBOX");
		if (string.IsNullOrEmpty(outbox))
			return false;
		string mail = Path.Combine(Directory.CreateDirectory(outbox).FullName, DateTime.Now.Ticks.ToString());
		File.WriteAllText(mail + ".txt", "To: " + to + "\nSubject: " + subject + "\n\n" + body);
		if (File.Exists(attachmentPath))
			File.Copy(attachmentPath, mail + Path.GetExtension(attachmentPath));
		return true;
	}
}

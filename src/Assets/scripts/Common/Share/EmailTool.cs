/*
 * Builds a mailto URL to open the system mail client, with URI-escaped subject and body. It also
 * builds a default feedback subject and a body ending with the app name and version.
 */
using System;
using UnityEngine;

/// <summary>
/// 用系统邮件客户端发邮件
/// </summary>
public static class EmailTool
{
	public static void SendEmailCross(string address, string subject, string body)
	{
		Application.OpenURL("mailto:" + address + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
	}

	public static string EmailSubject()
	{
		return Application.productName + " Feedback";
	}

	public static string EmailBody()
	{
		return "\n\n\n-----\n" + Application.productName + " " + Application.version + "\n";
	}
}

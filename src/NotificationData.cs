/*
 * Holds one local notification's time, title, text, number and optional image URL; title, time and
 * number are fixed at construction.
 */
using System;

public class NotificationData
{
	public NotificationData(DateTime triggerWhen, string title, string text,  int number)
	{
		TriggerWhen = triggerWhen;
		Title = title;
		Text = text;
		Number = number;
	}

	/// <summary>
	/// The span is added to the local current time at construction, so one hour means one hour
	/// after this object is created.
	/// </summary>
	public NotificationData(TimeSpan triggerWhen, string title, string text,  int number)
	{
		TriggerWhen = DateTime.Now.Add (triggerWhen);
		Title = title;
		Text = text;
		Number = number;
	}

	public int Number {
		get;
		private set;
	}

	public DateTime TriggerWhen{
		get;
		private set;
	}
	public string Title{
		get;
		private set;
	}
	public string Text{
		get;
		private set;
	}

	public string ImageUrl{
		get;
		set;
	}

	/// <summary>
	/// Only the text is merged, joined by a newline; this notification keeps its own time, title
	/// and number.
	/// </summary>
	public void MergeNotifications(NotificationData notificationData){
		Text += "\n" + notificationData.Text;
	}
}

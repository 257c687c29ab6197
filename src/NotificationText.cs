/// <summary>
/// Title and body of a local notification.
/// </summary>
public class NotificationText
{
    public string Title;
    public string Text;
}

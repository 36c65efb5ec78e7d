/// <summary>A notification as its observers receive it.</summary>
public class Notification
{
	public string name;
	public object sender;
}

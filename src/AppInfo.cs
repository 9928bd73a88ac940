/// <summary>
/// The app's details that come with a login reply.
/// </summary>
public class AppInfo
{
}

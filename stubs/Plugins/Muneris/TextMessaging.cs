// Stand-in for the Muneris SDK's text messaging (namespace Muneris.TextMessaging), which the game imports but never uses.
namespace Muneris.TextMessaging
{
	// Empty: it exists only so that the namespace exists.
	public static class TextMessages
	{
	}
}

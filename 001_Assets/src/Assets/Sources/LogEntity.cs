/*
 * Declares an empty internal class that has no members.
 */
namespace QuaviRex
{
	internal class LogEntity
	{
	}
}

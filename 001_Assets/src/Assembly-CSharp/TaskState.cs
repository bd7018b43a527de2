/*
 * Task lifecycle states, where the default value 0 is Init.
 */
namespace CielaSpike
{
	public enum TaskState
	{
		Init,
		Running,
		Done,
		Cancelled,
		Error
	}
}

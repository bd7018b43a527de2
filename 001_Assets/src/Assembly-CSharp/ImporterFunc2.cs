/*
 * Typed conversion callback that turns a TJson input into a TValue.
 */
namespace LitJson
{
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}

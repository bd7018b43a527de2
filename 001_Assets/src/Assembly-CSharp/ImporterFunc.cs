/*
 * Internal, untyped conversion callback that turns one input object into another object.
 */
namespace LitJson
{
	internal delegate object ImporterFunc(object input);
}

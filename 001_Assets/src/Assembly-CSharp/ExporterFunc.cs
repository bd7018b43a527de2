/*
 * Internal, untyped callback that writes the given object through the given JsonWriter.
 */
namespace LitJson
{
	internal delegate void ExporterFunc(object obj, JsonWriter writer);
}

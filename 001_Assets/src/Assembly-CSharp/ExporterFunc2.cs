/*
 * Typed form of the exporter callback, taking a T instead of object.
 */
namespace LitJson
{
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
}

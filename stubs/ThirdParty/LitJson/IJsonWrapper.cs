// Stand-in for LitJson (not served by the package registries): the interface of JsonData, named by the project's
// WrapperFactory delegate.
using System.Collections;

namespace LitJson
{
	public interface IJsonWrapper : IList, IDictionary
	{
		bool IsArray { get; }
		bool IsBoolean { get; }
		bool IsDouble { get; }
		bool IsInt { get; }
		bool IsLong { get; }
		bool IsObject { get; }
		bool IsString { get; }

		JsonType GetJsonType();
		void SetJsonType(JsonType type);
		string ToJson();
		void ToJson(JsonWriter writer);
	}
}

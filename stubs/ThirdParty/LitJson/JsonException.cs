// Stand-in for LitJson (not served by the package registries): the error thrown on bad JSON text or on a value
// that does not fit the type asked for.
using System;

namespace LitJson
{
	public class JsonException : ApplicationException
	{
		public JsonException()
		{
		}

		public JsonException(string message) : base(message)
		{
		}

		public JsonException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}

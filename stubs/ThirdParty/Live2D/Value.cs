// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): one value of a parsed JSON text.
using System.Collections.Generic;
using System.Text.Json;

namespace live2d
{
	public class Value
	{
		private JsonElement element;

		internal Value(JsonElement element)
		{
			this.element = element;
		}

		/**
		 * マップの要素を返す(なければnull)
		 */
		public Value get(string key)
		{
			JsonElement child;
			if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child))
			{
				return new Value(child);
			}
			return null;
		}

		/**
		 * 配列の要素を返す(配列でなければdefaultV)
		 */
		public List<Value> getVector(List<Value> defaultV)
		{
			if (element.ValueKind != JsonValueKind.Array)
			{
				return defaultV;
			}
			List<Value> ret = new List<Value>();
			foreach (JsonElement child in element.EnumerateArray())
			{
				ret.Add(new Value(child));
			}
			return ret;
		}

		public string toString()
		{
			if (element.ValueKind == JsonValueKind.String)
			{
				return element.GetString();
			}
			return element.GetRawText();
		}

		public override string ToString()
		{
			return toString();
		}
	}
}

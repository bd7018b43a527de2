// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): its JSON reader, handed on to System.Text.Json.
using System.Text.Json;

namespace live2d
{
	public class Json
	{
		private static readonly JsonDocumentOptions options = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip,
		};

		public static Value parseFromString(string str)
		{
			using (JsonDocument doc = JsonDocument.Parse(str.TrimStart('\uFEFF'), options))
			{
				return new Value(doc.RootElement.Clone());
			}
		}
	}
}

// Stand-in for LitJson (not served by the package registries): writes JSON text as LitJson's JsonWriter does,
// compact, with every character outside printable ASCII written as \uXXXX and doubles always carrying a
// decimal point ("1.0"). No validation of the call order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace LitJson
{
	public class JsonWriter
	{
		private sealed class WriterContext
		{
			public int Count;
			public bool InArray;
			public bool InObject;
			public bool ExpectingValue;
		}

		private static readonly NumberFormatInfo number_format = NumberFormatInfo.InvariantInfo;

		private readonly StringBuilder inst_string_builder;
		private readonly TextWriter writer;
		private readonly Stack<WriterContext> ctx_stack = new Stack<WriterContext>();
		private WriterContext context = new WriterContext();

		public JsonWriter()
		{
			inst_string_builder = new StringBuilder();
			writer = new StringWriter(inst_string_builder, CultureInfo.InvariantCulture);
		}

		public JsonWriter(TextWriter writer)
		{
			if (writer == null) {
				throw new ArgumentNullException("writer");
			}
			this.writer = writer;
		}

		public override string ToString()
		{
			if (inst_string_builder == null) {
				return string.Empty;
			}
			return inst_string_builder.ToString();
		}

		// 値の前の区切り
		private void BeforeValue()
		{
			if (context.InArray) {
				if (context.Count > 0) {
					writer.Write(',');
				}
				context.Count++;
			}
		}

		private void AfterValue()
		{
			context.ExpectingValue = false;
		}

		public void Write(bool boolean)
		{
			BeforeValue();
			writer.Write(boolean ? "true" : "false");
			AfterValue();
		}

		public void Write(decimal number)
		{
			BeforeValue();
			writer.Write(Convert.ToString(number, number_format));
			AfterValue();
		}

		public void Write(double number)
		{
			BeforeValue();
			string str = Convert.ToString(number, number_format);
			writer.Write(str);
			if (str.IndexOf('.') == -1 && str.IndexOf('E') == -1) {
				writer.Write(".0");
			}
			AfterValue();
		}

		public void Write(float number)
		{
			BeforeValue();
			writer.Write(Convert.ToString(number, number_format));
			AfterValue();
		}

		public void Write(int number)
		{
			BeforeValue();
			writer.Write(Convert.ToString(number, number_format));
			AfterValue();
		}

		public void Write(long number)
		{
			BeforeValue();
			writer.Write(Convert.ToString(number, number_format));
			AfterValue();
		}

		public void Write(ulong number)
		{
			BeforeValue();
			writer.Write(Convert.ToString(number, number_format));
			AfterValue();
		}

		public void Write(string str)
		{
			BeforeValue();
			if (str == null) {
				writer.Write("null");
			} else {
				PutString(str);
			}
			AfterValue();
		}

		public void WriteArrayStart()
		{
			BeforeValue();
			writer.Write('[');
			ctx_stack.Push(context);
			context = new WriterContext { InArray = true };
		}

		public void WriteArrayEnd()
		{
			writer.Write(']');
			context = ctx_stack.Count > 0 ? ctx_stack.Pop() : new WriterContext();
			AfterValue();
		}

		public void WriteObjectStart()
		{
			BeforeValue();
			writer.Write('{');
			ctx_stack.Push(context);
			context = new WriterContext { InObject = true };
		}

		public void WriteObjectEnd()
		{
			writer.Write('}');
			context = ctx_stack.Count > 0 ? ctx_stack.Pop() : new WriterContext();
			AfterValue();
		}

		public void WritePropertyName(string property_name)
		{
			if (context.Count > 0) {
				writer.Write(',');
			}
			context.Count++;
			PutString(property_name);
			writer.Write(':');
			context.ExpectingValue = true;
		}

		private void PutString(string str)
		{
			writer.Write('"');
			foreach (char c in str) {
				switch (c) {
					case '\n': writer.Write("\\n"); continue;
					case '\r': writer.Write("\\r"); continue;
					case '\t': writer.Write("\\t"); continue;
					case '"':
					case '\\': writer.Write('\\'); writer.Write(c); continue;
					case '\f': writer.Write("\\f"); continue;
					case '\b': writer.Write("\\b"); continue;
				}
				if (c >= 32 && c <= 126) {
					writer.Write(c);
					continue;
				}
				writer.Write("\\u");
				writer.Write(((int)c).ToString("X4", CultureInfo.InvariantCulture));
			}
			writer.Write('"');
		}
	}
}

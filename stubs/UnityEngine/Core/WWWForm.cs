// Stand-in for the Unity engine: WWWForm. The body is application/x-www-form-urlencoded.
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		sealed class Field
		{
			internal string name;
			internal byte[] data;
		}

		readonly List<Field> m_Fields = new List<Field>();

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

		public void AddField(string fieldName, string value, Encoding e)
		{
			m_Fields.Add(new Field { name = fieldName, data = e.GetBytes(value ?? string.Empty) });
		}

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (Field f in m_Fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(WebUtility.UrlEncode(f.name)).Append('=').Append(WebUtility.UrlEncode(Encoding.UTF8.GetString(f.data)));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}

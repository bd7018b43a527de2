// Stand-in for the Unity engine: WWWForm. The body is application/x-www-form-urlencoded, or
// multipart/form-data once binary data has been added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
			internal string fileName;
			internal string mimeType;
		}

		readonly List<Field> m_Fields = new List<Field>();
		readonly string m_Boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
		bool m_ContainsFiles;

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

		public void AddField(string fieldName, string value, Encoding e)
		{
			m_Fields.Add(new Field { name = fieldName, data = e.GetBytes(value ?? string.Empty), mimeType = "text/plain; charset=\"" + e.WebName + "\"" });
		}

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_ContainsFiles = true;
			m_Fields.Add(new Field { name = fieldName, data = contents ?? new byte[0], fileName = fileName ?? fieldName + ".dat", mimeType = mimeType ?? "application/octet-stream" });
		}

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = m_ContainsFiles ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				if (!m_ContainsFiles)
				{
					StringBuilder sb = new StringBuilder();
					foreach (Field f in m_Fields)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(WebUtility.UrlEncode(f.name)).Append('=').Append(WebUtility.UrlEncode(Encoding.UTF8.GetString(f.data)));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				MemoryStream ms = new MemoryStream();
				foreach (Field f in m_Fields)
				{
					StringBuilder head = new StringBuilder();
					head.Append("--").Append(m_Boundary).Append("\r\n");
					head.Append("Content-Disposition: form-data; name=\"").Append(f.name).Append('"');
					if (f.fileName != null) head.Append("; filename=\"").Append(f.fileName).Append('"');
					head.Append("\r\nContent-Type: ").Append(f.mimeType).Append("\r\n\r\n");
					byte[] hb = Encoding.UTF8.GetBytes(head.ToString());
					ms.Write(hb, 0, hb.Length);
					ms.Write(f.data, 0, f.data.Length);
					ms.Write(new byte[] { 13, 10 }, 0, 2);
				}
				byte[] tail = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
				ms.Write(tail, 0, tail.Length);
				return ms.ToArray();
			}
		}
	}
}

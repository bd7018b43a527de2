// Stand-in for the Unity engine: Text, a UI label holding its text and its settings; preferred sizes are estimated from the text.
using System;

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		private int m_FontSize = 14;
		private bool m_RichText = true;
		private float m_LineSpacing = 1f;
		protected string m_Text = string.Empty;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

		// Estimate: half the font size for a narrow (ASCII) character, the full size for a wide one; rich-text tags are skipped.
		public virtual float preferredWidth
		{
			get
			{
				float widest = 0f;
				foreach (string line in Lines()) widest = Math.Max(widest, LineWidth(line));
				return widest;
			}
		}

		public virtual float preferredHeight
		{
			get
			{
				string[] lines = Lines();
				if (m_Text.Length == 0) return 0f;
				return m_FontSize * (1f + (lines.Length - 1) * m_LineSpacing);
			}
		}

		private string[] Lines() { return StripTags(m_Text).Split('\n'); }

		private float LineWidth(string line)
		{
			float w = 0f;
			foreach (char c in line) w += c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F) ? m_FontSize * 0.5f : m_FontSize;
			return w;
		}

		private string StripTags(string s)
		{
			if (!m_RichText || s.IndexOf('<') < 0) return s;
			System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
			int i = 0;
			while (i < s.Length)
			{
				if (s[i] == '<')
				{
					int end = s.IndexOf('>', i);
					if (end > i)
					{
						string tag = s.Substring(i + 1, end - i - 1).TrimStart('/');
						if (tag.StartsWith("b") || tag.StartsWith("i") || tag.StartsWith("size") || tag.StartsWith("color") || tag.StartsWith("material") || tag.StartsWith("quad"))
						{
							i = end + 1;
							continue;
						}
					}
				}
				sb.Append(s[i]);
				i++;
			}
			return sb.ToString();
		}

		public override string ToString() { return m_Text; }
	}
}

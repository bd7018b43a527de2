/*
 * Draws nothing: the base fills the vertex list, which is then emptied.
 */
using System.Collections.Generic;
using UnityEngine.Sprites;

namespace UnityEngine.UI
{
	public class GraphicCast : Graphic
	{
		protected override void OnFillVBO(List<UIVertex> vbo)
		{
			base.OnFillVBO(vbo);
			vbo.Clear();
		}
	}
}

// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): the shaders and the shader pass of a batch.
// The shaders are looked up by name through the engine; ResolveBlendMode gives the same pass numbers as
// DrawParam_UnityCustom.getShaderPass.
using UnityEngine;

namespace live2d
{
	public class ShaderSettings
	{
		public static Shader live2DShader
		{
			get { return Shader.Find("Custom/Live2DShader"); }
		}

		public static Shader live2DConvertShader
		{
			get { return Shader.Find("Custom/Live2DConvertShader"); }
		}

		public static int ResolveBlendMode(int shaderType, int colorType, bool culling, int clipping)
		{
			if (shaderType == 0)
			{
				if (clipping == 4) return 6;
				if (clipping == 1) return 7;
				if (clipping == 2) return 8;
				if (clipping == 3) return 9;

				int pass = (colorType == 1 || colorType == 2) ? colorType : 0;
				return culling ? pass + 3 : pass;
			}

			if (culling == false)
			{
				return (clipping == 3) ? 1 : 0;
			}
			return (clipping == 3) ? 3 : 2;
		}
	}
}

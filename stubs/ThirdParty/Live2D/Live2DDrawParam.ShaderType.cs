// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): the part of the SDK's Live2DDrawParam that the
// decompiled copy in 002_live2d (a partial class) lacks. dx() picks the shader for a batch, as
// DrawParam_UnityCustom.selectShaderType does.
namespace live2d
{
	internal partial class Live2DDrawParam
	{
		private int dx(DrawBatch batch)
		{
			// clipping
			if (batch.clippingProcess == 4
					|| batch.clippingProcess == 1
					|| batch.clippingProcess == 2)
			{
				return SHADER_TYPE_NORMAL;
			}

			// convert color
			if (batch.colorGroupNo == -1)
			{
				return SHADER_TYPE_NORMAL;
			}
			if (convertTextures.ContainsKey(batch.colorGroupNo)
					&& convertTextures[batch.colorGroupNo] != null
					&& convertMaterial != null)
			{
				return SHADER_TYPE_COLOR_LIST;
			}

			return SHADER_TYPE_NORMAL;
		}
	}
}

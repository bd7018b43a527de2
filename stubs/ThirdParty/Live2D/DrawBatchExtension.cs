// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): the member of the SDK's DrawBatch that the
// decompiled copy in 002_live2d lacks. dh() tells whether the next drawable can join the batch (same texture,
// culling, color type, color group and clipping), as DrawCommandBatchCustom.enableBatch does.
namespace live2d
{
	internal static class DrawBatchExtension
	{
		internal static bool dh(this DrawBatch batch, int nextTextureNo, bool nextCulling, int nextColorType, int nextColorGroupNo, int nextClippingProcess)
		{
			if (batch.textureNo != nextTextureNo || batch.culling != nextCulling
					|| batch.colorType != nextColorType || batch.colorGroupNo != nextColorGroupNo
					|| batch.clippingProcess != nextClippingProcess)
			{
				return false;
			}
			return true;
		}
	}
}

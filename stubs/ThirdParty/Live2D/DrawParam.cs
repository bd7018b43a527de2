// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): the base of the draw parameters that the
// project's DrawParam_UnityCustom and BatchedDrawParam / Live2DDrawParam (002_live2d) derive from.
// It holds the drawing state the SDK hands to them (matrix, base color, culling, clipping, texture colors);
// the project's classes do the drawing.
using System.Collections.Generic;

namespace live2d
{
	public abstract class DrawParam
	{
		/// <summary>テクスチャごとの色</summary>
		public class TextureInfo
		{
			public float r = 1.0f;
			public float g = 1.0f;
			public float b = 1.0f;
			public float a = 1.0f;
		}

		protected float[] matrix = new float[16] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
		protected int drawStep = 0;
		protected int anisotropy = 0;
		protected int clippingProcess = 0;
		protected int colorGroupNo = -1;

		protected float baseRed = 1.0f;
		protected float baseGreen = 1.0f;
		protected float baseBlue = 1.0f;
		protected float baseAlpha = 1.0f;

		protected bool culling = false;
		protected bool lockCulling = false;
		protected bool isTextureColorDirty = false;

		protected List<TextureInfo> texturesInfo = new List<TextureInfo>();

		public DrawParam()
		{
		}

		public void setMatrix(float[] m)
		{
			for (int i = 0; i < 16; i++)
			{
				matrix[i] = m[i];
			}
		}

		public void setCulling(bool culling)
		{
			if (lockCulling)
			{
				return;
			}
			this.culling = culling;
		}

		public void setLockCulling(bool lockCulling)
		{
			this.lockCulling = lockCulling;
		}

		public void setTextureColor(int textureNo, float r, float g, float b, float a)
		{
			TextureInfo info = createTextureInfo(textureNo);
			info.r = r;
			info.g = g;
			info.b = b;
			info.a = a;
			isTextureColorDirty = true;
		}

		/**
		 * テクスチャ番号の色情報を用意する(なければ作る)
		 */
		protected TextureInfo createTextureInfo(int textureNo)
		{
			while (texturesInfo.Count <= textureNo)
			{
				texturesInfo.Add(new TextureInfo());
			}
			return texturesInfo[textureNo];
		}

		public virtual void setupDraw()
		{
		}

		public virtual void setCurrentDDID(DrawDataID id)
		{
		}

		public virtual int generateModelTextureNo()
		{
			return 0;
		}

		public virtual void releaseModelTextureNo(int no)
		{
		}

		internal virtual void RemoveCommand(string id)
		{
		}

		public abstract void drawTexture(int textureNo
				, int vertexCount_, ushort[] indexArray, float[] vertexArray, float[] uvArray, float opacity, int colorType);
	}
}

/*
 * Loads a Live2D model and routes its drawing through one DrawParam_UnityCustom. draw lets the
 * model context issue draw calls into it and then calls drawLast to render the batches. Loading
 * works from a path, a stream or a byte array, and culling starts off and locked.
 */
using System;
using System.IO;
using UnityEngine;

namespace live2d
{
	/// <summary>
	/// Unity用 Live2Dモデルクラス
	/// </summary>
	public class Live2DModelUnityCustom : ALive2DModel
	{
		private DrawParam_UnityCustom drawParamUnity;

		/**
		 * コンストラクタ
		 */
		public Live2DModelUnityCustom() : base()
		{
			drawParamUnity = new DrawParam_UnityCustom();
			// setCulling unlocks, sets and relocks, so culling starts disabled and locked.
			setCulling (false);
		}

		/**
		 * モデルのテクスチャの削除。不要になった際使用する。
		 */
		[Obsolete]
		public override void deleteTextures()
		{
			UtDebug.println("not used. Live2DModelUnity.deleteTextures().");
		}

		public void releaseModel()
		{
			drawParamUnity.destroyGameObjects ();
		}

		public void setMatrix(Matrix4x4 mat)
		{
			this.drawParamUnity.setMatrix(mat);
		}

		public void setMatrix(float[] mat)
		{
			this.drawParamUnity.setMatrix(mat);
		}

		/**
		 * モデルを描画する。
		 */
		public override void draw()
		{

			// Order matters: the context first issues its drawTexture calls, then drawLast renders
			// the collected batches.
			this.modelContext.draw(drawParamUnity);

			drawParamUnity.drawLast();
		}

		/**
		 * ユーザーデータにテクスチャを指定する
		 */
		public void setTexture(int textureNo, Texture2D texture)
		{
			this.drawParamUnity.setTexture(textureNo, texture);
		}


		/**
		 * モデルをロードする
		 */
		public static Live2DModelUnityCustom loadModel(string filepath)
		{
			// The path overload catches any load failure, logs it and returns null; the stream and
			// byte-array overloads let exceptions propagate.
			try
			{
				Live2DModelUnityCustom ret = new Live2DModelUnityCustom();
				loadModel_exe(ret, filepath);

				return ret;
			}
			catch (Exception)
			{
				UtDebug.print("Failed to load model : " + filepath);
			}
			return null;
		}

		/**
		 * モデルをロードする
		 */
		public static Live2DModelUnityCustom loadModel(Stream bin)
		{
			Live2DModelUnityCustom ret = new Live2DModelUnityCustom();
			loadModel_exe(ret, bin);

			return ret;
		}

		/**
		 * モデルをロードする
		 */
		public static Live2DModelUnityCustom loadModel(byte[] bin)
		{
			return loadModel(new MemoryStream(bin));
		}

		/**
		 * 描画情報を格納しているオブジェクトを返す
		 */
		public override DrawParam getDrawParam()
		{
			return this.drawParamUnity;
		}

		/// <summary>
		/// Passing true unlocks culling so it can change; false locks it.
		/// </summary>
		public void enableCullingSetting (bool b) {
			drawParamUnity.setLockCulling (!b);
		}
		[Obsolete]
		public void setCulling(bool b)
		{
			drawParamUnity.setLockCulling(false); // いったんロックを外してカリング設定して、
			drawParamUnity.setCulling(b);
			drawParamUnity.setLockCulling(true);  // ロックする
		}

		// カラーリストのテクスチャ色を変更
		public void setTextureColor(int textureNo, float r, float g, float b)
		{
			// Alpha is always passed as 1.
			drawParamUnity.setTextureColor(textureNo, r, g, b, 1.0f);
		}

		// カラーリスト、乗算合成、変換のテクスチャを登録
		public void setConvertTexture(int colorGroupNo, Texture2D texture)
		{
			drawParamUnity.setConvertTexture(colorGroupNo, texture);
		}
	}
}

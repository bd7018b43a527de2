/*
 * Collects the model's mesh draw calls for a frame and renders them in batches with Unity's
 * immediate-mode drawing. setupDraw empties every batch and snapshots the matrix. Each drawTexture
 * call then creates or updates a mesh cached under the current draw-data ID and appends it to the
 * current batch, opening a new batch whenever texture, culling, color type, color group or
 * clipping state changes. drawLast merges each non-empty batch into one mesh, picks a material and
 * shader pass, and draws it with Graphics.DrawMeshNow. Batches, commands and their meshes are kept
 * and reused from frame to frame, while texture slots are handed out and released by number.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace live2d
{
	/// <summary>
	/// DrawParam for Unity CommandBuffer version
	/// </summary>
	class DrawParam_UnityCustom : DrawParam
	{
		internal const int COLOR_COMPOSITION_NORMAL   = 0;
		internal const int COLOR_COMPOSITION_SCREEN   = 1;
		internal const int COLOR_COMPOSITION_MULTIPLY = 2;
		/// <summary>
		/// Shader kinds returned by selectShaderType and mapped to pass numbers by getShaderPass.
		/// </summary>
		internal const int SHADER_TYPE_NORMAL         = 0;
		internal const int SHADER_TYPE_COLOR_LIST     = 1;
		/// <summary>
		/// Highest slot number generateModelTextureNo will try, so slots 0 through 9999 are
		/// searched.
		/// </summary>
		internal const int MAX_TEXTURE                = 9999;

		/// <summary>
		/// Created in the constructor and destroyed in destroyGameObjects; drawLast switches
		/// between these two.
		/// </summary>
		protected Material mainMaterial;
		protected Material convertMaterial;

		/// <summary>
		/// Hold whichever material and batch mesh drawLast used last, so destroyGameObjects can
		/// destroy them.
		/// </summary>
		private Material material;
		private Mesh mesh;

		/// <summary>
		/// Keyed by the current DDID's string, one command per draw data, kept across frames so
		/// each keeps its mesh.
		/// </summary>
		protected Dictionary<string, DrawCommandCustom> commandsCache;
		/// <summary>
		/// Kept across frames: setupDraw clears only each batch's command list, so batch objects
		/// and their meshes are reused.
		/// </summary>
		protected List<DrawCommandBatchCustom> batches;

		protected DrawDataID currentDDID = null;
		/// <summary>
		/// Index of the batch being filled; advanced by getDrawBatch when the draw state changes.
		/// </summary>
		protected int batchIndex = 0;

		protected List<Texture2D> textures;
		/// <summary>
		/// Slots handed out by generateModelTextureNo that count as taken even before a texture is
		/// set.
		/// </summary>
		protected Dictionary<int, bool> reserveTextureNo;

		protected Dictionary<int, Texture2D> convertTextures;

		/// <summary>
		/// Copy of matrix taken in setupDraw and passed to every DrawMeshNow call in drawLast.
		/// </summary>
		protected Matrix4x4 unityMatrix;

		public DrawParam_UnityCustom() : base()
		{
			commandsCache = new Dictionary<string, DrawCommandCustom>();
			batches = new List<DrawCommandBatchCustom>();
			textures = new List<Texture2D>();
			convertTextures = new Dictionary<int, Texture2D>();
			reserveTextureNo = new Dictionary<int, bool>();

			unityMatrix = new Matrix4x4();

			// HideFlags.DontSave keeps these runtime materials out of scene saving and unloading.
			mainMaterial = new Material(Shader.Find("Custom/Live2DShader"));
			mainMaterial.hideFlags = HideFlags.DontSave;

			convertMaterial = new Material(Shader.Find("Custom/Live2DConvertShader"));
			convertMaterial.hideFlags = HideFlags.DontSave;
		}

		/// <summary>
		/// Copies all 16 elements using Matrix4x4's single-index (column-major) order into the base
		/// matrix array.
		/// </summary>
		public void setMatrix(Matrix4x4 m)
		{
			for (int i = 0; i < 16; i++)
			{
				matrix[i] = m[i];
			}
		}

		/**
		 * コマンドの動的な構築のために、初期化
		 */
		public override void setupDraw ()
		{
			// Must run before a frame's drawTexture calls, or commands from the previous frame
			// would be drawn again.
			int n = batches.Count;
			for (int i = 0; i < n; i++)
			{
				DrawCommandBatchCustom batch = batches[i];
				batch.commands.Clear();
			}

			drawStep = 0;
			batchIndex = 0;
			currentDDID = null;

			// Snapshot of the matrix, so changes made after setupDraw do not affect this frame's
			// drawLast.
			for (int i = 0; i < 16; i++)
			{
				unityMatrix[i] = matrix[i];
			}

			if (0 < anisotropy && mainMaterial.mainTexture != null)
			{
				mainMaterial.mainTexture.anisoLevel = anisotropy;
			}
		}

		/**
		 * 描画前準備
		 */
		protected bool enableDrawTexture(int textureNo
				, int vertexCount_, ushort[] indexArray, float[] vertexArray, float[] uvArray, float opacity, int colorType)
		{
			if (opacity < 0.01 && clippingProcess == 0)
			{ // クリッピングの場合は等倍マスクの場合を考慮して、描くようにしておく
				return false;
			}

			// Only an index past the list end is rejected; a slot padded with null passes, and
			// drawLast still binds it.
			if (textures.Count <= textureNo)
			{ // 画像未設定
				return false;
			}

			return true;
		}

		/**
		 * ユーザーデータにテクスチャを指定する
		 */
		public void setTexture(int textureNo, Texture2D texture)
		{
			// Pads with nulls up to the slot. Example: with 2 entries, setTexture(4, t) adds nulls
			// at 2, 3 and 4, then stores t at 4.
			if (textures.Count < textureNo + 1)
			{ // 足りない分埋める
				for (int i = textures.Count; i < textureNo + 1; i++)
				{
					textures.Add(null);
				}
			}

			textures[textureNo] = texture;

			createTextureInfo(textureNo);
		}

		// DDID の変更要求があったら呼ばれる
		public override void setCurrentDDID(DrawDataID id)
		{
			currentDDID = id;
		}

		/// <summary>
		/// Returns the lowest slot that has neither a texture nor a reservation, and reserves it.
		/// Example: textures [t0, null] and reserved {1: true} gives 2.
		/// </summary>
		public override int generateModelTextureNo()
		{
			int no = -1;

			for (int i = 0; ; i++)
			{
				// Past MAX_TEXTURE it gives up and returns -1 without reserving anything.
				if (MAX_TEXTURE < i)
				{
					UtDebug.println("error generate tex no");
					return -1;
				}

				bool find = false;
				if (textures.Count > i && textures[i] != null)
				{
					find = true;
				}
				else if (reserveTextureNo.ContainsKey(i) && reserveTextureNo[i])
				{
					find = true;
				}

				if (!find)
				{
					no = i;
					break;
				}
			}

			reserveTextureNo[no] = true;
			return no;
		}

		/// <summary>
		/// Clears both the texture and the reservation, so generateModelTextureNo can hand this
		/// number out again.
		/// </summary>
		public override void releaseModelTextureNo (int no)
		{
			releaseTexture(no);
			if (reserveTextureNo.ContainsKey(no)) {
				reserveTextureNo [no] = false;
			}
		}

		/**
		 * テクスチャを削除
		 */
		internal void releaseTexture(int no)
		{
			// Numbers past the list end are ignored.
			if (textures.Count > no)
			{
				textures[no] = null;
			}
		}

		/**
		 * 全テクスチャを削除
		 */
		internal void releaseTextures()
		{
			for (int i = 0; i < textures.Count; i++)
			{
				releaseTexture(i);
			}
		}

		/**
		 * ColorType切り替え用のテクスチャを登録する
		 * 変換色・乗算色
		 */
		public void setConvertTexture(int colorGroupNo, Texture2D texture)
		{
			convertTextures[colorGroupNo] = texture;
		}

		public void preDrawTexture(int textureNo
				, int vertexCount_, ushort[] indexArray, float[] vertexArray, float[] uvArray, float opacity, int colorType)
		{
		}

		// for debug
		public string toStringVerbose()
		{
			string str = "DrawParam";
			for (int i = 0; i < batches.Count; i++)
			{
				str += "\n\t" + batches[i].toStringVerbose(1);
			}
			return str;
		}

		/// <summary>
		/// Reuses the current batch if its state matches. Otherwise it moves to the next index,
		/// adding a batch only when none exists there yet.
		/// </summary>
		protected DrawCommandBatchCustom getDrawBatch(int textureNo, int colorType)
		{
			if (batches.Count <= batchIndex)
			{
				batches.Add(new DrawCommandBatchCustom());
			}
			else
			{
				DrawCommandBatchCustom batch = batches[batchIndex];
				if (!batch.enableBatch(textureNo, culling, colorType
								, colorGroupNo, clippingProcess))
				{
					batchIndex++;

					if (batches.Count <= batchIndex)
					{
						batches.Add(new DrawCommandBatchCustom());
					}
				}
			}

			DrawCommandBatchCustom drawBatch = batches[batchIndex];

			// Stamps the draw state on the batch, which may be new or left from an earlier frame,
			// so the next enableBatch compares against it.
			drawBatch.textureNo		= textureNo;
			drawBatch.colorGroupNo	= colorGroupNo;
			drawBatch.colorType		= colorType;
			drawBatch.culling		= culling;
			drawBatch.clippingProcess = clippingProcess;

			return drawBatch;
		}

		/// <summary>
		/// Creates a command lazily on the first request for an id and returns the same object
		/// afterwards.
		/// </summary>
		protected DrawCommandCustom getDrawCommand(string id)
		{
			DrawCommandCustom command;
			if (!commandsCache.ContainsKey(id))
			{
				command = new DrawCommandCustom();
				commandsCache.Add(id, command);
			}
			else
			{
				command = commandsCache[id];
			}

			return command;
		}

		/**
		 * 描画する（スプライト）
		 */
		public override void drawTexture(int textureNo
				, int vertexCount_, ushort[] indexArray, float[] vertexArray, float[] uvArray, float opacity, int colorType)
		{
			if (!enableDrawTexture(textureNo, vertexCount_, indexArray, vertexArray, uvArray, opacity, colorType))
			{
				return;
			}

			// Commands are shared by DDID string, so setCurrentDDID must have been called before
			// drawing.
			string id = currentDDID.ToString();

			Color baseColor = new Color(baseRed, baseGreen, baseBlue, baseAlpha);

			DrawCommandCustom command = getDrawCommand(id);
			// The first draw of an ID builds the mesh; later draws write into the same mesh and
			// arrays.
			if (command.combine.mesh == null)
			{
				command.setMesh(createMesh(vertexArray, uvArray, indexArray, opacity, baseColor));
			}
			else
			{
				updateMesh(command, vertexArray, uvArray, indexArray, opacity, baseColor, texturesInfo[textureNo]);
			}

			// バッチ用に膨らませる
			DrawCommandBatchCustom batch = getDrawBatch(textureNo, colorType);
			// The same command can land in a different batch each frame, depending on the state
			// around it.
			batch.commands.Add(command);

			drawStep++;
		}

		/// <summary>
		/// Overwrites x and y from vertexArray, two floats per vertex, keeping the vertex count
		/// fixed at creation. Colors are rewritten only when the texture-color dirty flag is set or
		/// base color or opacity differ from command.color.
		/// </summary>
		private void updateMesh(DrawCommandCustom command, float[] vertexArray, float[] uvArray, ushort[] indexArray
				, float opacity, Color baseColor, TextureInfo tInfo)
		{
			Mesh mesh = command.combine.mesh;
			Color color = command.color;

			Vector3[] vertices = command.vertices;
			int vLength = vertices.Length;
			for (int i = 0; i < vLength; i++)
			{
				vertices[i].x = vertexArray[i * 2];
				vertices[i].y = vertexArray[i * 2 + 1];
			}

			updateZ(vertices);
			mesh.vertices = vertices;

			if (isTextureColorDirty || color.a != baseAlpha * opacity
					|| color.r != baseRed || color.g != baseGreen || color.b != baseBlue)
			{
				Color[] colors = command.colors;
				int	len = colors.Length;

				// scalarと色の合成
				TextureInfo txInfo = tInfo; 

				float tr = txInfo.r;
				float tg = txInfo.g;
				float tb = txInfo.b;

				// Alpha is base alpha times opacity, and RGB is base color times the slot's
				// texture tint. Example: baseRed 1 with tr 0.5 gives r 0.5.
				color.a = baseAlpha * opacity;
				color.r = baseRed	* tr;
				color.g = baseGreen	* tg;
				color.b = baseBlue	* tb;

				for (int i = 0; i < len; i++)
				{
					colors[i] = color;
				}
				mesh.colors = colors;
				isTextureColorDirty = false;
			}
		}

		/// <summary>
		/// Builds a dynamic mesh whose vertex count is vertexArray.Length / 2, so uvArray must be
		/// at least as long as vertexArray. Indices are widened from ushort to int. The color
		/// applies opacity to alpha but no texture tint.
		/// </summary>
		public Mesh createMesh(float[] vertexArray
				, float[] uvArray, ushort[] indexArray, float opacity, Color baseColor)
		{
			Mesh mesh = new Mesh();
			mesh.MarkDynamic();
			mesh.Optimize();

			Vector3[] vertices = new Vector3[vertexArray.Length / 2];

			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i].x = vertexArray[i * 2];
				vertices[i].y = vertexArray[i * 2 + 1];
			}

			updateZ(vertices);

			Vector2[] uvMap = new Vector2[vertexArray.Length / 2];

			for (int i = 0; i < uvMap.Length; i++) {
				uvMap [i].x = uvArray [i * 2];
				// Flips V to Unity's bottom-left UV origin. Example: v 0.25 becomes 0.75.
				uvMap [i].y = 1 - uvArray [i * 2 + 1];
			}

			int[] indices = new int[indexArray.Length];

			for (int i = 0; i < indexArray.Length; i++)
			{
				indices[i] = indexArray[i];
			}

			Color color = new Color(
				baseColor.r, baseColor.g, baseColor.b, baseColor.a * opacity);

			Color[] rgba = new Color[vertexArray.Length / 2];
			for (int i = 0; i < rgba.Length; i++)
			{
				rgba[i] = color;
			}

			mesh.vertices = vertices;
			mesh.triangles = indices;
			mesh.uv = uvMap;
			mesh.colors = rgba;

			return mesh;
		}

		/**
		 * ゲームオブジェクトの破壊
		 */
		internal void destroyGameObjects()
		{
			if (mainMaterial != null) {
				UnityEngine.Object.DestroyImmediate(mainMaterial);
			}
			if (convertMaterial != null) {
				UnityEngine.Object.DestroyImmediate(convertMaterial);
			}

			if (this.material != null)
			{
				UnityEngine.Object.DestroyImmediate(this.material);
			}
			if (this.mesh != null) {
				UnityEngine.Object.DestroyImmediate(this.mesh);
			}
		}

		/// <summary>
		/// Flattens every vertex to z = 0, since the source data carries only x and y.
		/// </summary>
		protected void updateZ (Vector3[] vertices) {
			int vLength = vertices.Length;
			for (int i = 0; i < vLength; i++)
			{
				vertices[i].z = 0;
			}
		}

		/// <summary>
		/// Clipping states 1, 2 and 4 and color group -1 always use the normal shader. The
		/// color-list shader is chosen only when the group has a non-null convert texture and
		/// convertMaterial exists; clipping state 3 can still use it.
		/// </summary>
		private int selectShaderType(DrawCommandBatchCustom batch) {
			// clipping
			if (batch.clippingProcess == 4
					|| batch.clippingProcess == 1
					|| batch.clippingProcess == 2) {
				return SHADER_TYPE_NORMAL;
			}

			// convert color
			if (batch.colorGroupNo == -1) {
				return SHADER_TYPE_NORMAL;
			}
			if (convertTextures.ContainsKey(batch.colorGroupNo) &&
					convertTextures [batch.colorGroupNo] != null &&
					convertMaterial != null) {
				return SHADER_TYPE_COLOR_LIST;
			}

			return SHADER_TYPE_NORMAL;
		}

		/// <summary>
		/// Runs after the model has issued its drawTexture calls for the frame. Batches with no
		/// commands or an out-of-range texture number are skipped.
		/// </summary>
		public void drawLast()
		{
			int n = batches.Count;
			for (int i = 0; i < n; i++)
			{
				DrawCommandBatchCustom batch = batches[i];
				if (batch.commands.Count == 0)
				{
					continue;
				}

				int textureNo = batch.textureNo;
				if (textures.Count <= textureNo) {
					continue;
				}

				Texture2D texture = textures[textureNo];

				int shaderType = selectShaderType (batch);
				if (shaderType == SHADER_TYPE_NORMAL) {
					material = mainMaterial;
					this.material.hideFlags = HideFlags.DontSave;

					material.SetTexture ("_MainTex", texture); 
				} else if (shaderType == SHADER_TYPE_COLOR_LIST) {
					material = convertMaterial;
					this.material.hideFlags = HideFlags.DontSave;

					material.SetTexture ("_MainTex", texture); 
					material.SetTexture ("_SubTex", convertTextures [batch.colorGroupNo]); 
				}

				material.hideFlags = HideFlags.DontSave;

				int pass = getShaderPass (shaderType, batch.colorType, batch.culling, batch.clippingProcess);
				// SetPass must come before DrawMeshNow, which draws with whichever material pass
				// was set last.
				material.SetPass (pass);

				mesh = batch.mesh;
				mesh.hideFlags = HideFlags.DontSave;
				// Replaces the batch mesh's contents with all its commands' meshes, each with an
				// identity transform, so a batch becomes one draw call.
				mesh.CombineMeshes(batch.getCombines());
				Graphics.DrawMeshNow(mesh, unityMatrix);
			}
		}

		/// <summary>
		/// Clipping states are checked before culling. Example: normal shader, clipping 0, culling
		/// true, colorType 2 gives pass 5; color list, culling false, clipping 3 gives pass 1.
		/// </summary>
		public static int getShaderPass (int shaderType, int colorType, bool culling, int clipping) {
			if (shaderType == SHADER_TYPE_NORMAL) {
				if (clipping == 4) {
					return 6;
				} else if (clipping == 1) {
					return 7;
				} else if (clipping == 2) {
					return 8;
				} else if (clipping == 3) {
					return 9;
				} else if (culling == false) {
					// select by color type.
					if (colorType == 0) {
						return 0;
					} else if (colorType == 1) {
						return 1;
					} else if (colorType == 2) {
						return 2;
					} else {
						return 0;
					}
				} else {
					// select by color type.
					if (colorType == 0) {
						return 3;
					} else if (colorType == 1) {
						return 4;
					} else if (colorType == 2) {
						return 5;
					} else {
						return 3;
					}
				}
			} else {
				if (culling == false) {
					// colorlist.
					if (clipping == 3) {
						return 1;
					} else {
						return 0;
					}
				} else {
					// colorlist and culling
					if (clipping == 3) {
						return 3;
					} else {
						return 2;
					}
				}
			}
		}
	}

	/// <summary>
	/// One per draw data: holds the CombineInstance whose mesh is drawn, plus working copies of its
	/// vertex and color arrays.
	/// </summary>
	class DrawCommandCustom
	{
		public string name;
		public CombineInstance combine;

		public int opacity = -1; 
		public Color color;

		public Vector3[] vertices;
		public Color[] colors;

		public DrawCommandCustom()
		{
			combine = new CombineInstance();
			combine.transform = Matrix4x4.identity;
			color.a = 0;
			opacity = -1;
		}

		/// <summary>
		/// Keeps the mesh's vertex and color arrays so updateMesh can change them in place and
		/// assign them back.
		/// </summary>
		public void setMesh(Mesh mesh)
		{
			this.combine.mesh = mesh;
			this.combine.mesh.hideFlags = HideFlags.DontSave;
			this.vertices = mesh.vertices;
			this.colors = mesh.colors;
		}

		public string ToString()
		{
			return string.Format("DrawCommand {0} opacity:{1} color{2}", name, opacity, color.ToString());
		}
	}

	/// <summary>
	/// A run of consecutive commands sharing texture, culling, color type, color group and clipping
	/// state.
	/// </summary>
	class DrawCommandBatchCustom
	{
		public Mesh mesh;

		public int textureNo = -1;
		public int colorGroupNo;
		public int clippingProcess = 0;

		public bool culling = false;
		public int colorType = 0;
		public List<DrawCommandCustom> commands;

		private CombineInstance[] combinesCache;

		public DrawCommandBatchCustom()
		{
			mesh = new Mesh();
			commands = new List<DrawCommandCustom>();
		}

		/// <summary>
		/// Reallocates only when the command count changes. CombineInstance is a struct, so each
		/// entry is a fresh copy of that command's combine.
		/// </summary>
		public CombineInstance[] getCombines()
		{
			int commandLength = this.commands.Count;
			int combinesLength;
			if (combinesCache == null)
			{
				combinesLength = 0;
			}
			else
			{
				combinesLength = combinesCache.Length;
			}

			if (commandLength != combinesLength)
			{
				this.combinesCache = new CombineInstance[commandLength];
			}

			for (int i = 0; i < commandLength; i++)
			{
				DrawCommandCustom command = commands[i];
				combinesCache[i] = command.combine;
			}

			return this.combinesCache;
		}

		/// <summary>
		/// The batch accepts a command only when all five state values match.
		/// </summary>
		public bool enableBatch(int nextTextureNo, bool nextCulling, int nextColorType, int nextColorGroupNo, int nextClippingProcess)
		{
			if (textureNo != nextTextureNo || culling != nextCulling
					|| colorType != nextColorType || colorGroupNo != nextColorGroupNo
					|| clippingProcess != nextClippingProcess)
			{
				return false;
			}
			return true;
		}

		public string toStringVerbose(int numTab = 0)
		{
			string str = string.Format("DrawCommandBatch texture:{0} colorGroupNo:{1} culling:{2} colorType:{3} clip:{4} length:{5}",
					textureNo, colorGroupNo, culling, colorType, clippingProcess,
					commands.Count);

			for (int i = 0; i < commands.Count; i++)
			{
				str += "\n\t";
				for (int j = 0; j < numTab; j++)
				{
					str += "\t";
				}
				str += commands[i].ToString();
			}

			return str;
		}
	}
}

// Stand-in for the Live2D Cubism 2 sample framework's LAppModelProxy: the component on the Live2D canvas that owns
// one LAppModel, loads the model named by `path` (no model file is read) and updates it every frame.
// Visibility is held; drawing draws nothing (see Live2DModelUnity). Touch and Stroke stand for the finger on the
// model (a hit area's name; the Player's `call`), handed to the model's touch entry as the sample's input does.
using UnityEngine;

public class LAppModelProxy : MonoBehaviour
{
	public string path = "";

	private LAppModel model;
	private bool isVisible = true;

	void Awake()
	{
		live2d.Live2D.init();
		if (!string.IsNullOrEmpty(path))
		{
			GetModel().Load(path);
		}
	}

	void Update()
	{
		GetModel().update();
	}

	public LAppModel GetModel()
	{
		if (model == null)
		{
			model = new LAppModel();
		}
		return model;
	}

	/// <summary>
	/// モデルを読み込み直す(同じLAppModelに読み込むので、持たれているモデルはそのまま使える)
	/// </summary>
	public void loadModel(string path)
	{
		this.path = path;
		GetModel().Load(path);
	}

	/// <summary>
	/// アセットバンドルのモデルを読み込む(バンドルの中身は読まない)
	/// </summary>
	public void loadModelForAssetBundle(string path, AssetBundle assetBundle)
	{
		loadModel(path);
	}

	/// <summary>
	/// 指で触れて離す(当たり判定の名前: head, body, それ以外はその他の所)
	/// </summary>
	public void Touch(string hitArea)
	{
		GetModel().TouchesBegan(hitArea);
		GetModel().TouchesEnded();
	}

	/// <summary>
	/// 指でなでる(触れて動かして離す)
	/// </summary>
	public void Stroke(string hitArea)
	{
		GetModel().TouchesBegan(hitArea);
		GetModel().TouchesMoved(hitArea);
		GetModel().TouchesEnded();
	}

	public void SetVisible(bool visible)
	{
		isVisible = visible;
	}

	public void RenderMainCameraOnly()
	{
		if (isVisible)
		{
			GetModel().draw();
		}
	}
}

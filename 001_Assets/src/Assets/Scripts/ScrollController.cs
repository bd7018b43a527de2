using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 探索ログのスクロール
/// 探索のログ一覧に追加されたログを、ノードにして下に並べる
/// </summary>
public class ScrollController : MonoBehaviour
{
	[SerializeField]
	private ScrollRect _scrollRect;

	/// <summary>
	/// ノードを並べる親
	/// </summary>
	[SerializeField]
	private RectTransform _content;

	/// <summary>
	/// ログノードの元
	/// </summary>
	[SerializeField]
	private LogNode _logNodePrefab;

	/// <summary>
	/// 探索のログ一覧（探索側が追加していく）
	/// </summary>
	private List<QuestLog> _questLogs;

	private readonly List<LogNode> _nodes = new List<LogNode>();

	/// <summary>
	/// 表示しているノードの数
	/// </summary>
	public int NodeCount
	{
		get { return _nodes.Count; }
	}

	/// <summary>
	/// 探索のログ一覧を表示する
	/// </summary>
	public void Initialize(List<QuestLog> questLogs)
	{
		foreach (var node in _nodes)
		{
			Destroy(node.gameObject);
		}
		_nodes.Clear();

		_questLogs = questLogs;
		AddNode();
		ScrollToBottom();
	}

	/// <summary>
	/// まだノードにしていないログをノードにする
	/// </summary>
	public void AddNode()
	{
		while (_nodes.Count < _questLogs.Count)
		{
			var node = (LogNode)Instantiate(_logNodePrefab);
			node.transform.SetParent(_content, false);
			node.gameObject.SetActive(true);
			node.Initialize(_questLogs[_nodes.Count]);
			_nodes.Add(node);
		}
	}

	/// <summary>
	/// 一番下（最新のログ）までスクロールする
	/// </summary>
	public void ScrollToBottom()
	{
		Canvas.ForceUpdateCanvases();
		_scrollRect.verticalNormalizedPosition = 0f;
	}
}

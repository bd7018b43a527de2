namespace DBDefinitions
{
	/// <summary>
	/// チュートリアル進捗更新（Player/updateTutorialProgress）の skip に渡す値。
	/// 1 はチュートリアルのスキップ（終了）なので、進めるだけのものは 0。
	/// </summary>
	public enum TutorialProgress
	{
		// フッターのクエストボタンからクエスト選択へ（1 段階進める）
		QUEST = 0,
	}
}

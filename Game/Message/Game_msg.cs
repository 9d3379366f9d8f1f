namespace Message
{
	// ExcelMessageDataを見て記述する.
	/// <summary>
	/// Numbered from 0 like Common_msg, so it is a separate index space and must match its own
	/// message data in order.
	/// </summary>
	public enum Game_msg {
		
		GAME_TITLE                                 	, // ゲームタイトル
		SNS_HASH_TAG                               	, // SNSハッシュタグ
		ANDROID_URL                                	, // AndroidのURL
		APPSTORE_URL                               	, // AppleのストアのURL
		COMMON_SNS_MSG                             	, // 基本のSNS共通のツイート
		RESULT_SNS_00_MSG                           , // リザルト画面からツイート
		RESULT_SNS_01_MSG                           , // ゲームオーバーからツイート
		RESULT_SNS_02_MSG                           , // タイトルからツイート
		UNIT											, // 機
		BP												, // 割

		TUTORIAL_00										, // チュートリアル: No.1
		TUTORIAL_01										, // チュートリアル: No.2
		TUTORIAL_02										, // チュートリアル: No.3
		TUTORIAL_03										, // チュートリアル: No.4
		TUTORIAL_04										, // チュートリアル: No.5
		TUTORIAL_05										, // チュートリアル: No.6
		HELP_00											, // ヘルプ: 建物破壊
		HELP_01											, // ヘルプ: 生き残った住人
		HELP_02											, // ヘルプ: 避難完了
		HELP_03											, // ヘルプ: 残り時間
		HINT_SHARE					                  	, // ヒント: シェア
		HINT_INSTALL			               			, // ヒント: インストールの依頼
		HINT_REVIEW			                   			, // ヒント: レビューの依頼
		REMIND							               	, // キャラクター解放の通知

		TANK											, // タンク
		VICTORY											, // ミッションを達成しました!
		MULTI_ITEM_GET									, // 複数アイテム獲得
		SNS_HONOR										, // 名誉のオーナー
		LAUNCH											, // 発進!!

		RESUCUED										, // 避難数

		TOTAL_BP										, // 収益
		SCORE											, // 得点
		/// <summary>
		/// Common_msg also has a BONUS; the two live in different enums and have different values.
		/// </summary>
		BONUS											, // ボーナス
		MISSION_0										, // ミッション0.
		MISSION_1										, // ミッション1.
		MISSION_2										, // ミッション2.

		LEFT_0											, // 残り
		LEFT_1											, // カバン
		LEFT_2											, // ペット

		HELIPORT										, // ヘリポート
		CURRENT_RESCUE									, // 現在の避難数
		NOT_RESCUED										, // 未

		SUCCESS_RESCUE									, // を避難させました
		HURRYUP											, // 早く!

		/// <summary>
		/// Must stay last so its value equals the number of game message keys.
		/// </summary>
		MAX_NUM											, // このEnumの数
				
};
}

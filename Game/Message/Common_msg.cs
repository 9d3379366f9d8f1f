namespace Message
{
	// MessageDataに登録する共通メッセージ定義.
	// ExcelMessageDataを見て記述する.
	/// <summary>
	/// Values run from 0 in declaration order and must follow the rows of the message data in
	/// the same order; inserting, removing or reordering a key shifts every later key onto
	/// another text.
	/// </summary>
	public enum Common_msg {
		
		GAMESTART										, // ゲームスタート
		STAGECLEAR										, // ステージクリア
		RECOMMENDAPP									, // おすすめ.
		MENU											, // メニュー
		RETRY											, // リトライ
		STAGESELECT										, // ステージ選択
		TO_TITLE										, // タイトルに戻る
		TO_ROBBY										, // ロビーに戻る

		/// <summary>
		/// The text is a format for a rank number, such as turning 51 into its ranked form.
		/// </summary>
		RANKING_RANK                                    , // フォーマット 51位
		RANKING_TOPRANK                                 , // フォーマット 1位
		RANKING_WEEKLY                                  , // ウィークリーランキング

		BUTTONRANKING_REQ_TEXT                          , // 「ご自身のランキングを確認できます」

		UI_RANKPOINT                                    , // 得点. こちらの名称に統一していきます.

		RANKING_USER_NAME_ERROR_TITLE                   , // ユーザー名変更エラーのタイトル
		RANKING_USER_NAME_ERROR_MESSAGE                 , // ユーザー名変更エラーメッセージ
		RANKING_USER_NAME_ERROR_BUTTONCAPTION           , // ユーザー名変更エラーボタンのキャプション
		RANKING_NETWORK_ERROR_TITLE                     , // ネットワークエラーのタイトル
		RANKING_NETWORK_ERROR_MESSAGE                   , // ネットワークエラーメッセージ
		RANKING                                         , // ランキング
		BEST_SCORE                                      , // ベストスコア
		RANK                                            , // 順位
		PEOPLE                                          , // 人
		NAME                                            , // ユーザー名
		BUTTON_OK                                       , // OKボタン
		BUTTON_CANCEL                                   , // cancelボタン
		REGISTER_RANKING_CAPTION                        ,// ID登録画面(title/title)
		REGISTER_RANKING_INPUT_NAME                     ,// ID登録画面(display text)
		REGISTER_RANKING_DESCRIPTION_1                  ,// ID登録画面(description text)
		REGISTER_RANKING_DESCRIPTION_2                  ,// ID登録画面(description text)
		ALERT_RANKING_NAME                              ,// 名前入力エラー

		/// <summary>
		/// The landscape keys sit after the portrait ones, so adding a key earlier in the list also
		/// shifts these.
		/// </summary>
		REGISTER_RANKING_INPUT_NAME_LANDSCAPE           ,// ID登録画面(display text)
		REGISTER_RANKING_DESCRIPTION_1_LANDSCAPE        ,// ID登録画面(description text)
		ALERT_RANKING_NAME_LANDSCAPE                    ,// 名前入力エラー

		RANKING_OUT_OF_RANK                             ,//100位以内に入れませんでした。もう一度挑戦しましょう！

		WEBVIEW_BACK                                    , //戻る
		PRIVACY_POLICY                                  , // プライバシーポリシー
		/// <summary>
		/// Looked up like other messages, so a line break can come from the message data.
		/// </summary>
		LINE_FEED                                       ,// 改行文字

		ACHIEVEMENT_TITLE                               , //実績解除ダイアログタイトル
		ACHIEVEMENT_BUTTONCAPTION                       , //実績解除ダイアログボタンキャプション
		ACHIEVEMENT_MESSAGE                             , //実績解除ダイアログメッセージ
		ACHIEVEMENT_MESSAGE_IOS                         , //実績解除ダイアログメッセージ（iOS用）

		GAMEOVER                                        , // GAME OVER
		SOUND                                           , // サウンド

		HOWTO											, // 操作説明
		SNS_BOAST										, // 自慢しよう!
		SNS_TWITTER										, // Twitter
		SNS_GOOGLE_PLUS									, // GooglePlus
		SNS_WHATS_APP									, // What`s App 
		SNS_LINE										, // Line
		SNS_FACEBOOK									, // Facebook
		SNS_REWARD										, // いつでもカバンを回収しよう!

		RESULT											, // リザルト
		CHARACTER										, // キャラクター
		CHANGE_CHARACTER								, // キャラを変更しよう!
		LEVEL											, // レベル
		LEVEL_UP										, // レベルアップを目指そう!
		UPGRADE											, // アップグレード
		PURCHASE										, // 購入する
		RELEASE											, // 解放する
		PURCHASED										, // 解放済み
		STATUS											, // ステータス
		PURCHASE_MESSAGE								, // 購入してアップグレード
		RELEASE_MESSAGE									, // 解放してアイテムゲット
		LVUP_MESSAGE									, // レベルアップ
		CLOSE											, // 閉じる
		BONUS											, // ボーナス
		SPEED											, // スピード
		SETTING											, // せってぇいっ!
		COMMON_CHAR										, // 共通
		PAUSE											, // ポーズ
		SE												, // SEの
		

		/// <summary>
		/// Must stay last; with values counted from 0 it equals the number of keys before it and
		/// can size the message table.
		/// </summary>
		MAX_NUM											, // このEnumの数
		
	};
}

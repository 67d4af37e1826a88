/*
 * Runs wait commands from a script line in two stages. On the first call with the line active it
 * sets up the wait, marks the line check and returns 0. Later calls in check return 0 until the
 * wait is over, and then the line is marked end. TAP waits through the shared keyPushWait value,
 * which OnScreenTap changes from 1 to 2 when the screen is tapped.
 */
using lorriMex;
using UnityEngine;

public class ScpFuncWit
{
	public int func(ScpCopyData scp_data, int line_pos)
	{
		var line = scp_data.line[line_pos];

		// 実行位置(リスト内)をセットして、型以降に進める
		int listPos = line.listPos;
		line.listPos += 2;

		// シナリオタイプ
		string lineType = line.list[line.listPos];
		line.listPos++;

		switch (lineType)
		{
			case "TIME":
				{
					int num = ScpManager.I.GetParam(line);
					line.listPos++;
					// Rewinds so the next call re-reads the same command and parameter.
					line.listPos = listPos;

					// ここまで進んだら状態を更新する
					if (line.state == eScpLineState.active)
					{
						// Converts milliseconds to seconds, so 500 gives 0.5, counted down by the
						// frame delta below; that is about 30 frames at 60 frames per second.
						ScpManager.I.waitRealTime = (float)num / 1000f;

						// 状態の更新
						line.state = eScpLineState.check;
						return 0;
					}
					// 状態がチェックなら待ち時間が残っている間は進ませない
					else if (line.state == eScpLineState.check)
					{
						ScpManager.I.waitRealTime -= Time.deltaTime;
						if (ScpManager.I.waitRealTime > 0f)
						{
							return 0;
						}
					}

					break;
				}

			case "MOV_CHARA":
				{
					// キャラの識別名
					string charaLabel = line.list[line.listPos];
					line.listPos++;

					// Rewinds so later calls re-read the character label, then waits one call in
					// check before polling whether that character is still moving.
					line.listPos = listPos;

					// ここまで進んだら状態を更新する
					if (line.state == eScpLineState.active)
					{
						// 状態の更新
						line.state = eScpLineState.check;
						return 0;
					}
					// 状態がチェックならモデルの移動が終わっていれば次にすすめるようにする
					else if (line.state == eScpLineState.check && ScpManager.I.GetCharaInfo(charaLabel).isMoveing())
					{
						return 0;
					}

					break;
				}

			case "TAP":
				{
					line.listPos = listPos;

					// ここまで進んだら状態を更新する
					if (line.state == eScpLineState.active)
					{
						// 待つ間キー送りを禁止しておく
						ScpManager.I.keyPushWait = 1;

						// OnScreenTap is handed over as the tap callback, and until it sets
						// keyPushWait to 2 the check branch below keeps returning 0.
						ScpMessageWindowManager.I.TapWaitStart(this.OnScreenTap);

						// 状態の更新
						line.state = eScpLineState.check;
						return 0;
					}
					else if (line.state == eScpLineState.check && ScpManager.I.keyPushWait == 1)
					{
						return 0;
					}
					break;
				}
			default:
				{
					Debug.LogError("NONE define wit type::" + lineType);
					break;
				}
		}

		// 状態の更新
		line.state = eScpLineState.end;

		return 0;
	}

	/// <summary>
	/// Acts only while a tap wait is active, so taps at other times are ignored; setting the value
	/// to 2 lets the TAP check pass on the next call.
	/// </summary>
	public void OnScreenTap()
	{
		// 待っているとき
		if (ScpManager.I.keyPushWait == 1)
		{
			// 待ち終了
			ScpManager.I.keyPushWait = 2;

			// SE再生
			SoundManager.I.PlaySE(15, false);

			ScpMessageWindowManager.I.TapWaitEnd();
		}
	}
}

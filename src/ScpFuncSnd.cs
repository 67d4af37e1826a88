/*
 * Runs one sound command from a script line. It reads the command name two tokens past the line's
 * position, looks up any sound name in the spreadsheet tables and calls the sound manager. The
 * line is always marked end in the same call.
 */
using lorriMex;
using UnityEngine;

public class ScpFuncSnd
{
	public int func(ScpCopyData scp_data, int line_pos)
	{
		var line = scp_data.line[line_pos];

		// 実行位置(リスト内)をセットして、型以降に進める
		line.listPos += 2;

		// シナリオタイプ
		string lineType = line.list[line.listPos];
		line.listPos++;

		switch (lineType)
		{
			case "BGM":
				{
					BGMFile DataBGMFile = ExcelDBController.GetDataBGMFile(line.list[line.listPos]);
					
					// DS stories start the track at point 0 and all others at point 1; BGM_EX
					// instead takes this value from its own parameter.
					int dspoketStartPoint = GlobalParam.I.s.StoryType == eStoryType.DS ? 0 : 1;

					SoundManager.I.PlayBGM((int)DataBGMFile.BGMFileLabel, dspoketStartPoint, 0.5f);
					break;
				}
			case "BGM_EX":
			{
				string songName = line.list[line.listPos];
				line.listPos++;
				int num = ScpManager.I.GetParam(line);
				line.listPos++;

				BGMFile DataBGMFile = ExcelDBController.GetDataBGMFile(songName);

				SoundManager.I.PlayBGM((int)DataBGMFile.BGMFileLabel, num, 0.5f);

				break;
			}
			case "BGM_STOP":
			{
				int num = ScpManager.I.GetParam(line);
				line.listPos++;

				// The parameter is in milliseconds, so 1500 gives a 1.5 second stop.
				SoundManager.I.StopBGM(num / 1000f);

				break;
			}
			case "SE":
			{
				SEFile DataSEFile = ExcelDBController.GetDataSEFile(line.list[line.listPos]);
				SoundManager.I.PlaySE((int)DataSEFile.SEFileLabel);
				break;
			}
			case "SE_PITCH":
			{
				SEFile DataSEFile = ExcelDBController.GetDataSEFile(line.list[line.listPos]);
				SoundManager.I.PlaySE((int)DataSEFile.SEFileLabel, true);
				break;
			}
				
			case "JIN":
			{
				//シナリオのみで使用しているジングル用SE再生処理
				SEFile DataSEFile = ExcelDBController.GetDataSEFile(line.list[line.listPos]);
				SoundManager.I.PlayJingle((int)DataSEFile.SEFileLabel);
				break;
			}
				
			case "BGM_VOL":
			{
				int num = ScpManager.I.GetParam(line);
				line.listPos++;

				// The parameter is a percentage, so 80 sets a volume of 0.8.
				SoundManager.I.SetSystemBGMVolume(num / 100f);

				break;
			}
				
			default:
				{
					Debug.LogError("NONE define snd type::" + lineType);
					break;
				}
		}

		// 状態の更新
		line.state = eScpLineState.end;

		return 0;
	}
}

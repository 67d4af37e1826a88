/*
 * Runs the map event and map object commands of the script interpreter. Each command finishes in
 * one call, reading its arguments left to right as listPos advances, and the line is always marked
 * end. Events are MapEventInfo entries kept in both GlobalParam.MapEventList and
 * ScpManager.eventList; CREATE_EVENT adds to both and DELETE_EVENT removes from both. Map objects
 * are found by name through the battle's controller lookup, and a missing one is ignored.
 */
using UnityEngine;
using lorriMex;

/// <summary>
/// オブジェクトシステムコマンド
/// </summary>
public class ScpFuncObj
{
	/// <summary>
	/// オブジェクトシステムコマンド
	/// </summary>
	public int func(ScpCopyData scp_data, int line_pos)
	{
		ScpLineData line = scp_data.line[line_pos];

		line.listPos += 2;
		string _S = line.list[line.listPos];
		line.listPos++;

		switch (_S)
		{
			case "CREATE_EVENT":
				//[CREATE_EVENT,event_02,1,1,UP]
				{
					string name = line.list[line.listPos];
					line.listPos++;

					// GetParam reads the value at the current cursor, and the caller advances past
					// it.
					int x = ScpManager.I.GetParam(line);
					line.listPos++;

					int y = ScpManager.I.GetParam(line);
					line.listPos++;

					string direct = line.list[line.listPos];
					line.listPos++;

					MapEvent dat = ExcelDBController.GetDataMapEvent(name);

					// The direction defaults to the event's table value; only the exact words UP,
					// DOWN, LEFT or RIGHT override it.
					eDirect _direct = dat.Direct;
					if (direct == "UP") { _direct = eDirect.U; }
					if (direct == "DOWN") { _direct = eDirect.D; }
					if (direct == "LEFT") { _direct = eDirect.L; }
					if (direct == "RIGHT") { _direct = eDirect.R; }

					// Each created event is built with -1 as its first constructor argument.
					MapEventInfo obj = new MapEventInfo(-1, dat.MapEventLabel);
					obj.CreateObject(Scene_Battle_Behaviour.R.mapChara.transform);
					obj.SetPosition(x, y, _direct);

					RLib.AddEx<MapEventInfo>(GlobalParam.I.MapEventList, obj);
					RLib.AddEx<MapEventInfo>(ScpManager.I.eventList, obj);
				}
				break;

			case "DELETE_EVENT":
				//[DELETE_EVENT,event_02,1,1]
				{
					// The event name argument is skipped; removal is by tile and the name in the
					// example is not used for matching.
					line.listPos++;

					// The event name argument is skipped; removal is by tile, and the name is not
					// used for matching.
					int x = ScpManager.I.GetParam(line);
					line.listPos++;

					int y = ScpManager.I.GetParam(line);
					line.listPos++;

					for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
					{
						MapEventInfo _at = GlobalParam.I.MapEventList[i];
						if (_at.x == x && _at.y == y)
						{
							_at.Destroy();
							GlobalParam.I.MapEventList.Remove(_at);
							ScpManager.I.eventList.Remove(_at);
							// Steps back after a removal so the element that moved into this slot
							// is checked too. For example, with matches at 2 and 3, removing 2
							// shifts 3 into slot 2, and i-- then i++ checks slot 2 again, so every
							// event on the tile goes.
							i--;
						}
					}
				}
				break;

			case "EVENT_OPEN":
				//[EVENT_OPEN,event_02,TRUE]
				{
					string name = line.list[line.listPos];
					line.listPos++;

					string flag = line.list[line.listPos];
					line.listPos++;
					bool bFlag = (flag == "TRUE");

					for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
					{
						MapEventInfo _at = GlobalParam.I.MapEventList[i];
						// Matches on the label's string form, so every event with that label is
						// affected.
						if (_at.label.ToString() == name)
						{
							_at.SetOpen(bFlag, true);
						}
					}
				}
				break;

			case "OBJE_OPEN":
				//[OBJE_OPEN,mapobj_sample_01,FALSE]
				{
					string name = line.list[line.listPos];
					line.listPos++;

					string flag = line.list[line.listPos];
					line.listPos++;

					MapObjectController controller = Scene_Battle_Behaviour.R.battle.GetMapObjectController(name);
					if (controller != null)
					{
						controller.SetOpen(flag == "TRUE", true);
					}
				}
				break;

			case "EVENT_TRIGGER":
				//[EVENT_TRIGGER,sample_trg_02,TRUE]
				{
					string name = line.list[line.listPos];
					line.listPos++;

					string flag = line.list[line.listPos];
					line.listPos++;

					for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
					{
						MapEventInfo _at = GlobalParam.I.MapEventList[i];
						if (_at.label.ToString() == name)
						{
							// The same call as in EVENT_OPEN, but with false as its second
							// argument.
							_at.SetOpen(flag == "TRUE", false);
						}
					}
				}
				break;

			case "OBJE_TRIGGER":
				//[OBJE_TRIGGER,mapobj_sample_01,FALSE]
				{
					string name = line.list[line.listPos];
					line.listPos++;

					string flag = line.list[line.listPos];
					line.listPos++;

					MapObjectController controller = Scene_Battle_Behaviour.R.battle.GetMapObjectController(name);
					if (controller != null)
					{
						controller.SetOpen(flag == "TRUE", false);
					}
				}
				break;

			case "OBJE_ACTIVE":
				//[OBJE_ACTIVE,mapobj_sample_01,FALSE]
				{
					string name = line.list[line.listPos];
					line.listPos++;

					string flag = line.list[line.listPos];
					line.listPos++;

					MapObjectController controller = Scene_Battle_Behaviour.R.battle.GetMapObjectController(name);
					if (controller != null)
					{
						// Only the exact token "TRUE" activates the object; any other value
						// deactivates it.
						RLib.SetSelfActive(controller.gameObject, flag == "TRUE");
					}
				}
				break;

			default:
				// An unknown command word is logged, and the line still ends.
				Debug.LogError("NONE define map type::" + _S);
				break;
		}

		// パラメータから終了判定
		line.state = eScpLineState.end;

		return 0;
	}
}

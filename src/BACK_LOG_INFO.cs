/// <summary>
/// Holds one backlog entry in one of two forms: a plain line in message4, with message3 and
/// message3Name null, or a named line in message3 and message3Name, with message4 null. The first
/// two constructors build the plain form, the first with faceID -1. The third builds the named form
/// and always sets line_enable to true.
/// </summary>
[System.Serializable]
public class BACK_LOG_INFO
{
	public int			faceID;			//フェイスID -1なら表示しない
	public string		message4;		//バックログで使うセリフその４ ここにセリフが入っていたらflase 名前付きならnull
	public string		message3Name;	//バックログで使うセリフその３の名前 これがnullならmessage4を使用；名前無しならセリフをここにコメントのみの場合は名前をnull
	public string		message3;		//バックログで使うセリフその３
	public bool			line_enable;	//改行をするかどうか

	public BACK_LOG_INFO(string message, bool use_line)
	{
		faceID = -1;
		message4 = message;
		message3 = null;
		message3Name = null;
		line_enable = use_line;
	}

	public BACK_LOG_INFO(int face_id, string message, bool use_line)
	{
		faceID = face_id;
		message4 = message;
		message3 = null;
		message3Name = null;
		line_enable = use_line;
	}

	public BACK_LOG_INFO(int face_id, string name_str, string message)
	{
		faceID = face_id;
		message4 = null;
		message3 = message;
		message3Name = name_str;
		line_enable = true;
	}
}

/*
 * Holds read-only settings for one sound: an ID, two file names, editor asset paths built from
 * those names, loop and multiple-play flags, and a volume. The default constructor gives ID -1,
 * empty strings, false flags and zero volume. The other two constructors chain to it, so any field
 * they don't set keeps those defaults. The constructor used decides whether the editor paths point
 * under the BGM folder or the SE folder.
 */
namespace lorriMex
{
	public class SoundInfo
	{
		private int m_FileID;

		private string m_FilePath1;

		private string m_FilePath2;

		private string m_EditorPath1;

		private string m_EditorPath2;

		private bool m_Loop;

		private bool m_MultipleAfter;

		private bool m_MultipleSkip;

		private float m_Volume;

		public int SoundID => m_FileID;

		public string FilePath1 => m_FilePath1;

		public string FilePath2 => m_FilePath2;

		public string EditorPath1 => m_EditorPath1;

		public string EditorPath2 => m_EditorPath2;

		public bool IsLoop => m_Loop;

		public bool MultipleAfter => m_MultipleAfter;

		public bool MultipleSkip => m_MultipleSkip;

		public float Volume => m_Volume;

		public SoundInfo()
		{
			m_FileID = -1;
			m_FilePath1 = "";
			m_FilePath2 = "";
			m_EditorPath1 = "";
			m_EditorPath2 = "";
			m_Loop = false;
			m_MultipleAfter = false;
			m_MultipleSkip = false;
			m_Volume = 0f;
		}

		/// <summary>
		/// This five-argument form builds editor paths under the BGM folder, so a name "title"
		/// becomes Assets/AssetBundle/sound/BGM/title.wav; both multiple flags stay false.
		/// </summary>
		public SoundInfo(int inFileID, string inFilePath1, string inFilePath2, float inVolume, bool inIsLoop)
			: this()
		{
			m_FileID = inFileID;
			m_FilePath1 = inFilePath1;
			m_FilePath2 = inFilePath2;
			m_EditorPath1 = "Assets/AssetBundle/sound/BGM/" + inFilePath1 + ".wav";
			m_EditorPath2 = "Assets/AssetBundle/sound/BGM/" + inFilePath2 + ".wav";
			m_Loop = inIsLoop;
			m_Volume = inVolume;
		}

		public SoundInfo(int inFileID, string inFilePath1, string inFilePath2, float inVolume, bool inIsLoop, bool inMultipleAfter, bool inMultipleSkip)
			: this()
		{
			m_FileID = inFileID;
			m_FilePath1 = inFilePath1;
			m_FilePath2 = inFilePath2;
			m_EditorPath1 = "Assets/AssetBundle/sound/SE/" + inFilePath1 + ".wav";
			m_EditorPath2 = "Assets/AssetBundle/sound/SE/" + inFilePath2 + ".wav";
			m_Loop = inIsLoop;
			m_MultipleAfter = inMultipleAfter;
			m_MultipleSkip = inMultipleSkip;
			m_Volume = inVolume;
		}
	}
}

/// <summary>
/// eWorldMapSeq as the sequence ID under which Scene_WorldMap_Behaviour.SEQ registers and changes
/// its sequences.
/// </summary>
public static class eWorldMapSeqExtension
{
	public static int Id(this eWorldMapSeq self)
	{
		return (int)self;
	}
}

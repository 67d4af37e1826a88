/*
 * Pairs a sequence with the id and name that SeqManager searches by.
 */
namespace lorriMex
{
  public class SeqInfo
  {
    public int seqID;
    public string seqName;
    public SeqBase seq;

    public SeqInfo(SeqBase _seq, int _seqID, string _seq_name)
    {
      seqID = _seqID;
      seq = _seq;
      seqName = _seq_name;
    }
  }
}

/// <summary>
/// Twenty-one CHK_TBL entries numbered 0 to 20; MAX is 21, so it can size an array indexed by them.
/// </summary>
public enum eScpSystem
{
	CHK_TBL_LBL,
	CHK_TBL_SYS,
	CHK_TBL_IF,
	CHK_TBL_GO,
	CHK_TBL_FUNC1,
	CHK_TBL_FUNC2,
	CHK_TBL_ADD,
	CHK_TBL_SUB,
	CHK_TBL_MUL,
	CHK_TBL_DIV,
	CHK_TBL_ROBIG,
	CHK_TBL_LOBIG,
	CHK_TBL_NG,
	CHK_TBL_OK,
	CHK_TBL_SET,
	CHK_TBL_RBIG,
	CHK_TBL_LBIG,
	CHK_TBL_STACK1,
	CHK_TBL_STACK2,
	CHK_TBL_AND,
	CHK_TBL_OR,
	MAX,
}

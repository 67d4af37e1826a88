/// <summary>
/// Pages of the job info window, as selected on its page button; MAX is the page count.
/// </summary>
public enum eJobInfo_PageLabel
{
	PAGE_1,
	PAGE_2,
	PAGE_3,
	MAX,
}

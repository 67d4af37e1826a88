/*
 * Static hooks for an iOS version check and a review request.
 */
namespace lorriMex
{
  public static class CustomPlugin
  {
    public static bool isIOS10_3()
    {
      return false;
    }
    public static void RequestReview()
    {
    }     
  }
}

/*
 * Declares an empty class with no fields or methods.
 */
namespace MainApp
{
    public class AdPicInfo
    {
    }
}

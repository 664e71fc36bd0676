/*
 * Wraps string.IsNullOrEmpty: true for null and for "".
 */
namespace TrackIt.Utility.Common
{
    public static class ValueUtility
    {
        public static bool IsEmptyOrNullString(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}

/*
 * Flag tests that convert both enum values to int and compare them with a bitwise AND.
 */
using System;

namespace ExtMethods
{
    //~ START ENUM_FLAG
    public static class EnumExtension
    {
        public static bool HasFlag(this Enum e, Enum flag)
        {
            int x = Convert.ToInt32(e);
            int y = Convert.ToInt32(flag);
            // A zero flag makes HasFlag true and HasAnyFlag false.
            return ((x & y) == y);
        }
        
        public static bool HasAnyFlag(this Enum e, Enum flag)
        {
            int x = Convert.ToInt32(e);
            int y = Convert.ToInt32(flag);
            return ((x & y) != 0);
        }
    }
    //~ END ENUM_FLAG
}

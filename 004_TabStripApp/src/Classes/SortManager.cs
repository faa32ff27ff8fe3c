using System;

namespace TabStripApp.Classes
{
    static class SortManager
    {
        /// <summary>
        /// Reads each number as a long and sorts them in ascending order; a leading 0 is lost, so
        /// "09121234567" becomes 9121234567.
        /// </summary>
        public static long[] SortNumbers(string[] numbers)
        {
            long[] list = new long[numbers.Length];
            for (int i = 0; i < numbers.Length; i++)
                list[i] = long.Parse(numbers[i]);
            Array.Sort(list);
            return list;
        }
    }
}

/*
 * Formats local timestamps for log and console lines. Also converts between DateTime values and
 * Unix seconds split into two 32-bit halves, shifting by 32400 seconds (nine hours) in each
 * direction.
 */
#region Using Directives

using System;

#endregion

namespace SyncComicGlass.Util
{
    public class CommonUtil
    {
		public static string getTimestampString()
		{
			return (DateTime.Now).ToString("yyyy/MM/dd HH:mm:ss.fff");
		}
		
		public static void printStdout(string message)
		{
            Console.WriteLine(getTimestampString() + " " + message);
		}
		
		public static long convertDateTimeJstToUnixTotalSecondUtc(DateTime dt)
		{
			// The tick difference divided by 10,000,000 gives whole seconds since the 1970 epoch,
			// truncated toward zero and ignoring dt.Kind; a value nine hours after the epoch
			// returns 0.
			return ((dt.Ticks - (new DateTime(1970, 1, 1)).Ticks) / 10000000) - 32400;
		}

		public static uint [] convertDateTimeJstToUnixTotalSecondUtcHighLowValue(DateTime dt)
		{
			long value = (dt.Ticks - (new DateTime(1970, 1, 1)).Ticks) / 10000000;
			value = value - 32400;
			
			return convertLongToHighLowValue(value);
		}

        /// <summary>
        /// Long型の値から
        /// high値とlow値を取得
        /// </summary>
		public static uint [] convertLongToHighLowValueOLD(long value)
		{
			string highStr = "0";
			string lowStr = "0";
			uint [] ret = new uint[2];
			
			// Hex digits are split eight from the right, so 0x123456789 becomes high "01" and low
			// "23456789"; negative values give 16 two's-complement digits.
			string longStr = System.Convert.ToString(value, 16);
			
			if(longStr.Length > 8)
			{
				highStr = highStr + longStr.Substring(0, longStr.Length-8);
				lowStr = longStr.Substring(longStr.Length-8);
			}
			else
			{
				lowStr = longStr;
			}
			
			ret[0] = System.Convert.ToUInt32(lowStr, 16);
			ret[1] = System.Convert.ToUInt32(highStr, 16);
			
			return ret;
		}

		public static uint [] convertLongToHighLowValue(long value)
		{
			uint [] ret = new uint[2];
			
			// ret[0] is the low 32 bits and ret[1] the high bits after an arithmetic shift;
			// 0x100000005 gives [5, 1], and -1 gives [0xFFFFFFFF, 0xFFFFFFFF].
			ret[0] = (uint)(value & 0xffffffff);
			ret[1] = (uint)(value >> 32);
			
			return ret;
		}
		
        /// <summary>
        /// high値とlow値から
        /// DateTime型の値を取得
        /// </summary>
		public static DateTime convertUnixTotalSecondUtcToDateTimeJst(uint low, uint high)
		{				
			long longSec = convertHighLowValueToLong(low, high);
			longSec = longSec + 32400;
			DateTime ret = (new DateTime(1970, 1, 1)).AddSeconds(longSec);
			
			return ret;
		}
		
		/// <summary>
        /// high値とlow値から
        /// Long型の値を取得
        /// </summary>
		public static long convertHighLowValueToLongOLD(uint low, uint high)
		{
			string longStr = System.Convert.ToString(high, 16) + System.Convert.ToString(low, 16).PadLeft(8, '0');
			return System.Convert.ToInt64(longStr, 16);
		}
		
		public static long convertHighLowValueToLong(uint low, uint high)
		{
			// This reverses convertLongToHighLowValue: a high half of 0xFFFFFFFF shifted left
			// becomes a negative long, so [0xFFFFFFFF, 0xFFFFFFFF] adds back to -1.
			long value = low + (((long)high) << 32);
			
			return value;
		}
	}
}

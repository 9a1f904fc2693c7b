/*
 * Extension methods that read bits from a BitArray: a check that every bit equals a value, and
 * conversion of a bit run to a signed or unsigned integer. Both conversions treat the lowest index
 * as the least significant bit, building the number from the highest index down with one left
 * shift per bit.
 */
using System.Collections;

namespace ExtMethods
{
	public static class BitArrayExt
	{
        public static bool IsAll(this BitArray arr, bool bVal)
        {
            int maxLen = arr.Length;
            for(int i = 0; i < maxLen; ++i)
            {
                if(bVal != arr.Get(i))
                    return false;
            }

            return true;
        }

        public static int GetInt32(this BitArray arr, int idxFrom, int cnt)
        {
            OBDEZA.Dbg.Assert(cnt <= 32, "BitArrayExt.GetInt32: maximum 32 bits: {0}, {1}", idxFrom, cnt);
            int ret = 0;
            // Returns 0 for a count of 0 or less before arr[lastIdx] is read.
            if (cnt <= 0)
                return 0;
            // [idxFrom, idxFrom+cnt) 数据是 low idx to high idx，前面的才是低位
            // 尾巴是高位， 需要根据尾巴是1或0判断用补码还是原码
            int lastIdx = idxFrom + cnt - 1;
            bool bTailBit1 = arr[lastIdx];
            if (bTailBit1)
            {
                // 按补码计算
                for (int i = lastIdx - 1; i >= idxFrom; --i)
                {
                    // i 更大的比i更小的更高位
                    ret <<= 1;
                    if (!arr[i])
                        ret |= 1;
                }

                // Negative branch: the lower bits are inverted, then +1, then negated: 1,0,1 gives -3.
                ret += 1;
                ret = -ret;
            }
            else
            {
                // The sign bit is left out and the rest read as magnitude, so 1,1,0 gives 3.
                for (int i = lastIdx - 1; i >= idxFrom; --i)
                {
                    ret <<= 1;
                    if (arr[i])
                        ret |= 1;
                }
            }
            return ret;
        }

        public static uint GetUInt32(this BitArray arr, int idxFrom, int cnt)
        {
            OBDEZA.Dbg.Assert(cnt <= 32, "BitArrayExt.GetUInt32: maximum 32 bits: {0}, {1}", idxFrom, cnt);
            uint ret = 0;
            var lastIdx = idxFrom + cnt - 1;
            // The top bit counts as value here, so 1,0,1 gives 5.
            for (int i = lastIdx; i >= idxFrom; --i)
            {
                // i 更大的比i更小的更高位
                ret <<= 1;
                if (arr[i])
                    ret |= 1;
            }

            return ret;
        }
	}
}

/*
 * Extension helpers for lists: resizing and bulk appends, range filling, wrap-around indexing,
 * uniqueness, order and min/max checks, and random picking built on UnityEngine.Random. The random
 * subset pickers use selection sampling, taking each element with the chance of picks still needed
 * over elements still left. Chosen items keep their list order and are appended to a
 * caller-supplied output list that is never cleared. Temporary lists come from OBDEZA.Mem.New and
 * go back through OBDEZA.Mem.Del, cleared on both ends so they hold only the current call's items.
 */
using System.Collections.Generic;

namespace ExtMethods
{
    public static class  ListExt
    {

        /// <summary>
        /// Shrinks by cutting the tail or grows by appending default(T); a size equal to Count
        /// leaves the list untouched.
        /// </summary>
        public static void Resize<T>(this List<T> lst, int newsz)
        {
            int sz = lst.Count;
            if (sz > newsz)
            {
                lst.RemoveRange(newsz, (sz - newsz));
            }
            else if (sz < newsz)
            {
                for (int i = 0; i < (newsz - sz); i++)
                    lst.Add(default(T));
            }
        }

        /// <summary>
        /// Same as Resize, but each new slot gets its own new T() instead of default(T).
        /// </summary>
        public static void ResizeC<T>(this List<T> lst, int newsz) where T : class, new()
        {
            int sz = lst.Count;
            if (sz > newsz)
            {
                lst.RemoveRange(newsz, (sz - newsz));
            }
            else if (sz < newsz)
            {
                for (int i = 0; i < (newsz - sz); i++)
                    lst.Add(new T());
            }
        }

        /// <summary>
        /// Only ever grows; a list already at or above minSz is left alone.
        /// </summary>
        public static void EnsureSize<T>(this List<T> lst, int minSz)
        {
            if (lst.Count < minSz)
                lst.Resize(minSz);
        }

        /// <summary>
        /// Appends the params array in order; passing no values adds nothing.
        /// </summary>
        public static void AddMany<T>(this List<T> lst, params T[] objs)
        {
            for (int i = 0; i < objs.Length; i++)
                lst.Add(objs[i]);
        }

        public static void AddMulti<T>(this IList<T> lst, T v0, T v1)
        {
            lst.Add(v0);
            lst.Add(v1);
        }

        public static void AddMulti<T>(this IList<T> lst, T v0, T v1, T v2)
        {
            lst.Add(v0);
            lst.Add(v1);
            lst.Add(v2);
        }

        public static void AddMulti<T>(this IList<T> lst, T v0, T v1, T v2, T v3)
        {
            lst.Add(v0);
            lst.Add(v1);
            lst.Add(v2);
            lst.Add(v3);
        }

        public static void AddMulti<T>(this IList<T> lst, T v0, T v1, T v2, T v3, T v4)
        {
            lst.Add(v0);
            lst.Add(v1);
            lst.Add(v2);
            lst.Add(v3);
            lst.Add(v4);
        }

        public static void AddMulti<T>(this IList<T> lst, T v0, T v1, T v2, T v3, T v4, T v5)
        {
            lst.Add(v0);
            lst.Add(v1);
            lst.Add(v2);
            lst.Add(v3);
            lst.Add(v4);
            lst.Add(v5);
        }

        /// <summary>
        /// Copies from[idx] through from[idx + count - 1] onto the end; a count of 0 or less adds
        /// nothing.
        /// </summary>
        public static void AddRange<T>(this IList<T> lst, IList<T> from, int idx, int count)
        {
            for (int i = idx; i < (idx + count); ++i)
                lst.Add(from[i]);
        }

        /// <summary>
        /// Reads with wrap-around in both directions, and an empty list gives default(T) rather
        /// than indexing.
        /// </summary>
        public static T ExtGet<T>(this IList<T> lst, int idx) 
        {
            int cnt = lst.Count;
            if (cnt == 0)
                return default(T);

            if (idx < 0)
            {
                // For cnt 5, idx -1 becomes 4, while idx -5 becomes 5, which the next check wraps
                // to 0.
                idx = (idx % cnt) + cnt;
            }

            if (idx >= cnt)
                idx %= cnt;

            return lst[idx];
        }

        public static void AddRangeValue(this IList<int> lst, int from, int to)
        {
            // Replaces the contents with every integer from from to to inclusive, stepping up or
            // down, so 3 to 1 gives 3, 2, 1 and equal ends give a single value.
            lst.Clear();
            int incr = System.Math.Sign(to - from) ;
            int cur = from;
            lst.Add(cur);
            while (cur != to)
            {
                cur += incr;
                lst.Add(cur);
            }
        }

        public static void SetRangeValue(this IList<int> lst, int from, int to)
        {
            // The list must already hold exactly one slot per value, for example 4 slots for 2 to
            // 5; it is overwritten, not grown.
            int cnt = UnityEngine.Mathf.Abs(to - from) + 1;
            OBDEZA.Dbg.Assert(lst.Count == cnt, "SetRangeValue: length not match");

            int incr = System.Math.Sign(to - from);
            int cur = from;
            for (int i = 0; i < cnt; i++)
            {
                lst[i] = cur;
                cur += incr;
            }
        }

        public static void ShuffleList<T>(this IList<T> lst)
        {
            int lstSz = lst.Count;
            // Swaps each position with a random one at or after it; Random.Range with int
            // arguments excludes its upper bound, so randomIdx lies in [i, lstSz).
            for (int i = 0; i < lstSz; i++)
            {
                int randomIdx = UnityEngine.Random.Range(i, lstSz);
                if (randomIdx != i)
                {
                    T tmp = lst[i];
                    lst[i] = lst[randomIdx];
                    lst[randomIdx] = tmp;
                }
            }
        }

        static public void GenShuffledIntList(this List<int> toFillLst, int size)
        {
            // Earlier contents are dropped by AddRangeValue. For size 0 or less it still produces
            // 0 down to size - 1, e.g. 0, -1 for size 0, so the list is cleared afterwards and the
            // shuffle sees an empty list.
            toFillLst.AddRangeValue(0, size - 1);
            if (size <= 0) toFillLst.Clear();
            toFillLst.ShuffleList();
        }

        public static bool Contains<T>(this IList<T> lst, T o)
        {
            int cnt = lst.Count;
            for (int i = 0; i < cnt; i++)
            {
                // Compares with each element's own Equals and stops at the first match.
                if (lst[i].Equals(o)) return true;
            }
            return false;
        }

        public static void SetValue<T>(this IList<T> lst, int fromIdx, int sz, T v)
        {
            // Pads with default(T) up to fromIdx + sz first, so with Count 1, fromIdx 2 and sz 3,
            // four slots are added and indices 2 to 4 receive v.
            if (lst.Count < fromIdx + sz)
            {
                int maxIdx = fromIdx + sz;
                int oldSz  = lst.Count;
                for (int i = 0; i < maxIdx - oldSz; i++)
                    lst.Add(default(T));
            }

            for (int i = fromIdx; i < (fromIdx + sz); ++i)
                lst[i] = v;
        }

        public static void SetAllValue<T>(this IList<T> lst, T v)
        {
            int cnt = lst.Count;
            for (int i = 0; i < cnt; ++i)
                lst[i] = v;
        }


        public static void RandomGetElem<T>(this IList<T> lst, IList<T> outLst, int cnt)
        {
            OBDEZA.Dbg.Assert(lst.Count >= cnt, "RandomGetElem: not enough element in list: expect {0}, has {1}", cnt, lst.Count);

            var n = lst.Count;
            var m = cnt;

			// n counts elements not yet visited and m picks still needed; element i is taken with
			// chance m / n. With cnt of 0 or less nothing is taken and every element is visited.
			for (var i = 0; n > 0; i++)
			{
                //这里i的最大值如果达到int.maxValue也是不能选择超过int.maxValue个元素
				if (UnityEngine.Random.value < (float)m / n)
				{
                    outLst.Add( lst[i] );
                    --m;
					if (m <= 0)
						break;
				}
				--n;
			}
        }


        public static void RandomGetElem<T>(this IList<T> lst, IList<T> outLst, int cnt, System.Predicate<T> pred)
        {
            var lstTmp = OBDEZA.Mem.New<List<T>>();
            lstTmp.Clear();
            for (int i = 0; i < lst.Count; ++i)
            {
                if (pred(lst[i]))
                    lstTmp.Add(lst[i]);
            }
            // Asks for no more than the number of matches, which keeps the inner call's count
            // assertion satisfied.
            var lstSz = UnityEngine.Mathf.Min(cnt, lstTmp.Count);

            lstTmp.RandomGetElem(outLst, lstSz);

            lstTmp.Clear();
            OBDEZA.Mem.Del(lstTmp);
        }

        //从lst中随机的n个符合pred条件的元素中返回
        public static T RandomGetElem<T>(this IList<T> lst, System.Predicate<T> pred)
        {
            if (lst.Count <= 0)
                return default(T);

            //note：前三次可以尝试随机挑选，避免迭代整个列表
            int chooseTimeout = 3;
            for (int i = 0; i < chooseTimeout; ++i)
            {
                var el = lst.RandomGetElem();
                if (pred(el))
                    return el;
            }

            // Fallback after three misses: collect every match and pick one; with no match the
            // pooled list is empty and default(T) comes back.
            var lstTmp = OBDEZA.Mem.New<List<T>>();
            lstTmp.Clear();
            for (int i = 0; i < lst.Count; ++i)
            {
                if (pred(lst[i]))
                    lstTmp.Add(lst[i]);
            }

            var ret = lstTmp.RandomGetElem<T>();

            lstTmp.Clear();
            OBDEZA.Mem.Del(lstTmp);

            return ret;
        }

        public static T RandomGetElem<T>(this IList<T> lst)
        {
            var lstSz = lst.Count;
            if (lstSz == 0)
                return default(T);

            // The integer upper bound is exclusive, so every index from 0 to lstSz - 1 can come
            // out.
            int randIdx = UnityEngine.Random.Range(0, lstSz);
            return lst[randIdx];
        }

        public static T RandomGetElem<T>(this IList<T> lst, int rangeFrom, int rangeCnt)
        {
            OBDEZA.Dbg.Assert(rangeFrom < lst.Count, "IList.RandomGetElem: rangeFrom \"{0}\" >= count \"{1}\"", rangeFrom, lst.Count);
            // Clamps the window to the list end; with Count 10, rangeFrom 7 and rangeCnt 5,
            // rangeTo is 3 and the index falls in 7 to 9.
            var rangeTo = UnityEngine.Mathf.Min( rangeCnt, lst.Count - rangeFrom);

            int randIdx = UnityEngine.Random.Range(rangeFrom, rangeFrom + rangeTo);
            return lst[randIdx];
        }

        public static void RandomGetElem<T>(this IList<T> lst, IList<T> outLst, int chooseCnt, int rangeFrom, int rangeCnt)
        {
            OBDEZA.Dbg.Assert(rangeFrom < lst.Count, "IList.RandomGetElem: rangeFrom \"{0}\" >= count \"{1}\"", rangeFrom, lst.Count);
            var rangeTo = UnityEngine.Mathf.Min( rangeCnt, lst.Count - rangeFrom);
            OBDEZA.Dbg.Assert(chooseCnt <= rangeTo, "IList.RandomGetElem: need take {0}, but only {1}, range:<{2}, {3}>, listCount: {4}", 
                    chooseCnt, rangeTo, rangeFrom, rangeCnt, lst.Count);

            var n = rangeTo;
            var m = chooseCnt;

			// Same selection sampling as the plain overload, walking only the clamped window that
			// starts at rangeFrom.
			for (var i = 0; n > 0; i++)
			{
                //这里i的最大值如果达到int.maxValue也是不能选择超过int.maxValue个元素
				if (UnityEngine.Random.value < (float)m / n)
				{
                    outLst.Add( lst[rangeFrom + i] );
                    --m;
					if (m <= 0)
						break;
				}
				--n;
			}
        }

        public static T RandomGetElemByWeight<T>(this IList<T> lst, System.Func<T, float> weightFunc)
        {
            float weiTotal = 0;
            for (int i = 0; i < lst.Count; i++)
            {
                weiTotal += weightFunc(lst[i]);
            }

            float weiCur = 0;
            // Picks the first element whose running weight total reaches the random value; with
            // weights 1 and 3, a draw of 2.5 passes the first (1) and stops at the second (4).
            float randomWei = UnityEngine.Random.Range(0, weiTotal);
            for (int i = 0; i < lst.Count; i++)
            {
                var el = lst[i];
                weiCur += weightFunc(el);
                if (randomWei <= weiCur)
                {
                    return el;
                }
            }

            // Reached for example with an empty list, since the total is then 0 and neither loop
            // runs; default(T) is returned after logging.
            OBDEZA.Dbg.LogErr("ListExt.RandomGetElemByWeight: ain't be here: rand: {0}, total: {1}, lstCnt: {2}", randomWei, weiTotal, lst.Count);
            return default(T);

        }

        public static T Last<T>(this IList<T> lst)
        {
            // No empty check here; what an empty list does is left to its indexer.
            return lst[lst.Count - 1];
        }

        public static T First<T>(this IList<T> lst)
        {
            return lst[0];
        }

        public static T PopLast<T>(this IList<T> lst)
        {
            var ret = lst.Last();
            lst.RemoveAt(lst.Count - 1);
            return ret;
        }

        public static T PopFirst<T>(this IList<T> lst)
        {
            var ret = lst.First();
            // Removing index 0 shifts every later element down one slot.
            lst.RemoveAt(0);
            return ret;
        }

        public static void PushFirst<T>(this IList<T> lst, T o)
        {
            lst.Insert(0, o);
        }

        public static void PushLast<T>(this IList<T> lst, T o)
        {
            // Inserting at Count appends, the same as Add.
            lst.Insert(lst.Count, o);
        }

        public static bool IsEmpty<T>(this IList<T> lst)
        {
            return lst.Count == 0;
        }

        /// <summary>
        /// Linear membership test before adding; the result tells whether v was added.
        /// </summary>
        public static bool UniqAdd<T>(this IList<T> lst, T v)
        {
            if (lst.Contains(v)) return false;
            lst.Add(v);
            return true;
        }

        /// <summary>
        /// Each value is checked against the list as it grows, so duplicates inside src are added
        /// only once.
        /// </summary>
        public static void UniqAdd<T>(this IList<T> lst, IEnumerable<T> src)
        {
            foreach (var v in src)
            {
                if (!lst.Contains(v))
                    lst.Add(v);
            }
        }



        public static bool IsAllUnique<T>(this IList<T> lst, System.Comparison<T> comp)
        {
            var lstToCheck = OBDEZA.Mem.New<List<T>>();
            lstToCheck.Clear();

            // Works on a sorted copy so the caller's list keeps its order; after sorting, any
            // duplicates sit next to each other and one adjacent pass finds them. Lists of 0 or 1
            // items count as unique.
            lstToCheck.AddRange(lst);
            lstToCheck.Sort(comp);

            bool bUnique = true;
            for (int i = 0; i < lstToCheck.Count - 1; i++)
            {
                if (comp(lstToCheck[i], lstToCheck[i + 1]) == 0)
                {
                    bUnique = false;
                    break;
                }
            }

            lstToCheck.Clear();
            OBDEZA.Mem.Del(lstToCheck);
            return bUnique;
        }

        public static bool IsAllUnique<T>(this IList<T> lst) where T : System.IComparable<T>
        {
            var lstToCheck = OBDEZA.Mem.New<List<T>>();
            lstToCheck.Clear();

            lstToCheck.AddRange(lst);
            // Same check as the overload above, ordering by T's own CompareTo.
            lstToCheck.Sort();

            bool bUnique = true;
            for (int i = 0; i < lstToCheck.Count - 1; i++)
            {
                if (lstToCheck[i].CompareTo(lstToCheck[i + 1]) == 0)
                {
                    bUnique = false;
                    break;
                }
            }

            lstToCheck.Clear();
            OBDEZA.Mem.Del(lstToCheck);
            return bUnique;
        }

        public static void ReleaseAndClear<T>(this IList<T> lst) where T : OBDEZA.IRelease
        {
            // Every element is released before the list is emptied.
            for (int i = 0; i < lst.Count; i++)
                lst[i].Release();

            lst.Clear();
        }

        /// <summary>
        /// Accepts ascending or descending order with equal runs anywhere; the first unequal
        /// neighbour pair fixes the direction the rest must follow.
        /// </summary>
        public static bool IsSorted<T>(this IList<T> lst) where T : System.IComparable<T>
        {
            if(lst.Count < 2)
                return true;
            // 按正向来做compare基准
            int cmpRet = 0;
            bool bSort = true;
            int i;
            for (i = 0; i < lst.Count - 1; i++)
            {
                cmpRet =  lst[i].CompareTo(lst[i+1]);
                if(cmpRet != 0)
                {
                    // i moves past the pair that set the direction, so the loop below starts at
                    // the next pair; an all-equal list ends this loop at Count - 1, skips the
                    // check and returns true.
                    i++;
                    break;
                }
                //相等，继续跳话
            }

            //从现在起就必须是全部cmp == cmpRet才可以了
            while(i < lst.Count -1)
            {
                // Equal neighbours pass; otherwise the compare result's sign must match cmpRet's.
                int cmp = lst[i].CompareTo(lst[i+1]);
                // XOR of two ints is non-negative only when their sign bits match. For 3, 3, 1, 2
                // the pair 3, 1 sets a positive cmpRet, then 1, 2 gives a negative cmp and fails.
                bool bCurPass = cmp == 0 || (cmp ^ cmpRet) >= 0;
                if(!bCurPass)
                {
                    bSort = false;
                    break;
                }

                i++;
            }

            return bSort;
        }


        public static T MaxElem<T> (this IList<T> lst) where T : System.IComparable<T>
        {
            OBDEZA.Dbg.Assert(lst.Count > 0, "ListExt.Max : the list is empty");

            T maxObj = lst[0];
            for (int i = 1; i < lst.Count; ++i)
            {
                // Strict comparison keeps the earliest of equal maxima.
                if (maxObj.CompareTo(lst[i]) < 0)
                    maxObj = lst[i];
            }

            return maxObj;
        }

        public static T MaxElem<T, A>(this IList<T> lst, System.Func<T, A> selector) where A : System.IComparable<A>
        {
            OBDEZA.Dbg.Assert(lst.Count > 0, "ListExt.Max: the list is empty");

            T maxObj = lst[0];
            // The selector runs once per element and the winning key is cached; ties keep the
            // earliest element.
            A  maxValue = selector(maxObj);
            for(int i = 1; i < lst.Count; i++)
            {
                A curValue = selector(lst[i]);
                if(maxValue.CompareTo(curValue) < 0)
                {
                    maxObj = lst[i];
                    maxValue = curValue;
                }
            }
            return maxObj;
        }

        public static T MinElem<T>(this IList<T> lst) where T : System.IComparable<T>
        {
            OBDEZA.Dbg.Assert(lst.Count > 0, "ListExt.MinElem : the list is empty");
            var ret = lst[0];
            for (int i = 1; i < lst.Count; ++i)
            {
                // Strict comparison keeps the earliest of equal minima.
                if(ret.CompareTo(lst[i]) > 0)
                    ret = lst[i];
            }
            return ret;
        }

        public static T MinElem<T, A>(this IList<T> lst, System.Func<T, A> selector) where A : System.IComparable<A>
        {
            OBDEZA.Dbg.Assert(lst.Count > 0, "ListExt.MinElem: the list is empty");

            T minObj = lst[0];
            // Mirrors MaxElem with a selector, tracking the smallest key instead.
            A minValue = selector(minObj);
            for(int i = 1; i < lst.Count; ++i)
            {
                A curValue = selector(lst[i]);
                if(minValue.CompareTo(curValue) > 0)
                {
                    minObj = lst[i];
                    minValue = curValue;
                }
            }
            return minObj;
        }

    }

}

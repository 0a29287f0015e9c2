/*
 * Static helpers for random selection with UnityEngine.Random. Mix shuffles the indices of
 * mixlist, keeps numbags of them as the allowed kinds, then draws num elements from those kinds,
 * with each kind used at most hardlimit times. MixedIdx returns a shuffled list of 0 to n-1, and
 * printlist formats a list of ints.
 */
using System.Collections.Generic;
using UnityEngine;

public class CALTETIA_Mixer
{
    /// <summary>
    /// Per-kind cap shared by every Mix call.
    /// </summary>
    public static int hardlimit = 8;
    public static List<CALTETIA_Element> Mix(CALTETIA_Element[] mixlist, int num, int numbags)
    {
        List<CALTETIA_Element> _return = new List<CALTETIA_Element>(num);
        if(num==0||mixlist.Length==0)
        {
            return _return;
        }

        List<int> idxs = new List<int>(mixlist.Length);
        int next_idx;

        for (int i = 0; i < mixlist.Length; ++i)
        {
            idxs.Add(i);
        }

        // Each position is swapped with a random position anywhere in the list.
        for (int i = 0; i < idxs.Count; ++i)
        {
            next_idx = Random.Range(0, idxs.Count);
            int tmp = idxs[i];
            idxs[i] = idxs[next_idx];
            idxs[next_idx] = tmp;
        }
        // Keeps numbags of the shuffled indices; needs numbags no more than mixlist.Length.
        idxs.RemoveRange(numbags, idxs.Count - numbags);

        List<int> limits = new List<int>(idxs.Count);
        for (int i = 0; i < idxs.Count; ++i)
        {
            limits.Add(0);
        }
        // With num 20, numbags 2 and hardlimit 8 this is min(20, 16) - 1 = 15, so 16 elements are
        // drawn; numbags 0 gives -1 and an empty result.
        int remaining = System.Math.Min(num, idxs.Count * hardlimit) - 1;
        // Picks num items, or fewer when num exceeds kept kinds times hardlimit.
        while (remaining>=0)
        {
            next_idx = Random.Range(0, idxs.Count);
            // A kind at its cap is redrawn without counting, which ends because the total was
            // capped at kinds times hardlimit.
            if (limits[next_idx] < hardlimit)
            {
                _return.Add(mixlist[idxs[next_idx]]);
                --remaining;
                ++limits[next_idx];
            }
        }
        return _return;
    }
    public static void Swap(int i,int j)
    {
        int tmp = i;
        i = j;
        j = tmp;
    }
    public static List<int> MixedIdx(int items_in_list)
    {
        List<int> _list= new List<int>();
        for(int i=0;i<items_in_list;++i)
        {
            _list.Add(i);
        }
        for(int i=0;i<items_in_list;++i)
        {
            // Same swap-with-any-position shuffle as in Mix.
            int next = Random.Range(0, items_in_list);
            int tmp = _list[i];
            _list[i] = _list[next];
            _list[next]=tmp;
        }
        return _list;
    }
    public static string printlist(List<int> list)
    {
        // Each value gets a leading space, so [3, 1] gives " 3 1".
        string _return = "";
        foreach (int _r in list)
        {
            _return += " " + _r;
        }
        return _return;
    }
}

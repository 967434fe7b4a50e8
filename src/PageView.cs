/*
 * Pages a horizontal ScrollRect by setting its normalized position and reports the page index
 * through OnPageChanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 横向翻页:挂在 ScrollRect 同一物体上,content 的每个子物体是一页。PageTo 翻到某页并通知 OnPageChanged。
/// </summary>
public class PageView : MonoBehaviour
{
    //翻页回调,参数为页下标
    public Action<int> OnPageChanged;

    private ScrollRect _scrollRect;

    private void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
    }

    /// <summary>
    /// 翻到第 index 页(超出时取首页或末页);没有页时什么也不做。
    /// </summary>
    public void PageTo(int index)
    {
        int count = GetPageCount();
        if (count <= 0)
        {
            return;
        }
        // Pages map evenly onto 0..1: with 5 pages, index 3 gives 3/4 = 0.75, and index 9 clamps
        // to 4 and gives 1. A single page gives 0, which avoids dividing by zero. The callback
        // gets the clamped index.
        index = Mathf.Clamp(index, 0, count - 1);
        _scrollRect.horizontalNormalizedPosition = count > 1 ? (float)index / (count - 1) : 0f;
        OnPageChanged?.Invoke(index);
    }

    private int GetPageCount()
    {
        if (_scrollRect == null)
        {
            _scrollRect = GetComponent<ScrollRect>();
        }
        return _scrollRect.content != null ? _scrollRect.content.childCount : 0;
    }
}

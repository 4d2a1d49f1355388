using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll list whose rows come from a filler (a component implementing IContentFiller). The rows
/// are kept under content, one per item, in item order.
/// </summary>
public class ListScrollRect : MonoBehaviour
{
    public MonoBehaviour filler;
    public RectTransform content;

    private List<GameObject> rows = new List<GameObject>();
    private List<int> rowTypes = new List<int>();

    /// <summary>
    /// Refills the rows already shown, adds rows for new items and removes rows past the count. A
    /// row is handed back to the filler for reuse only while its item type is unchanged; from the
    /// first change on, the rows are made again so they stay in item order.
    /// </summary>
    public void RefreshContent()
    {
        IContentFiller _filler = (IContentFiller)filler;
        int count = _filler.GetItemCount();
        for (int i = 0; i < count; i++)
        {
            int type = _filler.GetItemType(i);
            if (i < rows.Count && rowTypes[i] != type)
            {
                RemoveRows(i);
            }
            if (i < rows.Count)
            {
                _filler.GetListItem(i, type, rows[i]);
                continue;
            }
            GameObject row = _filler.GetListItem(i, type, null);
            row.transform.SetParent(content, false);
            rows.Add(row);
            rowTypes.Add(type);
        }
        RemoveRows(count);
    }

    /// <summary>
    /// Drops every row and makes them all again.
    /// </summary>
    public void RebuildContent()
    {
        RemoveRows(0);
        RefreshContent();
    }

    private void RemoveRows(int from)
    {
        for (int i = rows.Count - 1; i >= from; i--)
        {
            Destroy(rows[i]);
            rows.RemoveAt(i);
            rowTypes.RemoveAt(i);
        }
    }
}

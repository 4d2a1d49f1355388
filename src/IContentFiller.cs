using UnityEngine;

/// <summary>
/// Supplies the rows of a ListScrollRect. GetListItem fills the row passed in, or makes a new one
/// when that is null, and returns it.
/// </summary>
public interface IContentFiller
{
    int GetItemCount();

    int GetItemType(int index);

    GameObject GetListItem(int index, int itemType, GameObject obj);
}

/*
 * Pair menu type that Load creates for QuickSortMenu elements, adding nothing to PairMenu.
 */
using UnityEngine;

public class QuickSortMenu : PairMenu
{
}

/*
 * Shop view whose button-sorting step is overridden with an empty method.
 */
using UnityEngine;

public class ShopCategoryView : ShopView
{
  protected override void SortButtons()
  {
  }
}

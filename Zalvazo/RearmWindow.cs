/*
 * Shows a confirmation window for rearming consumed traps. It covers either one building or every
 * consumed trap in the layout, listing trap types with counts and the gold cost. SetBuilding or
 * SetAllBuildings must run first, since they fill the mode, building and cost fields that
 * OnConfirmClicked later reads. Both fill the grid and start the Layout coroutine, which centers
 * or left-aligns the icons. Confirm and close both pop the back-key entry and ask
 * BuildUIController to close the window. Disabling the window clears the icons and raises the
 * static WindowClosed event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RearmWindow : MonoBehaviour
{
	public UIGrid TrapGrid;
	public UIDraggablePanel TrapDragPanel;
	public GameObject Content;
	public RearmIcon IconPrefab;
	public UILabel Title;
	public UILabel InfoLabel;
	public UIResourceDisplay Cost;

	private RearmType m_rearmType;
	private Building m_building;
	private int m_goldNeeded;

	private enum RearmType
	{
		SingleBuilding,
		AllBuildings
	}

	/// <summary>
	/// Static event, so a handler stays attached across windows until it removes itself, as
	/// ReplayDialogWindow's handler does.
	/// </summary>
	public static event Action WindowClosed;

	private void OnDisable()
	{
		// Removes the icons made by the last Set call before listeners hear that the window
		// closed.
		DkUtil.DestroyAllChildren(TrapGrid.transform);

		if (WindowClosed != null)
		{
			WindowClosed();
		}
	}

	private void OnConfirmClicked()
	{
		if (m_rearmType == RearmType.SingleBuilding)
		{
			// When NotifyPurchaseMoreResources returns true, the rearm runs only through the
			// passed delegate; when it returns false, the rearm is called directly here.
			if (DkUtil.NotifyPurchaseMoreResources(new Currency((uint) m_goldNeeded, ResourceMeter.Resource.Gold), delegate()
			{
				GameManager.BuildManager.RearmTrap(m_building);
			}) == false)
			{
				GameManager.BuildManager.RearmTrap(m_building);	
			}
		}
		else
		{
			if (DkUtil.NotifyPurchaseMoreResources(new Currency((uint) m_goldNeeded, ResourceMeter.Resource.Gold), delegate()
			{
				GameManager.BuildManager.RearmAllTraps();
			}) == false)
			{
				GameManager.BuildManager.RearmAllTraps();	
			}
		}

		// Runs whichever way the purchase prompt went, so the window closes right after confirm
		// even if the rearm still waits on the prompt's delegate.
		BackKeyController.RemoveLast(BackKeyController.BackKeyCallbackKey.NONE);
		BuildUIController.CloseRearmWindowClicked();
	}

	private void OnClosedClicked()
	{
		BackKeyController.RemoveLast(BackKeyController.BackKeyCallbackKey.NONE);
		BuildUIController.CloseRearmWindowClicked();
	}

	public void SetBuilding(Building building)
	{
		m_rearmType = RearmType.SingleBuilding;
		m_building = building;

		Title.text = StringTables.Ui["DIALOG_REARM_TITLE"];
		InfoLabel.text = StringTables.Ui["DIALOG_REARM_INFO"];

		var traps = new List<Tuple<string, int>>();
		traps.Add(Tuple.Create(building.Type, 1));

		var buildingData = GameManager.CoreData.GetBuildingData(building.Type, 0);
		// The rearm cost is looked up with a second argument of 0 whatever the building passed in.
		m_goldNeeded = (int) buildingData.gold_rearm_cost;
		Cost.SetResource(ResourceMeter.Resource.Gold, m_goldNeeded);

		DkUtil.PopulateGrid(TrapGrid.transform, IconPrefab, traps, InitTrapIcon);
		TrapGrid.Reposition();
		StartCoroutine(Layout());
	}

	public void SetAllBuildings()
	{
		m_rearmType = RearmType.AllBuildings;

		Title.text = StringTables.Ui["DIALOG_REARM_ALL_TITLE"];
		InfoLabel.text = StringTables.Ui["DIALOG_REARM_ALL_INFO"];

		// Counts consumed traps per type. For example, three consumed traps of type A and one of
		// type B give two entries with counts 3 and 1.
		var traps = new Dictionary<string, int>();
		foreach (var building in GameManager.Layout.Buildings)
		{
			if (building.IsConsumedTrap)
			{
				if (traps.ContainsKey(building.Type) == false)
				{
					traps.Add(building.Type, 1);
				}
				else
				{
					traps[building.Type]++;
				}
			}
		}

		var trapList = new List<Tuple<string, int>>();

		m_goldNeeded = 0;
		foreach (var keyValuePair in traps)
		{
			trapList.Add(Tuple.Create(keyValuePair.Key, keyValuePair.Value));
		}

		// The total comes from Layout.RearmAllTrapsCost, not from the per-type counts, so the 0
		// assigned above is always overwritten.
		m_goldNeeded = GameManager.Layout.RearmAllTrapsCost();
		Cost.SetResource(ResourceMeter.Resource.Gold, m_goldNeeded);

		DkUtil.PopulateGrid(TrapGrid.transform, IconPrefab, trapList, InitTrapIcon);
		TrapGrid.Reposition();
		StartCoroutine(Layout());
	}

	private void InitTrapIcon(RearmIcon rearmIcon, Tuple<string, int> trapData, int index)
	{
		rearmIcon.SetBuilding(trapData.First);
		rearmIcon.SetCount(trapData.Second);
	}

	private IEnumerator Layout()
	{
		// Waits to the end of the frame so the grid has repositioned and widget bounds are current
		// before they are measured.
		yield return new WaitForEndOfFrame();
		TrapDragPanel.relativePositionOnReset = new Vector2(0.0f, 0.5f);
		TrapDragPanel.ResetPosition();
		var gridBounds = NGUIMath.CalculateRelativeWidgetBounds(TrapDragPanel.transform, TrapGrid.transform);

		var clipRange = TrapDragPanel.panel.clipRange;
		// clipRange.z is the panel's visible width. If the icons are narrower, Content is shifted
		// so its bounds center sits at x = 0: a center at x = 40 moves content to x = -40.
		// Otherwise content stays at the origin and the panel scrolls from its reset position.
		if (gridBounds.size.x < clipRange.z)
		{
			// Center the list
			var contentBounds = NGUIMath.CalculateRelativeWidgetBounds(Content.transform);
			var contentPosition = Content.transform.localPosition;
			contentPosition.x = -contentBounds.center.x;
			Content.transform.localPosition = contentPosition;
		}
		else
		{
			Content.transform.localPosition = Vector3.zero;
		}
	}
}

/*
 * Building task whose cell update and click only defer to TaskLogicBuilding.
 */
using UnityEngine;

public class TaskLogicMine : TaskLogicBuilding
{
	public TaskLogicMine() : base()
	{
	}
	
	protected override void UpdateTaskCell()
	{	
		base.UpdateTaskCell();
	}
	
	protected override void OnClick()
	{
		base.OnClick();
	}
}

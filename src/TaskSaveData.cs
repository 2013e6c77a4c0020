/// <summary>
/// Pairs a task id with its state, stored as an int.
/// </summary>
public class TaskSaveData
{
	public int Id { get; set; }
	public int State { get; set; }
}

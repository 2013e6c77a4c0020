using UnityEngine;

/// <summary>
/// Класс параметров задачи
/// </summary>
[System.Serializable]
public class TaskParameters
{
	/// <summary>Мир, в котором находится задача</summary>
	public int World;

	/// <summary>Id задачи</summary>
	public int Id;

	/// <summary>Тип задачи</summary>
	public TaskTypes TaskType;

	/// <summary>Префаб класса задачи</summary>
	public GameObject LogicPrefab;

	/// <summary>Параметры задачи</summary>
	public string[] param;
}

/*
 * Serializable pair of an integer id and an achieved flag, so Unity can store it in serialized
 * fields; the two-argument constructor sets both values through the properties.
 */
using UnityEngine;

[System.Serializable]
public class AchievedObject
{
	#region Variables

	[SerializeField]
	private int id;

	[SerializeField]
	private bool achieved;

	#endregion

	#region Properties

	public int Id { get { return id; } set { id = value; } }

	public bool Achieved { get { return achieved; } set { achieved = value; } }

	#endregion

	#region Constructors

	public AchievedObject()
	{

	}

	public AchievedObject(int id, bool achieved)
	{
		Id = id;

		Achieved = achieved;
	}

	#endregion
}

/*
 * Integer codes for level targets, with the resource kinds numbered apart from the board targets.
 */
using System.Xml.Serialization;

namespace GameCoreLogic.Model.Levels
{
	public enum FieldTarget
	{
		None = 0,
		Jelly = 1,
		Block = 2,
		Color = 3,
		SugarDrop = 4,
		Jam = 5,
		Duel = 6,
		Firefly = 7,
		FountainDrop = 8,
		Bee = 9,
		GemOnGround = 10,
		Mole = 11,
		Stone = 12,
        Fish = 13,
        Sand = 14,
		/// <summary>
		/// Resource targets start at 100, leaving a gap after Sand at 14.
		/// </summary>
		ResourceWood = 100,
		ResourceMana = 101,
		ResourceGem = 102,
		ResourceSeed = 103
	}
}

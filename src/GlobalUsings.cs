// MapEventNames and FieldTarget stand in namespaces of their own that their users use without importing.
global using GameCoreLogic.Model.Board.Base;
global using GameCoreLogic.Model.Levels;
// Limitation is the level data's UsefulStat: one type under both names.
global using Limitation = LevelData.UsefulStat;

// MapEventNames and FieldTarget stand in namespaces of their own that their users use without importing.
global using GameCoreLogic.Model.Board.Base;
global using GameCoreLogic.Model.Levels;

/*
 * Serializable scenario steps, each an ActionType plus string parameters, kept in order on a Level
 * object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static CutScene;



[Serializable]
public class ScenarioAction
{
   public ActionType actionType;
   public string[] param;

   public ScenarioAction() { }
    
   /// <summary>
   /// Shallow copy: the clone shares the same param array.
   /// </summary>
   public ScenarioAction GetClone() => (ScenarioAction) MemberwiseClone();
}





[RequireComponent(typeof(Level))]
public class ScenarioList : MonoBehaviour
{
    public List<ScenarioAction> actions = new List<ScenarioAction>();
}

/*
 * Empty MonoBehaviour base class that BlockStateController derives from.
 */
using UnityEngine;

public class StateControllerBase : MonoBehaviour
{
    
}

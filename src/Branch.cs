/// <summary>
/// Registers with ObjectBuffer and starts CheckChipStates on Awake; unregisters and calls
/// DestroySelf when destroyed.
/// </summary>
public class Branch : BlockBase
{
    private void Awake()
    {
        ObjectBuffer.main.AddObject(this);
        MEC.Timing.RunCoroutine(CheckChipStates().CancelWith(gameObject));
    }

    private void OnDestroy()
    {
        ObjectBuffer.main.RemoveObject(this);
        DestroySelf();
    }
}

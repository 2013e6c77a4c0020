/*
 * On Start, flies a timer icon from the launcher to the first time-type FlyerTarget in the scene,
 * then destroys this object whether or not a launcher is set. When the flight ends, the icon goes
 * back to its pool and the target's TimerArea animation plays.
 */
using UnityEngine;
using System.Linq;

public class TimerOnStartLevel : MonoBehaviour
{
    public TimeLimitationLauncher Launcher;

    public GameObject flyerUIPrefab;

    private void Start()
    {
        Activation();
    }

    public void Activation()
    {
        if (Launcher != null)
        {
            var target = Object.FindObjectsOfType<FlyerTarget>()
                .FirstOrDefault(x => x.flyerType == IconFlyer.FlyerType.Time);
            // A pooled icon is reused, and the prefab is instantiated under the base UI only when
            // the pool returns none.
            var flyerIconUI = PoolManager.main.GetObject("TimerOnStartLevelLimitUI");
            if (!flyerIconUI)
            {
                flyerIconUI = Instantiate(flyerUIPrefab, SessionAssistant.main.BaseUI.transform);
            }
            Launcher.MoveToTargetUI(target.gameObject, FindTarget, flyerIconUI, () =>
            {
                var poolObject = flyerIconUI.GetComponent<PoolObject>();
                poolObject.ReturnToPool();

                var timerArea = target.transform.Find("TimerArea");
                var anim = timerArea.GetComponent<Animation>();
                anim.Play();
            });
        }

        Destroy(gameObject);
    }

    private Transform FindTarget()
    {
        var target = Object.FindObjectsOfType<FlyerTarget>()
            .FirstOrDefault(x => x.flyerType == IconFlyer.FlyerType.Time);
        return target.transform;
    }
}

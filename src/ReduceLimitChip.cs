/*
 * Implements a chip that, when destroyed, either crushes normally with a score popup if the level
 * target is already reached, or flies a UI copy of itself to a panel icon and adds QToAdd moves or
 * time. Awake picks the moves or time visuals from the level's limitation and hides the UI copy.
 * Destroying chooses the branch. LaunchChipToPanel detaches the chip and raises
 * CanStopGameCounter, and the flight routine lowers it again once the bonus is applied.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

[RequireComponent(typeof(Chip))]
public class ReduceLimitChip : AChipBase, IAnimateChip
{
    public GameObject movesPrefab;
    public GameObject timesPrefab;

    public GameObject movesUIPrefab;
    public GameObject timesUIPrefab;
    public int QToAdd;

    public Transform BodyTransform;

    private GameObject mVisualBasePart;
    private GameObject mVisualUIPart;

    public string AudioCrushName;
    public string[] GetClipNames() { return new[] { "Destroying" }; }

    public override List<Chip> GetDangeredChips(List<Chip> stack)
    {
        // Only this chip itself is added, so destroying it endangers no neighbours.
        stack.Add(chip);

        return stack;
    }

    #region MonoBehaviour
    private void Awake()
    {
        _chip = GetComponent<Chip>();

        // Both visuals come from the same limitation check that later decides whether moves or
        // time are added, so the icon matches the bonus.
        if (LevelProfile.main.limitation == LevelData.UsefulStat.Moves)
        {
            mVisualBasePart = Instantiate(movesPrefab, BodyTransform);
            mVisualUIPart = Instantiate(movesUIPrefab, BodyTransform);
        }
        else
        {
            mVisualBasePart = Instantiate(timesPrefab, BodyTransform);
            mVisualUIPart = Instantiate(timesUIPrefab, BodyTransform);
        }


        mVisualBasePart.transform.localPosition = Vector3.zero;
        // The UI copy stays hidden inside the body until LaunchChipToPanel moves it onto the UI
        // canvas.
        mVisualUIPart.SetActive(false);
    }
    #endregion MonoBehaviour

    public override IEnumerator<float> Destroying()
    {
        chip.busy = true;
        AudioAssistant.Shot(AudioCrushName);


        if (SessionAssistant.main.reachedTheTarget)
        {
            SetScoreForShow(DestroyByWho.BombExplotion, 1);
            ShowScore();

            Timing.RunCoroutine(ParentRemoveCoroutine());
            chip.Play("Destroying");
            while (chip.IsPlaying("Destroying"))
                yield return 0;

            // Destroy is reached only after the animation ends and the chip no longer holds a
            // slot.
            while (chip.slot != null)
                yield return 0;
        }
        else
        {
            LaunchChipToPanel();
        }


        Destroy(gameObject);
    }

    private void LaunchChipToPanel() {
        // Raised here and lowered at the end of LaunchChipToPanelRoutine.
        SessionAssistant.main.CanStopGameCounter++;
        chip.busy = false;
        chip.activePhysics = false;
        chip.RemoveFromSlot();

        GameObject[] flyerTargets = GameObject.FindGameObjectsWithTag("FlyerTarget");

        Transform target = null;
        // Checks at most the first two tagged objects and stops at the first that has a descendant
        // named "Icon"; if neither has one, target stays null.
        for (int i = 0; target == null && i <= 1; i++)
        {
            GameObject flyerTarget = flyerTargets[i];
            if (flyerTarget)
            {
                Transform icon = flyerTarget.transform.FindDeepChild("Icon", false);
                if (icon)
                {
                    target = icon;
                }
            }
        }
        
        
        
        
        // The local scale is saved and restored around the reparenting so the copy keeps its size.
        Vector3 uiScale = mVisualUIPart.transform.localScale;
        mVisualUIPart.transform.SetParent(SessionAssistant.main.BaseUI.transform);
        mVisualUIPart.transform.localScale = uiScale;
        
        
        mVisualUIPart.SetActive(true);
        // Starts the copy at the screen point under the chip as seen by the field camera.
        Vector3 screenPos = SessionAssistant.main.FieldCamera.WorldToScreenPoint(transform.position);
        mVisualUIPart.transform.position = screenPos;
        
        
        // CancelWith stops the flight if the UI copy is destroyed.
        Timing.RunCoroutine(LaunchChipToPanelRoutine(target, mVisualUIPart, QToAdd)
            .CancelWith(mVisualUIPart));
    }

    private IEnumerator<float> LaunchChipToPanelRoutine(Transform target, GameObject uiPart, int qToAddMovesTime)
    {
        AudioAssistant.Shot("ChipFlyToTarget");
        
        Vector3 targetPos = target.position;
        float time = 0;

        RectTransform uiPartRect = uiPart.GetComponent<RectTransform>();
        Vector3 myPosition = uiPart.transform.position;

        ImageToSpriteSizeFitter sizeFitter = mVisualBasePart.GetComponent<ImageToSpriteSizeFitter>();
        if (sizeFitter)
        {
            sizeFitter.FitSize(uiPartRect);
        }

        uiPart.transform.position = myPosition;
        yield return Timing.WaitUntilDone(ObjectMoverArc.MoveToGORoutine(uiPart, delegate { return target; }, null)
            .CancelWith(uiPart));

        // Snaps to the target position captured before the flight.
        uiPart.transform.position = targetPos;
        
        
        
        
        Destroy(uiPart);

        Animation anim = target.GetComponent<Animation>();
        if (anim)
        {
            anim.Play();
        }

        // For example, QToAdd of 5 on a moves level adds 5 to movesCount; on any other level it
        // adds 5 to timeLeft.
        if (LevelProfile.main.limitation == LevelData.UsefulStat.Moves)
        {
            SessionAssistant.main.movesCount += qToAddMovesTime;
        }
        else
        {
            SessionAssistant.main.timeLeft += qToAddMovesTime;
        }
        
        SessionAssistant.main.CanStopGameCounter--;
    }
}

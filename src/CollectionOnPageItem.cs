/*
 * Builds and drives one card in a collection grid. Create takes a Building, fills the card title
 * and puts a copy of the building's popup image under imageContainer, scaled to fit and then moved
 * into place. CheckCardState then starts a coroutine that, one frame later, reads the saved item
 * data from the local profile and shows the lock, hides it, or plays the unlock animation and
 * saves the profile. Clicks on an unlocked card open the item popup behind a one-second input
 * block. Clicks on a locked card play an animation and show a dialog cloud, with global
 * interaction off until the cloud finishes. Create must run before CheckCardState, because the
 * coroutine uses the building, collection name and lock object that Create stores.
 */
using MEC;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Элемент одного изображения Персонажа или постройки и анонса открытия еще не открытого персонажа или постройки
/// </summary>
public partial class CollectionOnPageItem : MonoBehaviour
{
    /// <summary>
    /// Родитель элементов отладки при расчете преобразования размера изображения  
    /// </summary>
	public Transform DebugPointsParent;
    /// <summary>
    /// Префаб элемента отладки при расчете преобразования размера изображения
    /// </summary>
	public GameObject DebugPointPrefab;
    /// <summary>
    /// Массив элеменов отладки при расчете преобразования размера изображения  
    /// </summary>
	public Image[] DebugPoints;
    /// <summary>
    /// Ссылка на объект MText для локализации
    /// </summary>
    public DinaLabel LockText;
    public Transform imageContainer;

    /// <summary>
    /// State computed by the page controller when the card was built, compared in
    /// CheckStateCoroutine against the state stored in the profile.
    /// </summary>
    CollectionItemCardState mState;
    public AnimationClip UnlockingAnim;
    public AnimationClip LockedClickAnim;
    Animation mAnim;
    Building mBaseObj;    
    /// <summary>
    /// Loaded in CheckStateCoroutine; ShowLockedItem, ShowUnlockedItem and UnlockItemRoutine write
    /// their state into this object.
    /// </summary>
    CollectionItemData mData;
    string mName;
    GameObject mLockObj;
    string mCollectionName;    
    /// <summary>
    /// Set by BrakingClick for one second so that OnClick ignores repeated clicks.
    /// </summary>
    bool clickInProcess;

    private List<RectTransform> mRectList = new List<RectTransform>();

    /// <summary>
    /// Создание/инициализация элемента коллекционных изображений зданий в зависимости от их состояния
    /// </summary>
    /// <param name="collectionID"></param>
    /// <param name="baseObj"></param>
    /// <param name="state"></param>
	public void Create(string collectionID, Building baseObj, CollectionItemCardState state)
    {
        mBaseObj = baseObj;
        mState = state;
        mAnim = GetComponent<Animation>();
        mName = baseObj.name;
        // Key used to look the item up in the common collection table in CheckStateCoroutine.
        mCollectionName = baseObj.GetAttributeName(collectionID);
        //найдем все child
        mLockObj = transform.Find("Locked").gameObject;


        var child = transform.FindDeepChild("Title", true);
        var title = child.gameObject.GetComponent<TextMeshProUGUI>();
        title.text = baseObj.PopupTitle.GetText();

        // обновим префаб
        if (baseObj.PopupImage != null)
        {
            // Created at the world origin under the container; SetItemRightScale and SetPosAndShow
            // then size it and move it.
            var popupImage = Instantiate(baseObj.PopupImage, 
                                             Vector3.zero,
                                             Quaternion.identity,
                                             imageContainer);

            
            // Scaling runs before positioning because SetPosAndShow places the image using its
            // size after scaling.
            SetItemRightScale(popupImage);
            // The image stays hidden until SetPosAndShow has moved it and turns it back on.
            popupImage.SetActive(false);
            SetPosAndShow(popupImage);
        }

        else
        {
            Debug.LogFormat("WARNING!!! У объекта {0} нет PopupImage", baseObj.name);
        }
        gameObject.SetActive(true);
    
    }

    /// <summary>
    /// Проверка состояния элемента тетради
    /// </summary>
    /// <param name="collectionKey"></param>
    public void CheckCardState(string collectionKey)
    {
        Timing.RunCoroutine(CheckStateCoroutine(mState, collectionKey));
    }

    /// <summary>
    /// Coroutine для проверки состояния элемента тетради 
    /// </summary>
    /// <param name="state"></param>
    /// <param name="collectionKey"></param>
    IEnumerator<float> CheckStateCoroutine(CollectionItemCardState state, string collectionKey)
    {
        yield return Timing.WaitForOneFrame;
        // The common collection is keyed by the collection attribute name and the chest collection
        // by the building's object name; any other key leaves mData as it was.
        switch (collectionKey)
        {
            case "CollectionCommon":
                mData = ProfileAssistant.main.local_profile.collections[mCollectionName];
                break;
            case "CollectionChest":
                var assetKey = mBaseObj.name;
                mData = ProfileAssistant.main.local_profile.collectionsChest[assetKey];
                break;
        }

        // Stored Locked with card Locked shows the lock, both Unlocked hide it, and card Unlocked
        // with stored Locked plays the unlock; other combinations change nothing.
        if (mData.State == state && mData.State == CollectionItemCardState.Locked)
        { 
            ShowLockedItem(); 
        }

        if (mData.State == state && mData.State == CollectionItemCardState.Unlocked)
        { 
            ShowUnlockedItem();           
        }
       
       
        if (mData.State != state && state == CollectionItemCardState.Unlocked && mData.State == CollectionItemCardState.Locked)
        {
            // CancelWith stops the animation routine if this card's GameObject is destroyed, for
            // example when the page controller clears its grids on disable.
            Timing.RunCoroutine(UnlockItemRoutine().CancelWith(gameObject));
            Debug.LogFormat("UNLOCK У объекта {0} " , mBaseObj.name);
        }
    }

    private void SetPosAndShow(GameObject newItem)
    {

        Vector2 offset;
        var realSize = GetRealSizeAfterScale(out offset);

        var posOffset = (Vector3)offset;
        // The item is shifted by the container position minus the offset, e.g. container at (5,3)
        // with offset (1,1) adds (4,2) to the item's position.
        var posOffset1 = ((Vector3)imageContainer.position - posOffset);
        var posOffset2 = newItem.transform.position + posOffset1;

        newItem.transform.position = posOffset2;
        // Показываем новый префаб
        newItem.SetActive(true);
    }


    ///<summary> Устанавливает минимальное расширение картинки в контейнере, чтобы заполнить его целиком</summary>
    private void SetItemRightScale(GameObject go)
    {
        Vector2 realRectOffset;
        var realSize = GetRealSize(go.transform, out realRectOffset);
        // A zero width or height is skipped, which also avoids dividing by zero below.
        if (realSize.x != 0 && realSize.y != 0)
        {
            var rect = GetWorldRect(imageContainer.GetComponent<RectTransform>());
            var center = GetCenter(rect);
            var posContainer = imageContainer.position;
            var k = rect.height / rect.width;
            var kObj = realSize.y / realSize.x;
            // Scaling keeps the aspect ratio and picks the side that limits the fit: a 200x100
            // container with a 100x20 object has kObj 0.2 < 0.5, so factor 2 gives 200x40; a 50x50
            // object scales by height to 100x100.
            var scaleFactor = kObj < k ? rect.width / realSize.x : rect.height / realSize.y;

            go.transform.localScale = new Vector2(go.transform.localScale.x * scaleFactor, go.transform.localScale.y * scaleFactor);

        }
    }

    /// <summary>
    /// Grows the min/max bounds so they include the rect; callers must start the minimums high and
    /// the maximums low.
    /// </summary>
    private void CalcMaxCorners(Rect rect, ref float calcMaxX, ref float calcMinX, 
        ref float calcMaxY, ref float calcMinY)
    {
        calcMinX = Mathf.Min(calcMinX, rect.xMin);
        calcMinY = Mathf.Min(calcMinY, rect.yMin);
        calcMaxX = Mathf.Max(calcMaxX, rect.xMax);
        calcMaxY = Mathf.Max(calcMaxY, rect.yMax);
        
    }

    /// <summary>
    /// Unity returns the corners as bottom-left, top-left, top-right, bottom-right, so width comes
    /// from corners 1 to 2 and height from 0 to 1; any rotation is ignored.
    /// </summary>
    private Rect GetWorldRect(RectTransform rectTransf, bool showDebug = false)
    {
        Vector3[] corners = new Vector3[4];
        rectTransf.GetWorldCorners(corners);
        // Get the bottom left corner.
        Vector3 position = corners[0];

        Vector2 scale = new Vector2(Math.Abs(corners[2].x - corners[1].x), Math.Abs(corners[1].y - corners[0].y));
    
        Rect rec = new Rect(position, scale);
        // Debug mode adds one marker per corner under DebugPointsParent, named after the rect plus
        // the corner index.
        if (showDebug)
        {
            for (int i = 0; i < 4; i++)
            {
                var go = Instantiate(DebugPointPrefab, DebugPointsParent);
                go.transform.position = corners[i];
                go.name = rectTransf.name + i;
            }
        }

        return rec;
    }

    private Vector2 GetCenter(Rect rect)
    {
        // The same point as rect.center, e.g. a rect from (0,0) sized 4x2 gives (2,1).
        var center = new Vector2(rect.xMax - rect.width * 0.5f, rect.yMax- rect.height * 0.5f);
        return center;
    }
    /// <summary>
    /// Показать заблокированное состояние
    /// </summary>
    void ShowLockedItem()
    {
		// The state is written into mData as well as shown.
		mData.State = CollectionItemCardState.Locked;
        mLockObj.SetActive(true);
    }

    /// <summary>
    /// Показать разблокированное состояние
    /// </summary>
    void ShowUnlockedItem()
    {
        mData.State = CollectionItemCardState.Unlocked;
        mLockObj.SetActive(false);
    }

    /// <summary>
    /// Coroutine показа размыкающего анимированного замка
    /// </summary>
    /// <returns></returns>
    IEnumerator<float> UnlockItemRoutine()
    {
        // The lock is shown first so the unlocking clip plays over it, after a one-second pause.
        mLockObj.SetActive(true);
        yield return Timing.WaitForSeconds(1);
        mAnim.Play(UnlockingAnim.name);

        // Polls every frame until the clip ends, and only then marks the item unlocked.
        while (mAnim.isPlaying)
        {
            yield return 0;
        }
        mData.State = CollectionItemCardState.Unlocked;
        mLockObj.SetActive(false);
        // The new Unlocked state is written to the device only after the animation ends.
        UserProfileUtils.WriteProfileCollectionsOnDevice(true);
    }

    /// <summary>
    /// Обработка клика по разблокированному и готовому к отображению попапу элементу 
    /// </summary>
    public void ShowItemPopup()
    {
        UIAssistant.main.ShowPage("win_CollectionItem", false, true);

        // GameObject.Find only finds active objects, so this depends on ShowPage having activated
        // an object with exactly this name.
        var go = GameObject.Find("win_CollectionItem");
        if (go)
        {

            var winPopup = go.GetComponent<WinCollectionItemPopup >();
             
            if (winPopup)
            {
                winPopup.SetCollectionItem(mBaseObj);
            }

        }
    }
    public void OnClick()
    {
        if (clickInProcess) return;
        // Input is blocked for one second while the popup opens.
        Timing.RunCoroutine(BrakingClick());
        ShowItemPopup();
    }
    IEnumerator<float> BrakingClick()
    {
        clickInProcess = true;
        ZXInteraction.SetGlobalInteraction(false);
        yield return Timing.WaitForSeconds(1f);
        clickInProcess = false;
        ZXInteraction.SetGlobalInteraction(true);
    }


    public void OnLockClick()
    {
        // Interaction stays off until the dialog's finish event reaches DialogCloudWasHidden.
        ZXInteraction.SetGlobalInteraction(false);
        // Запускаем анимацию
        mAnim.Play(LockedClickAnim.name);

        var items = new List<DialogCloudInfo>();

        DialogCloudInfo item = new DialogCloudInfo()
        {
            Message = LockText.GetText()
        };

        items.Add(item);


        var dialogCloudDirection = DefineDirectionAndOffset();
        var dialog = DialogCloudAssistant.main.GetDialog(dialogCloudDirection, items);
        // The handler removes itself, so each subscription runs only once.
        dialog.OnFinishEvent += DialogCloudWasHidden;
        dialog.ShowDialog();
        var anchor = transform.FindDeepChild( "Anchor", false);
        // Places the cloud at the Anchor child if present, otherwise at the card itself.
        dialog.transform.position = anchor? anchor.position: transform.position;
    }

    protected void DialogCloudWasHidden(DialogCloud dialog)
    {
        ZXInteraction.SetGlobalInteraction(true);

        dialog.OnFinishEvent -= DialogCloudWasHidden;
    }

    /// <summary>
    /// The cloud opens toward the screen middle, e.g. on a 1920-wide screen a card at x=1500 gets
    /// SmallLeft; the two branches differ only when x is exactly half the width.
    /// </summary>
    private DialogCloudDirection DefineDirectionAndOffset()
    {
        var point = RectTransformUtility.WorldToScreenPoint(null, transform.position);
        var screenHalfW = Screen.width * 0.5f;
        var landscape = Screen.width > Screen.height;
        if (landscape)
        {

            if (point.x > screenHalfW)
                return DialogCloudDirection.SmallLeft;
            else
                return DialogCloudDirection.SmallRight;
        }
        else
        {
            if (point.x < screenHalfW)
                return DialogCloudDirection.SmallRight;
            else
                return DialogCloudDirection.SmallLeft;
        }
    }
}

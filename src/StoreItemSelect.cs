/*
 * Drives a store screen that shows a vertical strip of item cards for each tab, scrolled by touch,
 * and handles buying, equipping and refilling the selected item. Start builds one card per entry
 * of ConstInstance.StoreItemData, lays the cards out and shows the first tab; the first Update
 * then jumps each tab to its equipped card. Touch input in Update turns vertical drags into
 * ScrollingTotalShift, which recalcButtonPositionX applies to the cards and adds to base_position.
 * When the drag ends, the strip snaps to the nearest card. setItemDepth turns base_position into
 * ItemSelectIndex, which every purchase, price and info getter reads together with tabButtonIndex.
 */
using UnityEngine;
using UnityScript.Lang;
public class StoreItemSelect : MonoBehaviour {
	//玩家身上三種武器中所持的子彈左邊上方
	public Transform Sheet_Left;
	private MainItemInfo mainItemInfo;

	//玩家身上三種武器中所持的子彈右邊下方
	public Transform Sheet_Buttom;
	private SubItemInfo subItemInfo;

	//金額board
	public GUIText board_money;

	//參考StoreMain特定函式
	public GameObject mainGameObject;
	private StoreMain storeMain;


	
	//最小滑動距離常數
	private float MinmumMoveDistance = 2;
	//最小動畫距離常數
	private float MinmumAnimateDistance = 32;
	//最小決定focus時間
	private float MinmumButtonFocusTime = 0.75f;
	//顯示物品的矩形框寬度常數
	private float groupWidth = 120;
	//顯示物品的矩形框間距
	private float groupOffset;
	//顯示物品的矩形框最大縮放比例
	private float groupMaxScaleRate = 1.0f;
	//顯示物品的矩形框最小縮放比例
	private float groupMinScaleRate = 0.6f;
	//顯示物品的矩形框的縮放範圍
	private float ScaleRangeMax;
	//顯示物品的矩形框的縮放初始化範圍
	private float ScaleRangeDynamic = 2;
	//滑動速度常數
	private float DragSpeed = 1.0f;
	//是否已初始化
	private bool doInit;
	//滑動中
	private bool isDragging;
	//被選中
	private bool isFocusing;
	//滑動中
	private bool isScrolling;
	//滑動被放開時候的滑動
	private bool isSmooth;
	//累計滑動位移
	private float ScrollingTotalShift;
	//當前移動位移
	private float ScrollingCurrentShift;
	//滑動範圍
	private float DragBoundMin;
	/// <summary>
	/// Upper scroll limit per tab: half a step past the last card's rest position, so rounding
	/// base_position never passes the last index.
	/// </summary>
	private float[] DragBoundMax;
	//滑動中選取範圍
	private Rect FocusButtonsRect;
	//目前使用的手指ID
	private int lastFingerId = -1;
	//按下最後一個點的位置
	private Vector2 lastPosition = Vector2.zero;
	//按下位置與現在位置差
	private Vector2 lastdetaPosition = Vector2.zero;
	//按下的時間差
	private float lastdeltaTime;
	private string StoreItemRoot = "Sheet_Right";
	//武器選擇
	private int tabButtonIndex;
	//各分頁目前選取的物品
	private int[] ItemSelectIndex;
	/// <summary>
	/// Scroll offset per tab in pixels, grown by every applied shift; at rest it equals the
	/// selected index times (groupWidth+groupOffset).
	/// </summary>
	private float[] base_position;
	/// <summary>
	/// Depth given to the selected card; each card further away gets 2 less.
	/// </summary>
	private int ItemDepthMax = 20;
	
	
	/// <summary>
	/// One inner Array of card GameObjects per tab, indexed [tab][item] like
	/// ConstInstance.StoreItemData.
	/// </summary>
	public Array storeItemButtons;
	private Array ItemLargeTexture;
	private Array ItemSubItemTexture;

	private Rect touchRect;
	
	public GameObject storeItemPrefab;
	
	//商店物品image
	private string[] cardTextrure2DName = new string[]{"card_lock", "card_new", "card_buy", "card_equip"};
	/// <summary>
	/// Filled in Start in the order of cardTextrure2DName: 0 lock, 1 new, 2 buy, 3 equip.
	/// </summary>
	private Texture2D[] storeItemTexture = new Texture2D[4];
	
	private ConstInstance constInstance;
	
	public virtual void Awake()
	{
		constInstance = ConstInstance.getInstance();
		if (storeItemPrefab == null && Debug.isDebugBuild) Debug.LogError("storeItemPrefab is Empty");
	}
	
	public virtual void Start () 
	{
		// The touch area is this object's own GUITexture rectangle; touches outside it are only
		// watched for the tracked finger lifting.
		touchRect = guiTexture.pixelInset;
		storeMain = mainGameObject.GetComponent(typeof(StoreMain)) as StoreMain;
		mainItemInfo = Sheet_Left.GetComponent(typeof(MainItemInfo)) as MainItemInfo;
		subItemInfo = Sheet_Buttom.GetComponent(typeof(SubItemInfo)) as SubItemInfo;
		
		// Draws the current balance on the money board as the screen opens.
		updateMoney(0);
		
		MinmumMoveDistance *= Paladin.Util.ScreenParameter.getCurrentScaleX();
		MinmumAnimateDistance *= Paladin.Util.ScreenParameter.getCurrentScaleX();
		
		groupWidth *= Paladin.Util.ScreenParameter.getCurrentScaleX();
		// With groupOffset at its default of 0, the step between cards is just the scaled
		// groupWidth.
		groupOffset *= Paladin.Util.ScreenParameter.getCurrentScaleX();

		
		
		ScaleRangeMax = (groupWidth+groupOffset)/2;
		// Lower scroll limit sits just under half a step below 0, so base_position/step always
		// rounds to index 0 or more. With a step of 120 this is -59.
		DragBoundMin = -((groupWidth+groupOffset)/2-1);
		
		
		// The overlay textures must be loaded before InitButton, which assigns entries 1 and 2 to
		// the lock overlays.
		for (int i=0; i<storeItemTexture.Length; i++)
			storeItemTexture[i] = Resources.Load("GUI/"+cardTextrure2DName[i], typeof(Texture2D)) as Texture2D;
		
		// InitButton creates the cards and sizes the per-tab arrays, so it must run before the
		// layout pass and the tab view.
		InitButton();
		calcButtonPosition();
		setTabItemView();
	}

	//event監聽
	public virtual void OnEnable() {
		// Subscribed here and removed in OnDisable, so an offer-wall balance change redraws the
		// board only while this object is enabled.
		if (ConstInstance.useDianJinOfferWall) DianJinAndroidManager.getUpdateMoneyEvent += getUpdateMoneyEvent;
		if (ConstInstance.useYijifenOfferWall) YijifenAndroidManager.getUpdateMoneyEvent += getUpdateMoneyEvent;
	}
	public virtual void OnDisable() {
		if (ConstInstance.useDianJinOfferWall) DianJinAndroidManager.getUpdateMoneyEvent -= getUpdateMoneyEvent;
		if (ConstInstance.useYijifenOfferWall) YijifenAndroidManager.getUpdateMoneyEvent -= getUpdateMoneyEvent;
	}

	//錢包更新
	public virtual void getUpdateMoneyEvent() {
		updateMoney(0);
	}


	//播放音效
	public virtual void PlaySound(int idx) {
		(storeMain).PlaySound(idx);
	}


	
	public virtual void Init()
	{
		// Set first so Init runs only on the first Update.
		doInit = true;
		for(int i=0;i<ItemSelectIndex.Length;i++)
		{
			if(ConstInstance.playerInfo.EquipmentIndex[i] != -1)
				FixedButtonPositionX(i,ConstInstance.playerInfo.EquipmentIndex[i]);
		}
		mainItemInfo.setTabItem();
		setTabIndex(0);
	}
	
	public virtual void Reset()
	{
		// Clears every trace of the current touch and releases the key lock taken for a drag or
		// long press. It runs on every frame with no touches.
		lastFingerId = -1;
		lastPosition = Vector2.zero;
		lastdetaPosition = Vector2.zero;
		isDragging = false;
		lastdeltaTime =0;
		isFocusing = false;
		storeMain.unlockKey();
	}
	
	public virtual void ReleaseKeyHandle()
	{
		// Applies any pending shift at once; a drag then hands over to the smooth snap to the
		// nearest card.
		recalcButtonPositionX(false);
		if(isDragging)
			FixedButtonPositionX();
		Reset();
	}
	
	public virtual void Update ()
	{
		if( doInit != true )
			Init();
		
		int touchCount = Input.touchCount;
		if( touchCount == 0 )
		{
			Reset();
		}
		else
		{
			// Input is ignored while a shift is pending or a snap animation runs. A drag applies
			// its shift in the same frame and clears isScrolling again, so only the snap blocks
			// later frames.
			if( isScrolling != true && isSmooth != true )
			{
				for( int i=0; i < touchCount; i++ )
				{
					
					// Only the first two touches are examined.
					if( i > 1)
						break;
					
					Touch touch = Input.GetTouch(i);
					
					if( touchRect.Contains(touch.position))
					{
						// Adopts this finger when none is tracked, or when it is the last listed
						// touch and differs from the tracked one.
						if(lastFingerId == -1 || (i == (touchCount-1) && lastFingerId != touch.fingerId))
							lastFingerId = touch.fingerId;
						
						if(lastFingerId == touch.fingerId)
						{
							if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary )
							{
								if(isDragging == false)
									UISetGunFocused();
								if(isDragging == false)
								{
									// A press held longer than the focus time without dragging
									// counts as a long press, which toggles the minimum card scale
									// between 0.6 and 1.0 once a press and locks the other keys.
									lastdeltaTime += Mathf.Abs(Time.deltaTime);
									if (lastdeltaTime > MinmumButtonFocusTime && !isFocusing){
										isFocusing = true;
										groupMinScaleRate = (groupMinScaleRate==0.6f) ?  1.0f:0.6f;
										storeMain.lockKey();
									}
								}
								lastPosition = touch.position;
							}
							else
							{
								// Offset from the last recorded position; during a drag that
								// position is updated each frame, so this is the movement since
								// the previous frame.
								lastdetaPosition = (touch.position-lastPosition);
								if(touch.phase == TouchPhase.Moved &&
								   isFocusing == false && isDragging == false &&
								   (Mathf.Abs(lastdetaPosition.y) > MinmumMoveDistance))
								{
									// A vertical move beyond MinmumMoveDistance starts a drag,
									// unless a long press has already focused the card.
									isDragging = true;
									storeMain.lockKey();
								}
								if(isDragging)
								{
									lastPosition = touch.position;
									
									// The frame's movement becomes the pending shift, clamped so
									// the strip stays inside its bounds; it is applied without
									// smoothing at the end of this Update.
									ScrollingTotalShift = lastdetaPosition.y * DragSpeed;
									checkMoveBound();
									
									lastFingerId = touch.fingerId;
									lastdeltaTime = 0;
									isScrolling = true;
									isSmooth = false;
								}
								
								if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
								{
									// A lift whose last offset still exceeds the move threshold
									// counts as a flick. It is applied as a drag so that
									// ReleaseKeyHandle snaps afterwards.
									if(isFocusing == false && isDragging == false &&
									   (Mathf.Abs(lastdetaPosition.y) > MinmumMoveDistance))
									{
										ScrollingTotalShift = lastdetaPosition.y * DragSpeed;
										checkMoveBound();
										isDragging = true;
										storeMain.lockKey();
									}
									ReleaseKeyHandle();
								}
							}
							// Once the tracked finger is handled, the remaining touches are
							// skipped.
							break;
						}
					}
					else if(lastFingerId == touch.fingerId)
					{
						if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
						{
							ReleaseKeyHandle();
						}
					}
				}
			}
		}
		// Applies a pending shift: at once while dragging, or one step of the snap when isSmooth
		// is set.
		if (isScrolling)
			recalcButtonPositionX(isSmooth);
	}
	
	public virtual void setButtonColor(int index, Color color)
	{
		// Tints a card on the current tab.
		setButtonColor(tabButtonIndex, index, color);
	}
	
	public virtual void setButtonColor(int index1,int index2,Color color)
	{
		GameObject gameObject = (GameObject)(storeItemButtons[index1] as Array)[index2]; 
		setTextureColor(gameObject.transform, color);
	}
	
	public virtual void setTextureColor(Transform transform, Color color)
	{
		foreach (Transform childTransform in transform)
		{
			// Tints every child GUITexture of the card, so the card image and its overlay both
			// take the color.
			if (childTransform.guiTexture)
			{
				childTransform.guiTexture.color = color;
			}
		}
	}
	
	public virtual void setIcon(Transform transform, Color color)
	{
		// Tints every child GUITexture in the same way as setTextureColor.
		foreach (Transform childTransform in transform)
		{
			if (childTransform.guiTexture)
			{
				childTransform.guiTexture.color = color;
			}
		}
	}
	
	public virtual void checkMoveBound()
	{
		// Clamps the shift so base_position+shift stays within DragBoundMin and this tab's
		// DragBoundMax. Example: base 500, shift 100, max 539 gives a shift of 39.
		if( ScrollingTotalShift > 0 )
		{
			if( base_position[tabButtonIndex] + ScrollingTotalShift > DragBoundMax[tabButtonIndex] )
				ScrollingTotalShift = DragBoundMax[tabButtonIndex] - base_position[tabButtonIndex];
		}
		else
		{
			if( base_position[tabButtonIndex] + ScrollingTotalShift < DragBoundMin  )
				ScrollingTotalShift = DragBoundMin - base_position[tabButtonIndex];
		}
	}
	
	public virtual void CaleScale(Transform child )
	{
		AdjustGUIOnScreenScript gos = (AdjustGUIOnScreenScript) child.GetComponent(typeof(AdjustGUIOnScreenScript));
		
		// Vertical distance between the card's center and its reference center from
		// AdjustGUIOnScreenScript, in screen pixels.
		float dist = Mathf.Abs(child.guiTexture.pixelInset.y + child.guiTexture.pixelInset.height/2 - gos.texCenterY * Paladin.Util.ScreenParameter.getCurrentScaleY());
		
		// Scale shrinks linearly from groupMaxScaleRate to groupMinScaleRate over three steps, and
		// Lerp clamps beyond that. With a step of 120, a card 180 pixels away gets scale 0.8 when
		// the minimum is 0.6.
		float newScrollRate = Mathf.Lerp(groupMaxScaleRate, groupMinScaleRate, dist/((groupWidth+groupOffset)*3));
		gos.setScale(newScrollRate,AdjustGUIOnScreenScript.Scale_Alignment.PivotPositionMiddle);
	}
	
	public virtual void calcButtonPosition()
	{
		GameObject gameObject = null;
		Transform transform = null;
		for (var i = 0; i < storeItemButtons.length; i++)
		{
			for (var j = 0; j < (storeItemButtons[i] as Array).length; j++)
			{
				gameObject = (GameObject)(storeItemButtons[i] as Array)[j];
				transform = gameObject.transform;
				foreach (Transform childTransform in transform)
				{
					if (childTransform.guiTexture)
					{
						Rect inset = childTransform.guiTexture.pixelInset;
						// Lays out card j at j steps below card 0, so a shift of +j steps brings
						// card j to card 0's place.
						inset.y -= (groupWidth+groupOffset)*j;
						childTransform.guiTexture.pixelInset = inset;
						
						CaleScale(childTransform);
					}
				}
			}
		}
	}

	public virtual void recalcButtonPositionX(bool smoothMove)
	{
		// In the smooth case each call moves 25*fixedDeltaTime of what remains, half of it at a
		// fixed step of 0.02 (120, then 60, then 30…). Once under 0.1 pixel, the remainder is
		// taken whole. The last else belongs to the outer if, so an unsmoothed call applies the
		// whole shift.
		if(smoothMove)
			if(ScrollingTotalShift > 0)//-->左移
				if(ScrollingTotalShift < 0.1f)
					ScrollingCurrentShift = ScrollingTotalShift;
				else
					ScrollingCurrentShift = Mathf.Lerp(0,ScrollingTotalShift,25*Time.fixedDeltaTime);
			else
				if(ScrollingTotalShift > -0.1f)
					ScrollingCurrentShift = ScrollingTotalShift;
				else
					ScrollingCurrentShift = -Mathf.Lerp(0,Mathf.Abs(ScrollingTotalShift),25*Time.fixedDeltaTime);
				else
					ScrollingCurrentShift = ScrollingTotalShift;
		GameObject gameObject = null;
		Transform transform = null;
		
		
		if(ScrollingCurrentShift != 0)
		{
			for (var i = 0; i < (storeItemButtons[tabButtonIndex] as Array).length; i++)
			{
				gameObject = (GameObject)(storeItemButtons[tabButtonIndex] as Array)[i];
				transform = gameObject.transform;

				foreach (Transform childTransform in transform)
				{
					if (childTransform.guiTexture)
					{
						Rect inset = childTransform.guiTexture.pixelInset;
						inset.y += ScrollingCurrentShift;
						childTransform.guiTexture.pixelInset = inset;
						
						CaleScale(childTransform);
					}
				}
			}
			// Keeps the running offset in step with the cards so setItemDepth can derive the
			// selected index from it.
			base_position[tabButtonIndex] += ScrollingCurrentShift;
		}
		
		if(smoothMove)
		{
			// A snap ends when the remaining shift reaches or crosses zero; an unsmoothed call
			// always ends scrolling after one application.
			if(ScrollingTotalShift > 0)
			{
				ScrollingTotalShift -= ScrollingCurrentShift;
				if(ScrollingTotalShift <= 0)
					resetScrollingStatus();
			}
			else
			{
				ScrollingTotalShift -= ScrollingCurrentShift;
				if(ScrollingTotalShift >= 0)
					resetScrollingStatus();
			}
		}
		else
			resetScrollingStatus();
		// Updates the selection and depths only if the rounded position now points at another
		// card.
		setItemDepth();
	}
	
	public virtual void resetScrollingStatus()
	{
		isScrolling = false;
		isSmooth = false;
		ScrollingTotalShift = 0;
	}

	public virtual void FixedButtonPositionX()
	{
		setItemDepth();
		// Targets the rest position of the card already chosen by setItemDepth. Example: base 150
		// with step 120 rounds to index 1, so the shift is -30.
		ScrollingTotalShift = ItemSelectIndex[tabButtonIndex]*(groupWidth+groupOffset) - base_position[tabButtonIndex];
		isScrolling = true;
		isSmooth = true;
	}
	
	public virtual void FixedButtonPositionX(int type, int idx)
	{
		tabButtonIndex = type;
		// Instant jump. The shift is measured from the previous selected index, so base_position
		// is expected to rest on that index. The new index is stored before applying, and
		// setItemDepth(true) then forces the depth and info refresh.
		ScrollingTotalShift = (idx-ItemSelectIndex[tabButtonIndex])*(groupWidth+groupOffset);
		ItemSelectIndex[tabButtonIndex] = idx;
		recalcButtonPositionX(false); setItemDepth(true);
	}
	
	public virtual void setTabItemView()
	{
		GameObject gameObject  = null;
		for (var i = 0; i < storeItemButtons.length; i++)
		{
			for (var j = 0; j < (storeItemButtons[i] as Array).length; j++)
			{
				gameObject = (GameObject)(storeItemButtons[i] as Array)[j];
				// Only the current tab's cards stay active; all other tabs' cards are deactivated
				// with their children.
				gameObject.SetActiveRecursively(i == tabButtonIndex);
			}
		}
	}

	public virtual void setItemDepth()
	{
		setItemDepth(false);
	}
	
	public virtual void setItemDepth(bool alwaysSet)
	{
		// Nearest card index from the scroll offset. Example with a step of 120: -59 rounds to 0
		// and 539 rounds to 4, the last of five cards, so the bounds keep the index in range.
		var newIndex = (int)Mathf.Round(base_position[tabButtonIndex]/(groupWidth+groupOffset));
		if(!alwaysSet)
			if(ItemSelectIndex[tabButtonIndex] == Mathf.Abs(newIndex))
			return;
		// Stores the new selection before the depths below, which measure distance from it.
		setItemInSelectIndex(Mathf.Abs(newIndex));
		
		GameObject gameObject = null;
		Transform transform = null;
		for(int i=0; i<(storeItemButtons[tabButtonIndex] as Array).length; i++)
		{
			gameObject = (GameObject)(storeItemButtons[tabButtonIndex] as Array)[i];
			transform = gameObject.transform;
			foreach (Transform childTransform in transform)
			{
				if(childTransform.name == "Item" && childTransform.guiTexture)
				{
					var position = childTransform.transform.localPosition;
					position.z = setItemDepth(i);
					childTransform.transform.localPosition = position;
				}
				else if(childTransform.name == "ItemLock" && childTransform.guiTexture)
				{
					var position = childTransform.transform.localPosition;
					// Each lock overlay sits one depth above its own card, inside the gap of 2
					// left between neighbouring cards.
					position.z = setItemDepth(i)+1;
					childTransform.transform.localPosition = position;
				}
			}
		}
		mainItemInfo.UpdateItemInfo();
		subItemInfo.UpdateItemInfo();
	}
	public virtual void setItemInSelectIndex(int index)
	{
		ItemSelectIndex[tabButtonIndex]=index;

		//描述card上的new圖示
		if(ConstInstance.GunRemindData[getTabIndex()][index]==1)
			ConstInstance.GunRemindData[getTabIndex()][index]=2;

		updateItemTexture();
	}
	
	public virtual int setItemDepth(int itemIdx)
	{
		var zOffset = Mathf.Abs(itemIdx-ItemSelectIndex[tabButtonIndex]);
		// Example: with card 2 selected, card 5 is 3 away and gets 20-6=14, and its overlay gets
		// 15.
		return ItemDepthMax - (zOffset*2);
	}
	
	public virtual void setItemColor(int i, int j)
	{
		//0 = COLOR_DISABLED(未購買)
		//1 = COLOR_NORMAL(已購買未裝備)
		//2 = COLOR_FOCUSED(已裝備)
		var status = ConstInstance.StoreItemData[i][j][1];
		// Status 0 only tints the card. Status 1 also hides the overlay. Status 2 also shows the
		// equip icon and records the card as the tab's equipped item.
		if(status == 0)
		{
			setButtonColor(i, j, Paladin.Util.ConstParameter.COLOR_DISABLED);
		}
		else if(status == 1)
		{
			unlockItem(i, j);
			setButtonColor(i, j, Paladin.Util.ConstParameter.COLOR_NORMAL);
		}
		else if(status == 2)
		{
			unlockItem(i, j);
			equipItem(true, i, j);
			ConstInstance.playerInfo.EquipmentIndex[i] = j;
			setButtonColor(i, j, Paladin.Util.ConstParameter.COLOR_FOCUSED);
		}
	}
	
	/* B0131: 商城武器，防彈背心選單狀態提示方式改寫（通關用購買，可裝配用裝配，可購買用購買）。 */
	public virtual void InitButton()
	{

		// All four arrays have one entry per tab, taken from StoreItemData, so every per-tab
		// lookup indexes the same tab range.
		storeItemButtons = new Array(ConstInstance.StoreItemData.Length);
		DragBoundMax = new float[ConstInstance.StoreItemData.Length];
		ItemSelectIndex = new int[ConstInstance.StoreItemData.Length];
		base_position = new float[ConstInstance.StoreItemData.Length];
		GameObject gameObject = null;
		for (var i = 0; i < storeItemButtons.length; i++)
		{
			storeItemButtons[i] = new Array(ConstInstance.StoreItemData[i].Length);
			// Rest position of the last card plus just under half a step. Five cards with a step
			// of 120 give 4*120+59=539.
			DragBoundMax[i] = (groupWidth+groupOffset) * ((storeItemButtons[i] as Array).length -1) 
				+ (groupWidth+groupOffset)/2 - 1;
			
			for (var j = 0; j < (storeItemButtons[i] as Array).length; j++)
			{
				gameObject = Instantiate(storeItemPrefab) as GameObject;
				gameObject.name = ("ItemPrefab_"+i+"_"+j);
				// Cards are children of this object, so disabling it hides every card.
				gameObject.transform.parent = transform;
				
				var itemTransform = gameObject.transform;
				foreach (Transform childTransform in itemTransform)
				{
					if(childTransform.name == "Item" && childTransform.guiTexture)
					{
						
						childTransform.guiTexture.texture = Resources.Load("GUI/"+LevelData.ItemFullData[i][j][LevelData.ITEM_CARD_TEXTURE], typeof(Texture2D)) as Texture2D;
						var position = childTransform.transform.localPosition;
						// The selection is still 0 for every tab here, so depths start out centred
						// on the first card.
						position.z = setItemDepth(j);
						childTransform.transform.localPosition = position;

						if(i == 0 && j == 0)
							FocusButtonsRect = childTransform.guiTexture.pixelInset;
					}
					else if(childTransform.name == "ItemLock" && childTransform.guiTexture)
					{
						var position = childTransform.transform.localPosition;
						position.z = setItemDepth(j)+1;
						childTransform.transform.localPosition = position;

						//描述card右上NEW的圖示
						//優先度2
						if(ConstInstance.GunRemindData[i][j]==1)
						{
							// Lock overlay priority: the new mark first, then the buy icon if the
							// player can afford the item; otherwise the prefab's own texture
							// stays. setItemColor below may still hide or replace it.
							childTransform.guiTexture.texture =storeItemTexture[1];
							continue;
						}

						//描述card右上購買的圖示
						//優先度3
						if(CheckMoneyBuyGun(i,j))
						{
							childTransform.guiTexture.texture =storeItemTexture[2];
							continue;
						}
					}
				}
				(storeItemButtons[i] as Array)[j] = gameObject;
				if (Debug.isDebugBuild) Debug.Log("InitButton, storeItemButtons[i][j] =" + (storeItemButtons[i] as Array)[j]);


				// Applies the saved purchase state, which for owned cards hides the overlay or
				// shows the equip icon.
				setItemColor(i, j);
			}
		}
	}
	
	//切換武器分頁
	public virtual void setTabIndex(int tabIndex)
	{
		if (Debug.isDebugBuild) Debug.Log("setTabIndex, tabIndex =" + tabIndex);
		
		// Every getter and purchase call that follows works on the current tab and its own
		// selected index.
		tabButtonIndex = tabIndex;
		
		setTabItemView();
		mainItemInfo.UpdateItemInfo();
		subItemInfo.UpdateItemInfo();
	}
	
	public virtual int getTabIndex()
	{
		return tabButtonIndex;
	}

	public virtual int getItemSelectIndex()
	{
		return ItemSelectIndex[tabButtonIndex];
	}

	public virtual Array getStoreItemData()
	{
		return (Array)ConstInstance.StoreItemData;
	}
	
	public virtual string[] getItemInfo()
	{
		return getItemInfo(tabButtonIndex, ItemSelectIndex[tabButtonIndex]);
	}
	
	public static string[] getItemInfo(int type, int index)
	{
		return LevelData.ItemFullData[type][index];
	}
	
	public virtual int getWeaponMagazineSpace()
	{
		// Magazine size is the first field of the selected weapon's data.
		return (int)LevelData.Weapons_Data_List[tabButtonIndex][ItemSelectIndex[tabButtonIndex]][0];
	}

	public virtual Texture2D getItemTexture()
	{
		return (ItemLargeTexture[tabButtonIndex] as Array)[ItemSelectIndex[tabButtonIndex]] as Texture2D;
	}

	public virtual Texture2D getSubItemTexture()
	{
		return (ItemSubItemTexture[tabButtonIndex] as Array)[ItemSelectIndex[tabButtonIndex]] as Texture2D;
	}
	
	public virtual int getItemStatus()
	{
		return ConstInstance.StoreItemData[tabButtonIndex][ItemSelectIndex[tabButtonIndex]][1];
	}

	//設定商品狀態：1=購買，2=裝備
	public virtual bool setItemStatus(int status)
	{
		// Buying (status 1) needs at least ITEM_COST; only this case returns false, and it changes
		// nothing.
		if (status == 1 && ConstInstance.getPlayerMoney() < int.Parse(LevelData.ItemFullData[tabButtonIndex][ItemSelectIndex[tabButtonIndex]][LevelData.ITEM_COST]))
		{
			return false;
		}
		else
		{
			ConstInstance.StoreItemData[tabButtonIndex][ItemSelectIndex[tabButtonIndex]][1] = status;
		
			if (status == 1)
			{
				//挑選武器狀態1時
				if(tabButtonIndex==3)
					//購零買輔助物品的時候的音效
					PlaySound((int)SM_SOUND_LIST.Armor);
				else
					//購零買槍的時候的音效 
					PlaySound((int)SM_SOUND_LIST.Buy);

				//購買裝備時的處理,扣錢,解鎖,狀態1->2,裝配上武器,更新輔助物品資訊框
				
				updateMoney(-int.Parse(LevelData.ItemFullData[tabButtonIndex][ItemSelectIndex[tabButtonIndex]][LevelData.ITEM_COST]));
				unlockItem();
				// A new purchase starts with the bonus sub-item count and is equipped at once, so
				// status moves straight on to 2.
				ConstInstance.StoreItemData[tabButtonIndex][ItemSelectIndex[tabButtonIndex]][2] = int.Parse(LevelData.ItemFullData[tabButtonIndex][ItemSelectIndex[tabButtonIndex]][LevelData.ITEM_SUBITEM_BONUS]);
				ConstInstance.StoreItemData[tabButtonIndex][ItemSelectIndex[tabButtonIndex]][1] = 2;
				// doEquip must run before setItemColor below, because it reads the old
				// EquipmentIndex, which setItemColor overwrites with the new card.
				doEquip();
				subItemInfo.UpdateItemInfo();

				//描述card上的new圖示
				ConstInstance.setGunRemindData(tabButtonIndex,ItemSelectIndex[tabButtonIndex],2);
				// Marks this item as seen, then updates the "new" marks across all items before
				// redrawing the overlays.
				ConstInstance.setAllNewGunRemindData();
				updateItemTexture();
			}
			else if (status == 2)
			{
				PlaySound(5);

				//已購買的裝備直接裝配,並把先前的裝備狀態清除
				doEquip();
			}
			setItemColor(tabButtonIndex, ItemSelectIndex[tabButtonIndex]);
			return true;
		}
	}
	
	public virtual void doEquip()
	{
		//狀態1->2裝配上武器
		if (ConstInstance.playerInfo.EquipmentIndex[tabButtonIndex] != -1)
		{
			//先把舊的裝備改成狀態1、設定顏色、取消道具上的裝,再把新的武器道具上裝
			ConstInstance.StoreItemData[tabButtonIndex][ConstInstance.playerInfo.EquipmentIndex[tabButtonIndex]][1] = 1;
			setItemColor(tabButtonIndex, ConstInstance.playerInfo.EquipmentIndex[tabButtonIndex]);
			equipItem(false); //取消道具上的裝
		}
		equipItem(true, tabButtonIndex, ItemSelectIndex[tabButtonIndex]);
	}
	
	public virtual void unlockItem()
	{
	    unlockItem(tabButtonIndex, ItemSelectIndex[tabButtonIndex]);
	}
	
	//解鎖:將card上的圖示換成裝備圖示並隱藏
	public virtual void unlockItem(int type, int index)
	{
		GameObject gameObject = (GameObject)(storeItemButtons[type] as Array)[index];
		Transform transform = gameObject.transform;
		
		foreach (Transform childTransform in transform)
		{
			if(childTransform.name == "ItemLock" && childTransform.guiTexture)
			{
				// Puts the equip texture on the overlay but hides it, so a later equipItem(true)
				// shows the equip icon.
				childTransform.guiTexture.texture = storeItemTexture[3];
				
				childTransform.guiTexture.enabled = false;
			}
		}
	}
	
	public virtual void equipItem(bool isEquip)
	{
		// Acts on the card recorded as equipped on the current tab, not on the selected card.
		equipItem(isEquip, tabButtonIndex, ConstInstance.playerInfo.EquipmentIndex[tabButtonIndex]);
	}
	
	//顯示/隱藏card上的裝備圖示
	public virtual void equipItem(bool isEquip, int type, int index)
	{
		GameObject gameObject = (GameObject)(storeItemButtons[type] as Array)[index];
		Transform transform = gameObject.transform;
		foreach (Transform childTransform in transform)
		{
			if(childTransform.name == "ItemLock" && childTransform.guiTexture)
			{
				// Only shows or hides the overlay; its texture is left as unlockItem or
				// updateItemTexture set it.
				childTransform.guiTexture.enabled = isEquip;
			}
		}
	}
	
	public virtual int getItemCount()
	{
		return getItemCount(tabButtonIndex, ItemSelectIndex[tabButtonIndex]);
	}
	
	public static int getItemCount(int type, int index)
	{
		return ConstInstance.StoreItemData[type][index][2];
	}
	
	public virtual int buySubItem()
	{
		// The price is read before buying because for tab 3 it depends on the count, which the
		// purchase raises.
		var price = getSubItemPrice();
		var ret = buySubItem(tabButtonIndex, ItemSelectIndex[tabButtonIndex]);

		// 0 means bought, 1 already at the limit, 2 not enough money; money and sound change only
		// on 0.
		if(ret == 0) {
			updateMoney(-price);
			if(tabButtonIndex == 0 || tabButtonIndex == 1)
				PlaySound((int)SM_SOUND_LIST.BuyBullet);
			else if(tabButtonIndex == 3)
				PlaySound((int)SM_SOUND_LIST.Armor);
			else
				PlaySound((int)SM_SOUND_LIST.Buy);
		}
		
		return ret;
	}
	
	public static int buySubItem(int type, int index)
	{
		// Reaching the limit exactly blocks a purchase; the Min below keeps a purchase from
		// passing it. Example: limit 100, count 90, buy count 30 gives 100.
		if (ConstInstance.StoreItemData[type][index][2] == int.Parse(LevelData.ItemFullData[type][index][LevelData.ITEM_SUBITEM_LIMIT]))
			return 1;
		else if(ConstInstance.getPlayerMoney() < getSubItemPrice(type, index))
			return 2;
		else {
			ConstInstance.StoreItemData[type][index][2] = Mathf.Min(ConstInstance.StoreItemData[type][index][2] + int.Parse(LevelData.ItemFullData[type][index][LevelData.ITEM_SUBITEM_BUYCOUNT]), int.Parse(LevelData.ItemFullData[type][index][LevelData.ITEM_SUBITEM_LIMIT]));
			return 0;
		}
	}
	
	public virtual int getSubItemPrice()
	{
		return getSubItemPrice(tabButtonIndex, ItemSelectIndex[tabButtonIndex]);
	}
	
	public static int getSubItemPrice(int type, int index)
	{
		// Tab 3 is priced by the share still missing, in integer arithmetic before rounding.
		// Example: limit 100, count 40, cost 50 gives 60*50/100 = 30.
		if (type != 3)
			return int.Parse(LevelData.ItemFullData[type][index][LevelData.ITEM_SUBITEM_COST]);
		else
			return UnityEngine.Mathf.RoundToInt((((int.Parse(LevelData.ItemFullData[type][index][LevelData.ITEM_SUBITEM_LIMIT]) - getItemCount(type, index)) * 
			                                         int.Parse(LevelData.ItemFullData[type][index][LevelData.ITEM_SUBITEM_COST]))) / int.Parse(LevelData.ItemFullData[type][index][LevelData.ITEM_SUBITEM_LIMIT]));
	}
	
	public static int getMoney()
	{
		return ConstInstance.getPlayerMoney();
	}
	
	/**
	 * useMoney扣除道具都必須更新右上角的錢，透過-號顯示資訊
	 */
	public virtual void updateMoney(int useMoney)
	{
		ConstInstance.setPlayerMoney(useMoney);
		// The board is red when the balance is zero and white otherwise.
		board_money.text  = "" + ConstInstance.getPlayerMoney();
		board_money.material.color = (ConstInstance.getPlayerMoney() != 0)? Color.white : Color.red;
	}

	//離開程式儲存檔案
	public virtual void OnDestroy()
	{
		// Saves equipment, player info and the "new" marks, then writes them out when the object
		// is destroyed.
		ConstInstance.storeData(StoreDataType.Equipments, true);
		ConstInstance.storeData(StoreDataType.PlayerInfo, true);
		ConstInstance.storeData(StoreDataType.GunRemind, true);
		ConstInstance.writeFile();
	}
	
	
	public virtual void NextButtonPosition(int i)
	{
		// Jumps without animation to item i on the current tab.
		FixedButtonPositionX(tabButtonIndex, i);
	}
	
	public virtual void UISetBuyBulletFocused()
	{
		if (storeMain != null) storeMain.UISetBuyBulletFocused();
	}
	
	public virtual void UISetBuyGunFocused()
	{
		if (storeMain != null) storeMain.UISetBuyGunFocused();
	}
	
	public virtual void UISetTabFoucsed(int i)
	{
		if (storeMain != null) storeMain.UISetTabFoucsed(i);
		
	}
	
	public virtual void UISetGunFocused()
	{
		if (storeMain != null) storeMain.UISetGunFocused();
	}

	public virtual void NextSheetRightItem (bool is_next)
	{
		if (storeMain != null) storeMain.NextSheetRightItem(is_next);
	}
	
	//判斷武器是否有錢可以購買
	public virtual bool CheckMoneyBuyGun (int _kind,object _idx)
	{
		// The index may be any object whose text parses as an int; the result is true when the
		// balance covers ITEM_COST.
		if (ConstInstance.getPlayerMoney() < int.Parse(LevelData.ItemFullData[_kind][int.Parse(_idx.ToString())][LevelData.ITEM_COST]))
			return false;
		else
			return true;
	}

	//將仍有"new"的icon放在武器上
	public virtual void updateItemTexture()
	{
		GameObject gameObject = null;
		Transform transform = null;
		
		for (var i = 0; i < storeItemButtons.length; i++)
		{
			for (var j = 0; j < (storeItemButtons[i] as Array).length; j++)
			{
				gameObject = (GameObject)(storeItemButtons[i] as Array)[j];

				transform = gameObject.transform;
				
				foreach (Transform childTransform in transform)
				{
					// Overlay rules in order: owned items hide it, equipped items get the equip
					// texture, new items get the new mark, and otherwise it is shown with the buy
					// icon if affordable or the lock if not.
					if (childTransform.name == "ItemLock" && childTransform.guiTexture)
					{
						//商品已購買
						if(ConstInstance.StoreItemData[i][j][1]==1)
						{
							childTransform.guiTexture.enabled=false;
							continue;
						}

						//商品已裝備
						if(ConstInstance.StoreItemData[i][j][1]==2)
						{
							childTransform.guiTexture.texture =storeItemTexture[3];
							continue;
						}
						
						//描述card右上NEW的圖示
						//優先度2
						if(ConstInstance.GunRemindData[i][j]==1)
						{
							childTransform.guiTexture.texture =storeItemTexture[1];
							continue;
						}
						else
						{
							childTransform.guiTexture.enabled=true;
						}

						//描述card右上購買的圖示
						//優先度3
						if(CheckMoneyBuyGun(i,j))
						{
							childTransform.guiTexture.texture =storeItemTexture[2];
						}
						else
						{
							childTransform.guiTexture.texture =storeItemTexture[0];
						}
					}
				}
			}
		}

		// Lets the main item panel refresh its own "new" texture after the cards are redrawn.
		mainItemInfo.updateNewGUITexture();
	}

}

/*
 * Draws a bar near the bottom of the screen using Unity's immediate-mode GUI. Its left panel shows
 * either a scrolling friend list or, in building mode, a category toolbar over a scrolling row of
 * building buttons; its right panel holds a four-cell action grid or a Cancel button. Awake sizes
 * every rect from an 8-pixel cell and the screen size. OnGUI redraws the bar on each pass, then
 * reacts to GUI.changed by moving menu_status among the UI, building and control states. Two extra
 * windows, a control window and a message dialog raised through screenPrint, are drawn only while
 * their flags are set.
 */
using UnityEngine;
using System;
using System.Collections;
using Paladin.Util;

[Serializable]
public class Layout_GameUI :MonoBehaviour {
	
	public Texture2D background;
	public Font font;
	public GUISkin[] uiSkin;

	/// <summary>
	/// Menu state codes compared against menu_status and menu_ui_status. MENU_UI and
	/// MENU_UI_CONTROL both default to 0, so a new component starts in the main view with the
	/// action grid active.
	/// </summary>
	public static int MENU_UI;
	public static int MENU_UI_FRIEND =1;	
	public static int MENU_UI_CONTROL;
	
	public static int MENU_BUILDING =1;	
	public static int MENU_BUILDING_MAIN;
	public static int MENU_BUILDING_SUB =1;
	public static int MENU_BUILDING_CONTROL =2;
	public static int MENU_CONTROL =2;
	
	//To define the UI Position
	
	int UI_CELL_W=8;
	int UI_CELL_H=8;
						
	int UI_ITEM_WIDTH;
	int UI_SITEM_HEIGHT;
	int UI_MITEM_HEIGHT;
	int UI_LITEM_HEIGHT;
	int UI_XLITEM_HEIGHT;
	
	int UI_ICON_WIDTH;
	int UI_ICON_HEIGHT;
	
	int UI_TOOLBAR_WIDTH;
	int UI_TOOLBAR_HEIGHT;
		
	int UI_BORDER_W;
	int UI_BORDER_H;
	int UI_BORDER_X;
	int UI_BORDER_Y;

	int UI_INFO_W;
	int UI_INFO_H;
	int UI_INFO_X;
	int UI_INFO_Y;

	int UI_SETTING_W;
	int UI_SETTING_H;
	int UI_SETTING_X;
	int UI_SETTING_Y;

	int UI_CONTROL_W;
	int UI_CONTROL_H;
	int UI_CONTROL_X;
	int UI_CONTROL_Y;

	
	Rect uiRect;
	Rect windowRect;
	Rect infoRect;
	Rect settingRect;
	Rect testRect = new Rect(10, 10, 100, 200);
	
	/// <summary>
	/// Picks which view the bar draws, as MENU_UI, MENU_BUILDING or MENU_CONTROL. It starts at 0,
	/// which is MENU_UI.
	/// </summary>
	int menu_status;
	/// <summary>
	/// Records which panel the last change fell in. Its starting value 0 equals MENU_UI_CONTROL, so
	/// the action grid responds before any panel has been hit.
	/// </summary>
	int menu_ui_status;
	int menu_building_status;

	//Define Popup Dialog   	 
	
	int UI_DIALOG_W;
	int UI_DIALOG_H;
	int UI_DIALOG_X;
	int UI_DIALOG_Y = 80;
	Rect dialogRect;
	bool isshowDialog =false;
	string dialogString="This is a dialog";
	
	//To define the UI Scroll Position
	
	Vector2 scrollBuildPosition =Vector2.zero;
	Vector2 scrollFriendPosition =Vector2.zero;
	
	public string[] uiStrings = {"Control", "Build", "Add","Del"}; 
	public string[] buildingStrings = {"Builder","Terrain"};  
	public string[][] subbuildingStrings = {new string[] {"1x1","1x2","2x1","2x2"},new string[] {"1x1.1","1x1.2","1x1.3","1x1.4","1x1.5", 
										"1x1.6","1x1.7","1x1.8","1x1.9","1x1.10","1x1.11","1x1.12"}};
	public string[] controlStrings = {"Move","Rotate","Destroy","NO"};
	public string[]	friendStrings = {"Avery","Blake","Casey","Drew"};
	private UnityScript.Lang.Array friendArray;
	/// <summary>
	/// Counts names ever issued, starting from the four seeded friends. It is not the current list
	/// length.
	/// </summary>
	private int friendNumber;
	
	private int selIndex =-1;
	private int selSetting;
	private int selControl;
	private int selToolbar=0;
	private int selBuilding=0;
	private int selFriend=0;
	
	bool isBuilding=false;
	bool isControl=false;
	
	private int i;
	private float hSbarValue;
	private Vector2 dragDeltaPosition;
	
	public void Awake()
	{
		UI_ITEM_WIDTH =UI_CELL_W*10;
		UI_SITEM_HEIGHT=UI_CELL_H*6;
		UI_MITEM_HEIGHT=UI_CELL_H*10;
		UI_LITEM_HEIGHT=UI_CELL_H*12;
		UI_XLITEM_HEIGHT=UI_CELL_H*16;
		
		UI_ICON_WIDTH =UI_CELL_W*8;
		UI_ICON_HEIGHT = UI_CELL_H*8;
		
		UI_TOOLBAR_WIDTH =UI_CELL_W*8;
		UI_TOOLBAR_HEIGHT =UI_CELL_H*4;
		
		// Example on a 1024x768 screen: the 768x160 bar sits at x 128, y 600, one cell above the
		// bottom edge. The info panel takes 632 of its width, the 136-wide setting panel starts at
		// x 760, and the 64x256 control window sits directly above that panel at y 344.
		UI_BORDER_W = UI_CELL_W*96;
		UI_BORDER_H = UI_CELL_H*20;
		// Screen size is read when the component awakes (the engine allows it no sooner). The bar
		// is not re-centred if the resolution changes later.
		UI_BORDER_X = (Screen.width - UI_BORDER_W)/2;
		UI_BORDER_Y = Screen.height - UI_BORDER_H - UI_CELL_H;
		
		UI_INFO_W = UI_CELL_W*79;
		UI_INFO_H = UI_CELL_H*17;
		UI_INFO_X = UI_BORDER_X;
		UI_INFO_Y = UI_BORDER_Y;
		
		UI_SETTING_W = UI_CELL_W*17;
		UI_SETTING_H = UI_CELL_H*17;
		UI_SETTING_X = UI_BORDER_X+UI_INFO_W;
		UI_SETTING_Y = UI_BORDER_Y;
		
		UI_CONTROL_W = UI_ICON_WIDTH;
		UI_CONTROL_H = UI_ICON_HEIGHT*4;
		UI_CONTROL_X = UI_SETTING_X;
		UI_CONTROL_Y = UI_SETTING_Y - UI_CONTROL_H;
		
		uiRect = new Rect(UI_BORDER_X, UI_BORDER_Y, UI_BORDER_W, UI_BORDER_H);
		windowRect = new Rect(UI_CONTROL_X, UI_CONTROL_Y, UI_CONTROL_W, UI_CONTROL_H);
		infoRect = new Rect(UI_INFO_X, UI_INFO_Y, UI_INFO_W, UI_INFO_H);
		settingRect = new Rect(UI_SETTING_X, UI_SETTING_Y, UI_SETTING_W, UI_SETTING_H);
		
		UI_DIALOG_W = UI_CELL_W*24;
		UI_DIALOG_H = UI_CELL_H*16;
		UI_DIALOG_X = (Screen.width - UI_DIALOG_W)/2;
		dialogRect = new Rect(UI_DIALOG_X, UI_DIALOG_Y, UI_DIALOG_W, UI_DIALOG_H);
		
		// Friends are held in a growable array so that Add and Del can push and remove names.
		friendArray =new UnityScript.Lang.Array((IEnumerable)friendStrings);
		friendNumber = friendArray.length;
	}
	
	public void Start()
	{
		
	}
	
	public void Update ()
	{

	}
	public void OnGUI () {
	
		// Layout inside this area is placed relative to uiRect, not to the screen.
		GUILayout.BeginArea (uiRect,background);
		GUILayout.BeginHorizontal ("box",GUILayout.Width(UI_BORDER_W),GUILayout.Height(UI_BORDER_H));
	
		if(menu_status == MENU_BUILDING)
		{
			GUILayout.BeginVertical ("box",GUILayout.Width(UI_INFO_W),GUILayout.Height(UI_INFO_H));
			
			// The toolbar width scales with the number of categories: 2 times 64 gives 128.
			selToolbar = GUILayout.Toolbar (selToolbar, buildingStrings,GUILayout.Width(UI_TOOLBAR_WIDTH*buildingStrings.Length),GUILayout.Height(UI_TOOLBAR_HEIGHT));
			
			scrollBuildPosition = GUILayout.BeginScrollView (scrollBuildPosition,GUILayout.Width(UI_INFO_W),GUILayout.Height(112));
			GUILayout.BeginHorizontal ("box");
			
			// selToolbar picks the sub-list. Category 0 gives four 80-wide buttons, which fit in
			// the 632-wide panel; category 1 gives twelve, which overflow and scroll.
			for(i=0;i<subbuildingStrings[selToolbar].Length;i++)
				if (GUILayout.Button (subbuildingStrings[selToolbar][i],GUILayout.Width(UI_ITEM_WIDTH),GUILayout.Height(UI_MITEM_HEIGHT))) 
					selBuilding = i;
			
			GUILayout.EndHorizontal ();
			GUILayout.EndScrollView ();
			
			// The value Utility.doDragtoScroll returns for the scroll view just ended is
			// subtracted from its scroll position, on top of the view's own scrolling.
			scrollBuildPosition -= Utility.doDragtoScroll(GUILayoutUtility.GetLastRect(),UI_INFO_W,GUILayoutUtility.GetLastRect().width);
			
			GUILayout.EndVertical ();
		}else
		{
			scrollFriendPosition = GUILayout.BeginScrollView (scrollFriendPosition,GUILayout.Width(UI_INFO_W),GUILayout.Height(UI_INFO_H));
			GUILayout.BeginHorizontal ("box");
	
			// Buttons are read from friendArray, so added and deleted friends show. The clicked
			// entry becomes the target for Del.
			for(i=0;i<friendArray.length;i++)
				if (GUILayout.Button (""+friendArray[i],GUILayout.Width(UI_ITEM_WIDTH),GUILayout.Height(UI_LITEM_HEIGHT))) 
				{
					selFriend = i;
					screenPrint("visit = "+friendArray[selFriend]);
				}
			
			GUILayout.EndHorizontal ();
			GUILayout.EndScrollView ();
			
			scrollFriendPosition -= Utility.doDragtoScroll(GUILayoutUtility.GetLastRect(),UI_INFO_W,GUILayoutUtility.GetLastRect().width);
		}
		
		if (menu_status == MENU_UI || menu_status == MENU_CONTROL)
		{
			// The grid is seeded with -1, so selSetting only holds 0 to 3 in the pass where a cell
			// is clicked. The GUI.changed branch below relies on that click pass; while the grid is
			// hidden, Cancel clears the last pick.
			selSetting = GUILayout.SelectionGrid (-1, uiStrings, 2,GUILayout.Width(UI_ICON_WIDTH*2),GUILayout.Height(UI_ICON_HEIGHT*2));
		}
		else if (menu_status == MENU_BUILDING)
		{
			if (GUILayout.Button ("Cancel",GUILayout.Width(UI_ICON_WIDTH),GUILayout.Height(UI_ICON_HEIGHT))) 
			{
				isBuilding=false;
				menu_status = MENU_UI;
				selSetting = -1;
			}
		}
	
		GUILayout.EndHorizontal ();
		GUILayout.EndArea ();
				
		// Windows are drawn after EndArea in screen coordinates. The returned rect is stored back
		// into windowRect for the next pass.
		if(isControl)
			windowRect = GUILayout.Window(0, windowRect, DoMyWindow, background, GUILayout.Width(UI_CONTROL_W), GUILayout.Height(UI_CONTROL_H));
	
		if(isshowDialog)
		{
		    // GUILayout.Window expects a distinct id for each window: the control window is 0.
		    dialogRect = GUILayout.Window(1, dialogRect, showDialog, "Info Window");
		}
		
		// Set when a control changed during this pass. The mouse position then tells which panel
		// the change came from.
		if (GUI.changed)
		{
			if (Debug.isDebugBuild)Debug.Log ("something changed = "+Event.current.mousePosition);

			if (menu_status == MENU_UI)
			{
				// infoRect and settingRect are in screen coordinates, as mousePosition is here,
				// outside any BeginArea.
				if (infoRect.Contains(Event.current.mousePosition))
				{
					if (Debug.isDebugBuild)Debug.Log ("Inside Friends");
					menu_ui_status = MENU_UI_FRIEND;
				}
				else if (settingRect.Contains(Event.current.mousePosition))
				{
					if (Debug.isDebugBuild)Debug.Log ("Inside Setting");
					menu_ui_status = MENU_UI_CONTROL;
				}
				
				if (menu_ui_status == MENU_UI_CONTROL)
				{
					// selSetting is the cell clicked in the action grid on this pass: Control,
					// Build, Add or Del.
					switch(selSetting)
					{
						case 0:						
							if (Debug.isDebugBuild)Debug.Log ("open control");
							isControl = true;
							selControl = 0;
							menu_status = MENU_CONTROL;
							break;
						case 1:
							if (Debug.isDebugBuild)Debug.Log ("open building");
							isBuilding=true;
							menu_status = MENU_BUILDING;
							menu_building_status=MENU_BUILDING_MAIN;
							break;
						case 2:
							if (Debug.isDebugBuild)Debug.Log ("Add Friend");
							// The new name is numbered on from every friend added so far, so that
							// no two friends share a name after a deletion.
							friendArray.Push("Friend "+(++friendNumber));
							// Deleting every friend leaves selFriend at -1. Adding resets it to 0,
							// so the new friend can be selected and deleted.
							if(selFriend<0) selFriend=0;
							
							break;
						case 3:
							// Del does nothing on an empty list, so friendArray[selFriend] is only
							// read when at least one entry exists.
							if(friendArray.length>0)
							{
								if (Debug.isDebugBuild)Debug.Log ("Del Friend = "+friendArray[selFriend]);
								friendArray.RemoveAt(selFriend);
								// Deleting the last entry moves the selection back one. With four
								// friends and selFriend 3, the list shrinks to three and selFriend
								// becomes 2; deleting the only friend leaves -1.
								if(selFriend == friendArray.length)
									selFriend--;	
							}
					
							break;
					}
				}
				else if (menu_ui_status == MENU_UI_FRIEND)
				{
					if (Debug.isDebugBuild)Debug.Log ("scroll to = "+scrollFriendPosition);
				}
			}
			else if (menu_status == MENU_BUILDING)
			{
				if (Debug.isDebugBuild)Debug.Log ("show the building = "+buildingStrings[selToolbar]);
				if (Debug.isDebugBuild)Debug.Log ("scroll to = "+scrollBuildPosition);
			}
			else if (menu_status == MENU_CONTROL)
			{
				// Clicking the grid's first cell, Control, while the window is open closes it
				// again, so the cell toggles the window.
				if(selSetting == 0)
				{

					isControl = false;
					menu_status = MENU_UI;

					if (Debug.isDebugBuild)Debug.Log ("close control");
				}
				else
					if (Debug.isDebugBuild)Debug.Log ("clicked = "+selSetting);
			}
			
		}
				
		// The bar's rect is passed to KeyEvent on every OnGUI pass.
		Rect[] checkRect= {uiRect};		
		KeyEvent.setOnGUIFlag(checkRect);

	}

	/// <summary>
	/// Body of window 0: a one-column grid seeded with -1, so it reports a cell only on the pass
	/// where it is clicked. Any pick closes the window and returns the bar to MENU_UI. The first
	/// three picks also raise the dialog through screenPrint.
	/// </summary>
	public void DoMyWindow (int windowID) {
	
		// The event type is read before the grid runs, because a control that handles the click
		// turns the event into Used.
		bool consume = (Event.current.type == EventType.MouseDown);
		selControl = GUILayout.SelectionGrid (-1, controlStrings, 1,GUILayout.Width(UI_CONTROL_W),GUILayout.Height(UI_CONTROL_H));
		
		switch (selControl)
		{
			case 0:
				screenPrint("Move control");
				break;
			case 1:
				screenPrint("Rotate control");
				break;
			case 2:
				screenPrint("Destroy control");
				break;
			case 3:
				if (Debug.isDebugBuild)Debug.Log ("Close control");
				break;
		}
		if(selControl!=-1)
		{
			menu_status = MENU_UI;
			isControl = false;	
		}
		
		// Consumes a click reaching the window, so nothing behind it reacts; layout and repaint
		// pass on.
		if (consume) Event.current.Use();
	
	}
	
	//To show the text in the screen center	
	public void screenPrint(string str)
	{
		// Replaces any text already shown. OnGUI keeps drawing the dialog while isshowDialog stays
		// set, until OK is clicked.
		dialogString=str;
	    isshowDialog =true;
	}

    public void showDialog(int windowID) {
        bool consume = (Event.current.type == EventType.MouseDown);
		// Body of window 1: the stored text and an OK button. Clicking OK clears isshowDialog, so
		// OnGUI stops drawing the window.
		GUILayout.Label(dialogString,GUILayout.Height(UI_XLITEM_HEIGHT));
		if (GUILayout.Button ("OK",GUILayout.Height(UI_SITEM_HEIGHT))) 
			isshowDialog =false;
			
		if (Debug.isDebugBuild)Debug.Log("before use ="+Event.current.type);
        // Same consumption as the control window. The logs before and after show a click's event
        // type changing to Used.
        if (consume) Event.current.Use();
	    if (Debug.isDebugBuild)Debug.Log("after use ="+Event.current.type);
    }
   
	public void Main()
	{
		
	}
}

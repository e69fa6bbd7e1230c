using UnityEngine;

[System.Serializable]
public class RotateSingleGUI : MonoBehaviour 
{
	public int  rotType;
	public float rotAngle = 10;
	public Vector2 referencePoint;
	public float  referenceAngle = 5;
	public bool referenceParent;
	public bool  isTexture = true;
	
	protected Vector2 pivotPoint;
	protected Rect tempRect;
	protected GUIElement guiComponent;
	
	protected bool beGUIDrawCall;
	protected int lastFrame_GUIDrawCall;
	
	//not use inspector
	protected static Color COLOR_FOCUSED = new Color(0.8f,0.8f,0.8f);
	protected static Color COLOR_NORMAL = new Color(1.0f,1.0f,1.0f);
	protected static Color COLOR_DISABLED = new Color(0.5f,0.5f,0.5f);
	
	//draw gui cache
	protected static Color originalColor = COLOR_NORMAL;
	
	// Use this for initialization
	public virtual void Awake() {
		// No GUILayout is used, which skips the layout event pass in OnGUI.
		useGUILayout = false;
	}
	public virtual void Start () {
		if(isTexture)
			guiComponent = guiTexture;
		else
			guiComponent = guiText;
			
		// The element itself is hidden; only the copy drawn in OnGUI is visible.
		guiComponent.enabled = false;
		
		//assign reference point to parent transform
		if( rotType != 0 && referenceParent && transform.parent && transform.parent.guiTexture){
			referencePoint = getpivotPoint(transform.parent.guiTexture.pixelInset,true);
		}
		calcRotateData(rotType,guiComponent);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	//tool function
	public virtual Vector2 getpivotPoint(Rect ScreenRect, bool toGUI){
		//translate unity GUI system
		//Due to one axis is in reversed different to GUI Rect and Ray, we need to check where it comes
		//1.if it's startRay, the y more higher, the real position is lower
		
		var ret = new Vector2(ScreenRect.x + ScreenRect.width/2, ScreenRect.y + ScreenRect.height/2);
		
		if(toGUI){
			// Screen space grows upward and GUI space downward, so y is mirrored against the
			// screen height.
			ret = new Vector2(ret.x , Screen.height - ret.y);//pair for GUI rect
		}
		//result is GUI OnGUI position
		return ret;
	}
	public virtual Rect rotateRect(Rect originalRect, Vector2 pivotPoint, float rotateAngle){
		originalRect = ScreentoGUI(originalRect);//need to change to GUI Mode
		
		var curPosition = new Vector2(originalRect.x + originalRect.width/2, originalRect.y + originalRect.height/2);
		Vector2 newPosition;
		
		// Rotation happens relative to the pivot: move the centre to the pivot's origin, rotate
		// around z, move back. Width and height are kept.
		curPosition -= pivotPoint;
		var quat = Quaternion.AngleAxis(rotateAngle, Vector3.forward);
		var tmpV3 = new Vector3(curPosition.x, curPosition.y, 0);
		tmpV3 = quat * tmpV3;
		newPosition = pivotPoint + new Vector2(tmpV3.x, tmpV3.y);
		
		return new Rect(newPosition.x - originalRect.width/2, newPosition.y - originalRect.height/2, originalRect.width, originalRect.height);
	}
	public virtual Rect ScreentoGUI(Rect ScreenRect){
		// Text rects grow 2 pixels on each side, e.g. (10,20,100,30) becomes x 8, width 104,
		// height 34, so label glyphs are not clipped.
		return new Rect(ScreenRect.x + (!isTexture?-2:0), Screen.height - ScreenRect.height - ScreenRect.y + (!isTexture?-2:0), ScreenRect.width + (!isTexture?4:0), ScreenRect.height + (!isTexture?4:0));
	}
	//VS calc+draw for GUILayout
	public virtual void calcRotateData(int _rotType, GUIElement _guiComponent){
		//only calc the tempRect and pivotPoint once
		switch(_rotType){
			// Type 1 leaves pivotPoint as it was; drawing with type 1 uses referencePoint instead.
			case 0://rotate self
				tempRect = ScreentoGUI(_guiComponent.GetScreenRect());
				pivotPoint = getpivotPoint(tempRect, false);
				break;
			case 1://rotate as parent
				tempRect = ScreentoGUI(_guiComponent.GetScreenRect());
				break;
			case 2://rotate specify pivot
				tempRect = rotateRect(_guiComponent.GetScreenRect(), referencePoint, referenceAngle);
				pivotPoint = getpivotPoint(tempRect, false);
				break;
		}
	}
	
	public virtual Vector2 RotateAroundPivot(int _rotType){
		Vector2 v_pivotPoint = default(Vector2);
		switch(_rotType){
			case 0://rotate self
				GUIUtility.RotateAroundPivot(rotAngle, pivotPoint);
				v_pivotPoint = pivotPoint;
				break;
			case 1://rotate as parent
				GUIUtility.RotateAroundPivot(rotAngle, referencePoint);
				v_pivotPoint = referencePoint;
				break;
			case 2://rotate specify pivot
				// Type 2 turns about the centre of the rect that was already rotated around
				// referencePoint.
				v_pivotPoint = getpivotPoint(tempRect, false);
				GUIUtility.RotateAroundPivot(rotAngle, v_pivotPoint);
				break;
		}
		return v_pivotPoint;
	}
	
	public virtual void drawRotateGUI()
	{
		if (isTexture)
			GUI.DrawTexture(tempRect, guiComponent.guiTexture.texture, ScaleMode.ScaleAndCrop, true, tempRect.width / tempRect.height);
		else
		{
			GUI.skin.font = guiComponent.guiText.font;//can follow the font type
			GUI.contentColor = guiComponent.guiText.material.color;//text color
			GUI.Label(tempRect, guiComponent.guiText.text);
			// Content colour is reset so later GUI calls in the frame do not keep the text colour.
			GUI.contentColor = originalColor;
		}
	}
	
	public virtual bool checkDrawCall(){
		// The frame check stops a second repaint event in the same frame from drawing twice.
		if(Time.frameCount != lastFrame_GUIDrawCall && Event.current.type == EventType.Repaint){
			lastFrame_GUIDrawCall = Time.frameCount;
			return true;
		}
		return false;
	}

	public virtual void OnGUI()
	{
		if(ConstInstance.isFadeLoadingLevel){//check fading state 
			return;
		}
		if(checkDrawCall()){
			RotateAroundPivot(rotType);
			drawRotateGUI();
		}
	}
}

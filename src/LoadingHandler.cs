/*
 * Sets the loading screen's tip by build region: en_US gets a line-wrapped text tip, and any other
 * region gets a tip image, with the unused display turned off.
 */
using UnityEngine;

[System.Serializable]
public class LoadingHandler : MonoBehaviour {

    public GUITexture gui_loading; //ロード中の画像
    public GUITexture gui_loading2; //（地域画像対応版）ロード中の画像

    public GUIText gui_tip; //TIP
    public GUITexture gui_tip2; //（地域画像対応版）TIP

    public int chars_per_Line = 36;
    private bool isCropOffset_Fix;
    //=============================================
    public virtual void Awake () {

    }

    public virtual void Start () {
        // The flag limits this lookup to the first Start of this component.
        if (!isCropOffset_Fix){
            isCropOffset_Fix = true;
            AdjustGUIOnScreenScript scr = gui_loading.GetComponent(typeof(AdjustGUIOnScreenScript)) as AdjustGUIOnScreenScript;
        }
    }
    
    public virtual void setTip () {
        //地域別のTIPを設定する
        if (ConstInstance.buildLocal == Local.en_US) {
            gui_tip.enabled = true;
            gui_tip2.enabled = false;
            // The tip text is wrapped at chars_per_Line characters per line, 36 by default.
            gui_tip.text = Paladin.Util.Utility.lineWrap(ConstInstance.getLoadingTip(), chars_per_Line, true);
        }else{
            gui_tip2.enabled = true;
            gui_tip.enabled = false;
            gui_tip2.texture = ConstInstance.getLoadingTipTexture();
        }
    }
}

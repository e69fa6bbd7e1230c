/*
 * Shows a full-screen overlay while waiting to reveal the menu buttons, then fades the buttons in
 * and removes itself. Awake either starts the reveal at once (in the editor, or when
 * ConstInstance.isFirstInGame is already set) or hides the buttons and waits. While waiting,
 * Update pulses the overlay's alpha and counts time until a login result or a timeout triggers
 * DoEffect. After DoEffect, Update fades the buttons in over timeToHide seconds and then destroys
 * the object.
 */
using UnityEngine;

[System.Serializable]
public class LoadingEffect : MonoBehaviour {
    public MainMenuHandler pMainScript;

    public GUITexture[] buttonObject;

    public GUITexture gameCenterBtnObject;

    public float timeToHide = 1.0f;
    /// <summary>
    /// Shared by both phases: it times the overlay pulse while waiting and the button fade-in
    /// afterwards, so it is reset whenever a phase starts.
    /// </summary>
    private float timeToHideCnt;
    
    public float timeToStart = 5.0f;
    public float timeToStartOffLine = 3.0f;
    private float timeToStartCnt;

    private bool isDoEffect;
    private bool fadeOut = true;
    
    //===============================================
    public virtual void Awake () {
        if (Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.OSXEditor){
            DoEffect();
        }else{
            //初回起動のみはボタン表示しておく。
            if(!ConstInstance.isFirstInGame){
                // Only the first Awake of a run, before the flag set below, hides the buttons and
                // waits; any later Awake goes straight to the fade-in.
                SetButtonObject(false);
            }else{
                DoEffect();
            }
        }

        //初回起動設定      
        ConstInstance.isFirstInGame = true;
    }

    public virtual void SetButtonObject (bool is_open) {
        //通常のボタン
        for (int i = 0; i < buttonObject.Length; i++){ buttonObject[i].enabled = is_open; }
        //ゲームセンターボタン
        if (gameCenterBtnObject != null){ gameCenterBtnObject.guiTexture.enabled = false; }
        //自身（黒背景）
        if (is_open) { guiTexture.enabled = false; }
        
        //カウンタ初期化
        timeToHideCnt = 0;
    }

    public virtual void SetButtonObjectAlpha (int alphas) {
        //通常のボタン
        for (int i = 0; i < buttonObject.Length; i++){
            Color color = buttonObject[i].color;
            // The int value sets the alpha to exactly 0 or 1; DoEffect passes 0, so the buttons
            // start invisible.
            color.a = alphas;
            buttonObject[i].color = color;
        }
    }

    public virtual void FadeInButtonObject () {
        //ボタンとラベル
        for (int i = 0; i < buttonObject.Length; i++){
            Color color = buttonObject[i].color;
            // Lerp clamps the rate, so with timeToHide 1 the alpha is 0.5 after 0.5 s and stays at
            // 1 once the counter passes 1.
            color.a = Mathf.Lerp (0, 1 , timeToHideCnt / timeToHide);
            buttonObject[i].color = color;
        }
    }

    public virtual void DoEffect () {
        //全体のボタン系をアクティブ
        SetButtonObject (true);

        //透明にする
        SetButtonObjectAlpha (0);

        //フラグをオンに
        isDoEffect = true;
        
        //フェードアウトフラグを落とす
        fadeOut = false;
    }

    public virtual void Update () {
        // False until DoEffect, so this branch is the waiting phase.
        if(!isDoEffect){
            //時間カウント
            timeToHideCnt += Time.deltaTime;
            //スタートまでの時間のカウント
            timeToStartCnt += Time.deltaTime;

            //フェードイン、フェードアウトエフェクト
            float rate = timeToHideCnt / timeToHide;
            if (fadeOut) {
                float a = Mathf.Lerp (1, 0, rate);
                Color color = guiTexture.color;
                color.a = a;
                guiTexture.color = color;
            }else{
                float a = Mathf.Lerp (0, 1, rate);
                Color color = guiTexture.color;
                color.a = a;
                guiTexture.color = color;
            }
            
            //時間が来たら色々初期化しちゃう
            if (timeToHideCnt > timeToHide){
                timeToHideCnt = 0;
                // Flipping the direction makes the overlay go from 1 to 0 and then back to 1, once
                // per timeToHide.
                fadeOut = !fadeOut;
            }   
            
            //ゲームセンターログインの場合
            if (pMainScript != null) {
                // A result of 1 reveals the buttons at once; a result of -1 waits until
                // timeToStartOffLine has passed.
                if (pMainScript.GetisLoginOpenFeint() == 1 					//ログイン成功している場合
                    || (pMainScript.GetisLoginOpenFeint() == -1 			//ログイン中止の場合
                    && timeToStartCnt >= timeToStartOffLine)) {				//オフライン時の開始時間を過ぎた場合
                    DoEffect ();	//ボタン表示する
                }
            }
            
            //条件に合致していたらボタン表示する
            if (timeToStartCnt >= timeToStart) {
                DoEffect ();
            }
        }else{
            timeToHideCnt += Time.deltaTime;
            FadeInButtonObject();
            if (timeToHideCnt > timeToHide){
                Destroy(transform.gameObject);
            }
        }
    }
}

using UnityEngine;

[System.Serializable]
public class LoadMainButtonScene : MonoBehaviour {

    public MusicObject musicScript;
    public float timeToPlayMusic = 0.5f;

    public virtual void Awake () {
    }
    
    public virtual void Start () {
        // Analytics starts once a run: the first visit logs one view plus the build and device
        // metrics, and marks it started so that a return to the menu does not start it again.
        if (ConstInstance.isPlaytomicInit == false) {
            ConstInstance.isPlaytomicInit = true;
            //解析初期化
            Playtomic.Initialize(
                0L,
                "YOUR_PLAYTOMIC_GUID",
                "YOUR_PLAYTOMIC_API_KEY"
            );
			Playtomic.Log.View();
			
			//アプリ情報
			Playtomic.Log.CustomMetric(ConstInstance.operatorChannel + "_" + ConstInstance.buildLocal, "BuildInfo");
			Playtomic.Log.CustomMetric(SystemInfo.deviceModel + "_" + SystemInfo.operatingSystem, "DeviceInfo");
        }

        Application.LoadLevelAdditive( LevelLoadFade.GetSceneVersion("MainMenuButton") );
    }
    
    public virtual void Update () {
        // The countdown fires once. The music starts on the first frame the timer drops to zero or
        // below, and never again after that. A start value of zero or less never plays it.
        if (timeToPlayMusic > 0) {
            timeToPlayMusic -= Time.deltaTime;
            if (timeToPlayMusic <= 0) {
                if (musicScript != null) {
                    musicScript.PlayMusic(0);
                }
            }
        }
    }
}

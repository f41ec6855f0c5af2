/*
 * Drives the in-level display: finds the two cameras by name, runs a level timer shown as minutes
 * and seconds, switches star objects off as play time passes thresholds in Model.timerStars, and
 * starts a pulsing red warning once the last threshold is reached. Update calls CountDownInLevel
 * every frame; StartTimer, StopTimer, ClearTimer, TimerShow and TimerHide reset, halt or hide it,
 * and some of them also answer Messenger events registered in OnEnable. Each text setter commits
 * its tk2d mesh after assigning.
 */
using UnityEngine;
using System.Collections;

public class View : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the text setters below are reached through it.
    /// </summary>
    public static View V;
    public static Liquid liquid;
    public UISlider slider;
    public SpriteText _currentLevel;
    public tk2dTextMesh _timerMinute, _timerSeconds, _timeLevelComplete, _scoreLevelComplete, _starsLevelComplete;
    public static Camera MainCamera, SceneCamera;
    public SpriteText FPSValue;
    /// <summary>
    /// Last green and blue level written by ChangeColor, falling from 1 toward 0.1.
    /// </summary>
    public float currentRedColor;
    /// <summary>
    /// UpdateStars toggles stars[1] to stars[4]; stars[0] is not touched here.
    /// </summary>
    public GameObject[] stars = new GameObject[5];

    private float updateInterval = 0.5f;
    private float accum;
    private int frames;
    private float timeleft;
    private int minutes;
    private int seconds;
    private bool timerStarted;
    /// <summary>
    /// Time.time when StartTimer ran; elapsed time is measured from it.
    /// </summary>
    private float startTime;
    private float elapsedSeconds;
    /// <summary>
    /// Keeps CountDownInLevel from starting ChangeColor again once the warning runs; cleared by
    /// StartTimer.
    /// </summary>
    private bool redColorChanged;
    public static Transform sceneCameraTransform;
    private GoTween _tweenScaleMin;
    private GoTween _tweenScaleSec;

    public string TimerMinute {
        get { return _timerMinute.text; }

        set {
            // Appends " :" so the two labels read as minutes : seconds.
            _timerMinute.text = value + " :";
            _timerMinute.Commit();
        }
    }
    
    public string TimerSeconds {
        get { return _timerSeconds.text; }
        set {
            _timerSeconds.text = value;
            _timerSeconds.Commit();
        }
    }

    public string ScoreLevelComplete {
        get { return _scoreLevelComplete.text; }
        set {
            _scoreLevelComplete.text = value;
            _scoreLevelComplete.Commit();
        }
    }

    public string TimeLevelComplete {
        get { return _timeLevelComplete.text; }
        set {
            _timeLevelComplete.text = value;
            _timeLevelComplete.Commit();
        }
    }

    public string StarsLevelComplete {
        get { return _starsLevelComplete.text; }
        set {
            _starsLevelComplete.text = value;
            _starsLevelComplete.Commit();
        }
    }

    private void Awake () {
        // Camera.allCameras lists enabled cameras only. If none is named SceneCamera and the
        // static field is still null, reading its transform below throws.
        for (int i = 0; i < Camera.allCameras.Length; i++) {
            switch (Camera.allCameras[i].name) {
                case "SceneCamera":
                    SceneCamera = Camera.allCameras[i];
                    // Orthographic sorting orders transparent objects by depth along the view axis
                    // rather than by distance from the camera position.
                    SceneCamera.transparencySortMode = TransparencySortMode.Orthographic;
                break;

                case "MainCamera":
                    MainCamera = Camera.allCameras[i];
                    MainCamera.transparencySortMode = TransparencySortMode.Orthographic;
                break;
            }
        }

        sceneCameraTransform = SceneCamera.transform;
        V = this;
    }

    private void Start() {
        timeleft = updateInterval;
    }

    private void Update() {
        CountDownInLevel();
    }

    /// <summary>
    /// Elapsed time is rounded up, so 0.2 s counts as 1. Display and stars change only when this
    /// count passes Model.M.playTime, otherwise the method returns early, so the work runs once per
    /// new second rather than every frame.
    /// </summary>
    public void CountDownInLevel() {
        if (timerStarted) {
            elapsedSeconds = Mathf.Ceil(Time.time - startTime);

            if (Model.M.playTime < elapsedSeconds) {
                Model.M.playTime = elapsedSeconds;
            }
            else {
                return;
            }


            // With playTime 75 this gives 1 and 15, shown as "1 :" and "15"; D2 pads 5 seconds to
            // "05".
            minutes = (int)(Model.M.playTime / 60);
            seconds = (int)(Model.M.playTime % 60);
            V.TimerMinute = string.Format("{0:D1}", minutes);
            V.TimerSeconds = string.Format("{0:D2}", seconds);
    
            UpdateStars();

            // The last threshold, timerStars[5], is where stars[4] goes off; the flag stops the
            // warning from starting twice.
            if (Model.M.playTime >= Model.timerStars[5] && !redColorChanged) {
                StartCoroutine("ChangeColor");
            }
        }  
    }

    /// <summary>
    /// Each star stays on while play time is at or below its threshold: stars[4] with
    /// timerStars[5], stars[3] with timerStars[4], and so on down to stars[1] with timerStars[2].
    /// </summary>
    private void UpdateStars() {
        if (Model.M.playTime <= Model.timerStars[5]) {
            stars[4].gameObject.SetActiveRecursively(true); 
        }
        else {
            stars[4].gameObject.SetActiveRecursively(false);
        }
        if (Model.M.playTime <= Model.timerStars[4]) {
            stars[3].gameObject.SetActiveRecursively(true); 
        }
        else {
            stars[3].gameObject.SetActiveRecursively(false);
        }
        if (Model.M.playTime <= Model.timerStars[3]) {
            stars[2].gameObject.SetActiveRecursively(true);
        }
        else {
            stars[2].gameObject.SetActiveRecursively(false);
        }
        if (Model.M.playTime <= Model.timerStars[2]) {
            stars[1].gameObject.SetActiveRecursively(true);
        }
        else {
            stars[1].gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Lowers green and blue by 1/totalsec per second while redColor stays above 0.1: totalsec 30
    /// gives about 27 one-second ticks, ending near (1, 0.1, 0.1). It then repeats the timeout
    /// sound every second with a different last argument until a StopCoroutine by name ends it.
    /// </summary>
    IEnumerator ChangeColor() {
        redColorChanged = true;
        StartTextTween();
        float totalsec = (Model.timerStars[1] - Model.timerStars[5]);
        float redColor = 1f;
        while (redColor > 0.1f) {
            currentRedColor = redColor;
            AudioManager.A.OnSound("timeout", false, 1f, 0.3f);
            redColor -= 1f / totalsec;
            _timerSeconds.color = GetRedColor(redColor);
            _timerMinute.color = _timerSeconds.color;
            yield return new WaitForSeconds(1f);
        }

        while (true) {
            AudioManager.A.OnSound("timeout", false, 1f, 0.7f);
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Full red with equal green and blue, so 1 gives white and lower values a deeper red.
    /// </summary>
    private Color GetRedColor(float r) {
        return new Color(1f, r, r);
    }

    /// <summary>
    /// Halts counting, the pulse and the warning, but leaves the shown time and color as they are.
    /// StopCoroutine by name works because ChangeColor is started by name.
    /// </summary>
    public void StopTimer() {     
        StopTextTween();
        timerStarted = false;
        StopCoroutine("ChangeColor");
    }

    /// <summary>
    /// Resets display, colors and pulse, but leaves timerStarted and playTime unchanged.
    /// </summary>
    public void ClearTimer() {
        StopTextTween();
        StopCoroutine("ChangeColor");
        _timerSeconds.color = Color.white;
        _timerMinute.color = Color.white;
        View.V.TimerMinute = string.Format("{0:D1}", 0); ;
        View.V.TimerSeconds = string.Format("{0:D2}", 0);
    }

    public void StartTimer() {
        // Stops any warning still running, its pulse included, then resets display, colors and the
        // warning flag for a fresh run.
        StopCoroutine("ChangeColor");
        StopTextTween();
        View.V.TimerMinute = string.Format("{0:D1}", 0); ;
        View.V.TimerSeconds = string.Format("{0:D2}", 0);
        // playTime reset to 0 so the first rounded second, 1, passes the check in
        // CountDownInLevel.
        Model.M.playTime = 0;
        startTime = Time.time;
        timerStarted = true;
        redColorChanged = false;
        _timerSeconds.color = Color.white;
        _timerMinute.color = Color.white;
    }

     /// <summary>
     /// Two endless ping-pong tweens that scale both labels toward 0.5 and back, 0.7 s each way
     /// with a QuartIn ease.
     /// </summary>
     public void StartTextTween() {
         _tweenScaleMin = Go.to(_timerMinute.transform, 0.7f, new GoTweenConfig().setIterations(-1, GoLoopType.PingPong).setEaseType(GoEaseType.QuartIn).scale(new Vector3(0.5f, 0.5f, 0.5f))) ;
         _tweenScaleSec = Go.to(_timerSeconds.transform, 0.7f,new GoTweenConfig().setIterations(-1, GoLoopType.PingPong).setEaseType(GoEaseType.QuartIn).scale(new Vector3(0.5f, 0.5f, 0.5f)));
     }

     /// <summary>
     /// Destroying a tween leaves the label at whatever scale it had reached, so both scales are
     /// set back to 1.
     /// </summary>
     public void StopTextTween() {
         if (_tweenScaleMin != null)
             _tweenScaleMin.destroy();

         if (_tweenScaleSec != null)
             _tweenScaleSec.destroy();

         _timerMinute.transform.localScale = new Vector3(1, 1, 1);
         _timerSeconds.transform.localScale = new Vector3(1, 1, 1);
     }

    /// <summary>
    /// Press feedback: shrinks to 0.9 in 0.05 s; uiButtonUp returns it to 1.
    /// </summary>
    public void uiButtonDown(Transform tr) {
        Go.to(tr, 0.05f, new GoTweenConfig().scale(new Vector3(0.9f, 0.9f, 0.9f))) ;
    }

    public void uiButtonUp(Transform tr) {
        Go.to(tr, 0.05f, new GoTweenConfig().scale(new Vector3(1f, 1f, 1f))) ;
    }

    private void SetFPS() {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0) {
            float fps = accum / frames;
            FPSValue.Text = System.String.Format("{0:F2}", fps);
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }

    public void TimerShow() {
        _timerMinute.gameObject.SetActiveRecursively(true);
        _timerSeconds.gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Stops the timer, shows 0 :00 and hides both labels; answers SelectLevelBringIn and
    /// MainMenuBringIn.
    /// </summary>
    public void TimerHide() {
        StopTimer();
        View.V.TimerMinute = string.Format("{0:D1}", 0);
        View.V.TimerSeconds = string.Format("{0:D2}", 0);
        _timerMinute.gameObject.SetActiveRecursively(false);
        _timerSeconds.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Each listener added here is removed in OnDisable.
    /// </summary>
    private void OnEnable() {
        Messenger.AddListener(GameEvents.StopGame, StopTimer);
        Messenger.AddListener(GuiEvents.SelectLevelBringIn, TimerHide);
        Messenger.AddListener(GuiEvents.MainMenuBringIn, TimerHide);
        Messenger.AddListener(GuiEvents.InGameMenuBringIn, TimerShow);
    }

    private void OnDisable() {
        Messenger.RemoveListener(GameEvents.StopGame, StopTimer);
        Messenger.RemoveListener(GuiEvents.SelectLevelBringIn, TimerHide);
        Messenger.RemoveListener(GuiEvents.MainMenuBringIn, TimerHide);
        Messenger.RemoveListener(GuiEvents.InGameMenuBringIn, TimerShow);
    }
}

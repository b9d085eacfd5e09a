/*
 * Moves an object, mainly the 3D camera, along a curve through movePath while aiming it at the
 * matching point on lookPath. A ValueTo tween drives percentage between 0 and 1 over time seconds,
 * and OnGUI places the object at that fraction. When a slide ends, OnCompleteSlide can show the
 * in-game HUD, go back to the main path or stop all path updates. It then raises OnPathComplete
 * and sends targetFunction to target. AddNewPoint and ReturnToMainPath swap in short two-point
 * detours and restore the main paths afterwards.
 */
using System;
using UnityEngine;

public class SinglePath : MonoBehaviour {

    /// <summary>
    /// This flag is static, so it is shared by every SinglePath. Stop and a stopped detour clear it
    /// for all of them, and only ReturnToMainPath sets it again.
    /// </summary>
    public static bool updatePath = true;

    public Transform[] lookPath;
    public Transform[] movePath;
    public Transform lookTarget;
    /// <summary>
    /// The path starts paused, so OnGUI places nothing until goEnd or goBeginning runs.
    /// </summary>
    public bool paused = true;
    public bool finished = false;
	/// <summary>
	/// The fraction along both paths, from 0 to 1, written by SlidePercentage while a slide runs.
	/// </summary>
	public float percentage = 0.0f;
    /// <summary>
    /// Seconds per full slide. AddNewPoint sets 1, ReturnToMainPath sets 100, and finishing the
    /// return sets 30.
    /// </summary>
    public float time;
    /// <summary>
    /// Delays the start of a slide in either direction; waitingTimeEnd delays sendMessage after
    /// completion.
    /// </summary>
    public float waitingTimeBeginning = 0.0f;
    public float waitingTimeEnd = 0.0f;
    public iTween.EaseType easeType;
	
    public GameObject target;
    public string targetFunction;

    /// <summary>
    /// Prefabs cloned by AddNewPoint to make its temporary points.
    /// </summary>
    public GameObject lastLookPoint;
    public GameObject lastMovePoint;
    public Transform referenceLookPoint;

    public Transform firstLookPoint;
    public Transform firstMovePoint;

    /// <summary>
    /// When set, completion stops every tween and clears updatePath.
    /// </summary>
    private bool _stopPath;
    /// <summary>
    /// When set, completion restores the main paths and restarts toward the end.
    /// </summary>
    private bool _returnToMainPath;
    /// <summary>
    /// When set, completion shows the HUD once.
    /// </summary>
    private bool _showHud;

    public event Action OnPathComplete;
    
    /// <summary>
    /// Saved at Start and by AddNewPoint, so a detour can be undone.
    /// </summary>
    private Transform[] mainLookPath;
    private Transform[] mainMovePath;

    /// <summary>
    /// Passed to every tween in SlideTo. With the default loop value, the tween repeats from its
    /// start instead of ending once.
    /// </summary>
    iTween.LoopType _loopType = iTween.LoopType.loop;
    public iTween.LoopType LoopType
    {
        get
        {
            return _loopType;
        }
        set
        {
            _loopType = value;
        }
    }

    public bool ShowHud
    {
        get {
            return _showHud;
        }
        set {
            _showHud = value;
        }
    }

   
 
    public float CalculateDistance() {

        float distance = 0;

        // Adds the straight-line distances between consecutive move points; points at z 0, 3 and 7
        // give 7. An empty or one-point path gives 0.
        for(int i = movePath.Length -1; i > 0; i--) 
        {
            distance += Vector3.Distance(movePath[i].position, movePath[i - 1].position);
        }

        return distance;
    }

    // Use this for initialization
    void  Start (){
        // The inspector paths become the main paths before the first slide starts.
        mainLookPath = lookPath;
        mainMovePath = movePath;

        moveToEnd();
    }
    
    // Update is called once per frame
    void  Update (){

    }
    
    /// <summary>
    /// OnGUI can run several times per frame, but each call reapplies the same percentage, so
    /// repeated calls give the same result.
    /// </summary>
    void OnGUI() {
        if(paused == false) {
            if(updatePath && movePath != null && movePath.Length > 0) {

                iTween.PutOnPath(gameObject, movePath, percentage);
                
                // The look target, if set, rides the look path at the same fraction. The object
                // then faces that point on the look path.
                if(lookPath.Length > 0) {


                    if(lookTarget) {
                        iTween.PutOnPath(lookTarget, lookPath, percentage);
                    }
                    
                    gameObject.transform.LookAt(iTween.PointOnPath(lookPath, percentage));
                }
            }
        }
    }
    
    /// <summary>
    /// Jumps straight back to the start without a tween. movePath must not be empty.
    /// </summary>
    public void reset() {
        percentage = 0;
        finished =false;
        iTween.PutOnPath(gameObject, movePath, 0);
    }
    
    void  OnDrawGizmos (){
        // The scene view shows the move path in magenta and the look path in cyan, with a black
        // line to the look target. A red forward ray 1000 units long is drawn last.
        iTween.DrawPath(movePath, Color.magenta);
        if(lookPath.Length >0){
            iTween.DrawPath(lookPath, Color.cyan);
            
            Gizmos.color = Color.black;
            if(lookTarget) {
                Gizmos.DrawLine (transform.position,lookTarget.position);
            }
        }
		
		Gizmos.color = Color.red;
		Vector3 fwd = transform.TransformDirection (Vector3.forward) * 1000;
		Gizmos.DrawRay(transform.position, fwd);
    }
    
    
    private void SlideTo(float position) {
        // Stops any earlier tween on this object, so it no longer writes percentage.
        iTween.Stop(gameObject);
        // The tween starts from the current percentage, so an interrupted slide carries on from
        // where it is. SlidePercentage receives each value, and OnCompleteSlide runs on this
        // object at the end.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", percentage,
            "to", position,
            "time", time,
            "easetype", easeType,
            "looptype", _loopType,
            "onupdate", "SlidePercentage",
            "oncomplete", "OnCompleteSlide",
            "oncompletetarget", gameObject
            ));
    }
    void SlidePercentage(float p) {
        percentage = p;
    }
    
    /// <summary>
    /// The steps run in a fixed order: mark finished, show the HUD, return to the main path, stop,
    /// raise the event, and finally send the message.
    /// </summary>
    void OnCompleteSlide() {
        finished = true;
        if(_showHud)
        {

            // The camera snaps to the first move point before the menu switches to the in-game
            // screen.
            FixFinalCameraMovePoint();

            // Expects an object with the menu controller tag that carries a MenuManager.
            GameObject lMenuController = GameObject.FindGameObjectWithTag(Definitions.MENU_CONTROLLER_TAG);
            lMenuController.GetComponent<MenuManager>().Goto(MenuManager.Screens.INGAME_REGULAR);

            ScoreboardManager.Singleton.EnableScoreBoard();

            if(TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP)
            {
                TutorialManager.Singleton.StartGestureAnimation();
            }

            AddSystemManager.Singleton.CheckForNextAd();
            
            // Cleared so the HUD steps run once per AddNewPoint.
            _showHud = false;
        }
        // Restores the saved main paths and restarts toward the end over 30 seconds. It then
        // removes the temporary BearMovePoint and BearLookPoint.
        if (_returnToMainPath)
        {
            time = 30;
            _stopPath = false;
            _returnToMainPath = false;
            movePath = mainMovePath;
            lookPath = mainLookPath;
            moveToEnd();
            Destroy(GameObject.Find("BearMovePoint"));
            Destroy(GameObject.Find("BearLookPoint"));
        }
        if(_stopPath)
        {
            // iTween.Stop without an argument halts every tween in the scene. Clearing the static
            // updatePath freezes OnGUI placement on every SinglePath.
            iTween.Stop();
            updatePath = false;
        }
        
        if(OnPathComplete != null) {
            OnPathComplete();   
        }

        // Exactly zero sends the message at once; any other value sends it through Invoke after
        // that many seconds.
        if(waitingTimeEnd == 0f ) {
            sendMessage();
        } else {
            Invoke("sendMessage", waitingTimeEnd);
        }
    }

    public void FixFinalCameraMovePoint()
    {
        // Finds the camera by the object name "camera_3d".
        GameObject lCamera = GameObject.Find("camera_3d").transform.gameObject;
        if (lCamera != null && movePath[0].transform != null)
        {
            lCamera.transform.position = movePath[0].transform.position;
        }
    }

    public void moveToBeginning() {
        // Starts at 1 so the slide runs backward to 0. The same waitingTimeBeginning delay applies
        // as for moveToEnd.
        percentage = 1;
        finished =false;
        if(waitingTimeBeginning == 0) {
            goBeginning();
        } else {
            Invoke("goBeginning", waitingTimeBeginning);
        }
    }

    public void moveToEnd() {
        percentage = 0;
        finished =false;
        if(waitingTimeBeginning == 0) {
            goEnd();
        } else {
            Invoke("goEnd", waitingTimeBeginning);
        }
    }

    public void goEnd() {
        SlideTo(1);
        // Unpausing lets OnGUI start following percentage.
        paused = false;
    }

    void  goBeginning (){
		SlideTo (0);
		paused = false;
    }
    
    void sendMessage() {
        // Sends only if target exists and is active and a function name is set.
        if(target && target.active && targetFunction != string.Empty) {
            target.SendMessage(targetFunction);
        }
    }

    /// <summary>
    /// The arrays are copied by reference, so both components share the same point transforms. The
    /// waiting times, loop type and point prefabs are not copied.
    /// </summary>
    public void CopyComponent(SinglePath pCopy)
    {
        movePath = pCopy.movePath;
        lookPath = pCopy.lookPath;
        lookTarget = pCopy.lookTarget;
        paused = pCopy.paused;
        finished = pCopy.finished;
        percentage = pCopy.percentage;
        time = pCopy.time;
        easeType = pCopy.easeType;
        target = pCopy.target;
        targetFunction = pCopy.targetFunction;
    }

    public void SetInitialLocation(Vector3 pPosition)
    {
        // Moves the first point's transform itself, which affects every array that holds it.
        movePath[0].position = pPosition;
    }

    public void Stop()
    {
        // Marks this path finished and halts all tweens and placement across the scene at once.
        _stopPath = true;
        _returnToMainPath = false;
        finished = true;
        iTween.Stop();
        updatePath = false;
    }

    public void AddNewPoint()
    {
        // Saves the current paths as the main ones before they are replaced.
        mainLookPath = lookPath;
        mainMovePath = movePath;

        Transform[] lMovePath = new Transform[2];
        Transform[] lLookPath = new Transform[2];

        iTween.Stop();

        FollowBall lFollowBall = gameObject.GetComponent<FollowBall>();
        GameObject lNewLookPoint1 = (GameObject)Instantiate(lastLookPoint);
        lNewLookPoint1.name = "BearLookPoint";
        GameObject lNewMovePoint1 = (GameObject)Instantiate(lastMovePoint);
        lNewMovePoint1.name = "BearMovePoint";
        lNewLookPoint1.transform.parent = transform.parent;
        lNewMovePoint1.transform.parent = transform.parent;
        if(lFollowBall)
        {
            // With FollowBall present, the first points take its slingshot pose. Without it, they
            // keep the cloned prefabs' positions.
            lNewMovePoint1.transform.position = lFollowBall.CameraSlingShotPosition();
            lNewLookPoint1.transform.position = lFollowBall.CameraSlingShotLookPoint();
        }
        lMovePath[0] = lNewMovePoint1.transform;
        lLookPath[0] = lNewLookPoint1.transform;

        GameObject lNewMovePoint2 = (GameObject)Instantiate(lastMovePoint);
        GameObject lNewLookPoint2 = (GameObject)Instantiate(lastLookPoint);
        lNewMovePoint2.name = "CurrentMovePoint";
        lNewLookPoint2.name = "CurrentLookPoint";
        lNewMovePoint2.transform.parent = transform.parent;
        lNewLookPoint2.transform.parent = transform.parent;
        // The second pair of points captures camera_3d's current position, plus its forward
        // direction scaled by 100.
        lNewMovePoint2.transform.position = GameObject.Find("camera_3d").transform.position;
        lNewLookPoint2.transform.position = lNewMovePoint2.transform.position + GameObject.Find("camera_3d").transform.forward * 100;
        lMovePath[1] = lNewMovePoint2.transform;
        lLookPath[1] = lNewLookPoint2.transform;

        movePath = lMovePath;
        lookPath = lLookPath;
        time = 1f;
        // Slides from percentage 1, the current camera pose, to 0, the BearMovePoint pose, over
        // one second.
        moveToBeginning();
        // These flags are set before the one-second slide can complete, so OnCompleteSlide sees
        // them, shows the HUD once and then stops all path updates.
        _stopPath = true;
        _returnToMainPath = false;
        _showHud = true;

    }

    public void ReturnToMainPath()
    {
        // Removes the detour's Current points. The Bear points stay and become the start of the
        // return path, so AddNewPoint must have run first.
        Destroy(GameObject.Find("CurrentMovePoint"));
        Destroy(GameObject.Find("CurrentLookPoint"));
        _returnToMainPath = true;
        Transform[] lMovePath = new Transform[2];
        Transform[] lLookPath = new Transform[2];

        iTween.Stop();
        lMovePath[0] = GameObject.Find("BearMovePoint").transform;
        lLookPath[0] = GameObject.Find("BearLookPoint").transform;
        // The return ends at scene objects named "firstMovePoint" and "firstLookPoint".
        GameObject lMovePoint = GameObject.Find("firstMovePoint");
        GameObject lLookPoint = GameObject.Find("firstLookPoint");

        lMovePath[1] = lMovePoint.transform;
        lLookPath[1] = lLookPoint.transform;

        movePath = lMovePath;
        lookPath = lLookPath;
        time = 100;
        // Turns placement back on after Stop or after the stopped detour had cleared it.
        updatePath = true;
        moveToEnd();
    }
}

/*
 * Pans and pinch-zooms an orthographic map camera from touch input and keeps its view inside
 * Bounds. Update reads touches only while the main event system is enabled and no dialog is open.
 * One finger drags the camera so the map follows it, two fingers change orthographicSize between
 * viewMin and viewMax, and a released drag glides on with decaying velocity. Drags, glides and
 * LateUpdate all pass through SetPosition, which clamps the center so the visible rectangle stays
 * within Bounds. Start sizes the camera to the screen aspect before any input is handled.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class MapCamera : MonoBehaviour
{
    #region member variables
    /// <summary>
    /// Screen point of the previous touch sample; drag deltas are measured from it.
    /// </summary>
    Vector2 _prevPosition;
    Transform _transform;
    public Camera Camera;
    /// <summary>
    /// World-space area the camera view must stay inside; drawn as a wire box in the editor.
    /// </summary>
    public Bounds Bounds;
    /// <summary>
    /// deltaV holds the last per-frame drag in screen pixels (previous minus new) and serves as the
    /// glide velocity after release.
    /// </summary>
    Vector2 firstV, deltaV;

    float currentTime;
    float speed;
    /// <summary>
    /// True from a single touch's Began until its Ended; glide runs only while it is false.
    /// </summary>
    bool touched;

    // 뷰포트 최소 최대값
    float viewMin;
    float viewMax;

    float OldmposY;  // 첫 터치의 Y위치
    float NewmposY;

    float zoomSize = 1;
    /// <summary>
    /// Finger distance in pixels when the pinch began; zoom is measured against it, together with
    /// viewInit.
    /// </summary>
    float pinchStartDist = 0;
    float viewInit;
    public bool ChangeScale = true;

    private float DefaultOrthographicSize = 5.6f;  // 카메라 원본 세로 사이즈
    /// <summary>
    /// At the reference screen this equals 5.6 × 640 / 1136, the half-width of the view in world
    /// units, which InitMapSize keeps constant.
    /// </summary>
    private float ASsize = 3.1549296f; // 원래 사이즈 에 해상도 가로세로크기의 비율이 적용된 사이즈(기준해상도 정사이즈 의 비율화면에 영향)
    private float ScreenHeight = 1136f;  // 동일화면에서 기준사이즈 비율 차이를 잘 보이기 위해 디자인상으로 잡는 기준 비율 
    private float ScreenWidth = 640f;
    /// <summary>
    /// Divisor for the furthest zoom-in: with 2, the smallest size is half the fitted one.
    /// </summary>
    public float viewMinScale = 2f;
    #endregion

    #region monobehaviour methods
    public void Awake()
    {
        _transform = transform;
        currentTime = 0;
        speed = 0f;
    }

    private void Start()
    {
        InitMapSize();
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(Bounds.center, Bounds.size);
    }

    // Update is called once per frame
    public void Update()
    {
        
        // Input is ignored while the event system is disabled or a dialog is open, so panning,
        // zoom and glide all stop then.
        if (SingletonMB<MainEventSystem>.Instance.EventSystemGetEnabled && !SingletonMB<Dialog_Manager>.Instance.DialogView)
        {
            HandleTouchInput();
        }

    }

    private void LateUpdate()
    {
        // Clamping every frame after Update keeps the view inside Bounds even after a zoom-out
        // widens it or a glide overshoots.
        SetPosition(transform.position);
    }

    #endregion

    #region custom methods
    private bool initMapSizeSettingFlg = false;
    /// <summary>
    /// Runs from Start, before the first Update, so the zoom limits exist before any pinch.
    /// </summary>
    void InitMapSize()
    {
        if (!initMapSizeSettingFlg)
        {
         
            ASsize = (DefaultOrthographicSize / (ScreenHeight / ScreenWidth));  //비율에 맞는 원래 사이즈값

            float SizeRate = (float)Screen.height / (float)Screen.width;   //현재 화면의 비율

            // Size scales with the height-to-width ratio so the visible world width stays 2 ×
            // ASsize ≈ 6.31 units: on a 1080×1920 portrait screen SizeRate ≈ 1.7778 and size ≈
            // 5.60876, giving viewMax 5.60876 and viewMin 2.80438 with viewMinScale 2.
            float fittedSize = (float)Math.Round(SizeRate * ASsize, 5);
            Camera.orthographicSize = fittedSize;

            viewMax = fittedSize;//원래사이즈가 Max 사이 값
            viewMin = fittedSize / viewMinScale; //원래사이즈 / 특정배율 원을 당겨줌

        }
    }


    private void HandleTouchInput()
    {

        // Pinch needs ChangeScale and at least two touches; only the first two are read.
        if (ChangeScale && Input.touchCount >= 2)
        {
            Touch finger1 = Input.GetTouch(0);  // finger = 손가락을 뜻함 
            Touch finger2 = Input.GetTouch(1);

            // The baseline is taken when the second finger lands, so zoom starts from the current
            // size without a jump.
            if (finger2.phase == TouchPhase.Began)  // began = 터치상태에서 첫번째 터치를 뜻함
            {
                viewInit = Camera.orthographicSize;
                pinchStartDist = Vector2.Distance(finger1.position, finger2.position);
            }
            else if (finger1.phase == TouchPhase.Moved && finger2.phase == TouchPhase.Moved) //손가락1,2가 움직이는 상태
            {
                float dist = Vector2.Distance(finger1.position, finger2.position); // 거리구하는 함수

                // Closing the fingers grows the size (zooms out) and spreading shrinks it, at 0.01
                // size per pixel: starting at 5.6 with fingers 300 px apart, moving to 500 px
                // gives 5.6 − 2 = 3.6, which is then clamped to [viewMin, viewMax].
                zoomSize = (viewInit + ((pinchStartDist - dist) / 100f));
 
               
                if (zoomSize > viewMax)
                {
                    zoomSize = viewMax;
                }
                else if (zoomSize < viewMin)
                {
                    zoomSize = viewMin;
                }

                if (zoomSize != 0)
                {
                    Camera.orthographicSize = zoomSize;// -> 카메라가 보는 크기를 큰=작은 순으로 설정
                }
            }
            // The finger left when the other lifts pans on from where it is.
            _prevPosition = (finger1.phase == TouchPhase.Ended) ? finger2.position : finger1.position;
        }


        // Exactly one touch drags; any other touch count glides, but only while touched is false.
        if (Input.touchCount == 1)
        {
            Touch finger = Input.GetTouch(0);

            // A new touch stops any glide by zeroing deltaV and restarts the drag from this point.
            if (finger.phase == TouchPhase.Began)
            {
                touched = true;
                deltaV = Vector2.zero;
                _prevPosition = finger.position;
                firstV = _prevPosition;
                currentTime = Time.time;
            }
            else if (finger.phase == TouchPhase.Moved)
            {
                Vector2 _newPosition = finger.position;
                MoveCamera(_prevPosition, _newPosition);
                // Only Moved frames set it; stationary frames leave it as it is, so the glide
                // starts from the last movement seen.
                deltaV = _prevPosition - _newPosition;
                _prevPosition = _newPosition;
            }
            else if (finger.phase == TouchPhase.Ended)
            {
                touched = false;
            }
        }
        else if (!touched)
        {
            // Each frame keeps 1 − 10·deltaTime of the velocity, about 83% at 60 fps, and moves
            // deltaV/30 units along local axes: a 30 px swipe moves about 0.83 then 0.69 units,
            // and LateUpdate clamps each result.
            deltaV -= deltaV * Time.deltaTime * 10;
            transform.Translate(deltaV.x / 30, deltaV.y / 30, 0);
        }
    }

    private void HandleMouseInput()
    { 

        if (ChangeScale)
        {
            if (Input.GetMouseButtonDown(1))
            {
                viewInit = Camera.orthographicSize;
                OldmposY = Input.mousePosition.y;
            }
            else if (Input.GetMouseButton(1))
            {

                NewmposY = Input.mousePosition.y;
                float dist = OldmposY - NewmposY;
                zoomSize = (viewInit + ((pinchStartDist - dist) / 100f));
                if (zoomSize > viewMax)
                {
                    zoomSize = viewMax;
                }
                else if (zoomSize < viewMin)
                {
                    zoomSize = viewMin;
                }

                if (zoomSize != 0)
                {
                    Camera.orthographicSize = zoomSize;
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {

            deltaV = Vector2.zero;
            _prevPosition = Input.mousePosition;
            firstV = _prevPosition;
            currentTime = Time.time;

        }
        else if (Input.GetMouseButton(0))
        {
            Vector2 _newPosition = Input.mousePosition;
            MoveCamera(_prevPosition, _newPosition);
            deltaV = _prevPosition - _newPosition;
            _prevPosition = _newPosition;
            speed = Time.time;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            speed = Time.time - currentTime;
            Vector3 v1 = transform.position - (Vector3)deltaV;
            Vector3 v2 = transform.position - v1 / 20;
        }
        else
        {
            deltaV -= deltaV * Time.deltaTime * 10;
            transform.Translate(deltaV.x / 30, deltaV.y / 30, 0);
        }

    }

    void MoveCamera(Vector2 prevPosition, Vector2 curPosition)
    {
        // While the pointer is over a UI element the camera does not move.
        if (EventSystem.current.IsPointerOverGameObject(-1)) return;
        // Previous minus current world point moves the camera opposite to the finger, so the map
        // stays under it; both points are converted with the camera position from before this
        // move.
        SetPosition(transform.localPosition +
                          (Camera.ScreenToWorldPoint(prevPosition) - Camera.ScreenToWorldPoint(curPosition)));

    }

    /// <summary>
    /// Only x and y change; z is kept so the camera's depth is preserved.
    /// </summary>
    public void SetPosition(Vector2 position)
    {
        Vector2 p = ApplyBounds(position);
        _transform = transform;        
        _transform.position = new Vector3(p.x, p.y, _transform.position.z);
    }

    /// <summary>
    /// Limits the view center so half the height and half the width fit inside Bounds, with width
    /// from the screen aspect: size 5.6 on 1080×1920 gives height 11.2 and width 6.3. Min runs
    /// after Max, so if Bounds is smaller than the view on an axis the center ends at Bounds.max
    /// minus half the view.
    /// </summary>
    private Vector2 ApplyBounds(Vector2 position)
    {
        float height = Camera.orthographicSize * 2;
        float width = Screen.width * 1.0f / Screen.height * height;

        position.x = Mathf.Max(position.x, Bounds.min.x + width / 2);
        position.y = Mathf.Max(position.y, Bounds.min.y + height / 2);
        position.x = Mathf.Min(position.x, Bounds.max.x - width / 2);
        position.y = Mathf.Min(position.y, Bounds.max.y - height / 2);

        return position;
    }
    #endregion
}
